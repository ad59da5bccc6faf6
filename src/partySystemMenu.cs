using System.Collections;
using UnityEngine;

public class partySystemMenu : MonoBehaviour
{
    public TextMesh location, time;
    public menuButton[] buttons;
    partyMenu pm;
    bool saving;
    bool loadReady;
    bool titleReady;

    void Awake()
    {
        pm = transform.parent.GetComponent<partyMenu>();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].overrideCam = pm.cam;
        }
    }

    /// <summary>
    /// The clock and location are redrawn each frame except while the save message is showing, so
    /// the message is not overwritten.
    /// </summary>
    private void Update()
    {
        LoaderButtonUpdate();
        if (!saving)
        {
            time.text = fgm.timeHr + ":" + fgm.timeMin + ":" + fgm.timeSec;
            location.GetComponent<readOut>().SetText(fgm.CurrentSave().lastLocName);
        }
        // Save button is ignored while a save is in progress, preventing overlapping coroutines.
        if (!saving && buttons[0].ClickOff())
        {
            StartCoroutine(Save());
        }
    }

    /// <summary>
    /// A coroutine for saving the game. Displays to the player that the game is in the process of being saved with various synchronized graphical and sound events.
    /// </summary>
    public IEnumerator Save()
    {
        // Saving is written first; the following messages and sounds only confirm it, and the flag
        // stays set for about 2.35 seconds in total.
        saving = true;
        fgm.SaveCurrent();
        soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1f);
        soundPlayer.PlayFromResources("sounds/save1", 1f, 1f);
        location.text = "";
        time.text = "";
        location.GetComponent<readOut>().SetText("Game saved.");
        time.GetComponent<readOut>().SetText("The game has been saved successfully.");
        yield return new WaitForSeconds(2f);
        location.GetComponent<readOut>().SetText(fgm.CurrentSave().lastLocName);
        time.GetComponent<readOut>().SetText(fgm.timeHr + ":" + fgm.timeMin + ":" + fgm.timeSec);
        yield return new WaitForSeconds(0.35f);
        saving = false;
        yield break;
    }

    /// <summary>
    /// A function for allowing the user to put in new inputs on the "Save Menu" and "Title Menu" buttons before loading new levels.
    /// </summary>
    void LoaderButtonUpdate()
    {
        // first we test if the "Save Menu" button is toggled to ready.
        if (loadReady)
        {
            buttons[1].texts[0].text = "SURE?";
            // Load and title need two clicks: the first arms "SURE?", moving the mouse off disarms
            // it, and a second click while still hovering loads the scene.
            if (!(buttons[1].MouseOver()))
            {
                loadReady = false;
            }
            else
            {
                if (buttons[1].ClickOff())
                {
                    loadingScreen.LoadLevel(-1, "saveScreen");
                }
            }
        }
        else
        {
            buttons[1].texts[0].text = "LOAD";
            if (buttons[1].ClickOff())
            {
                loadReady = true;
            }
        }

        // then we test if the "Title Menu" button is toggled to ready.
        if (titleReady)
        {
            buttons[2].texts[0].text = "SURE?";
            if (!buttons[2].MouseOver())
            {
                titleReady = false;
            }
            else
            {
                if (buttons[2].ClickOff())
                {
                    loadingScreen.LoadLevel(-1, "newTitle");
                }
            }
        }
        else
        {
            buttons[2].texts[0].text = "TITLE";
            if (buttons[2].ClickOff())
            {
                titleReady = true;
            }
        }
    }
}
