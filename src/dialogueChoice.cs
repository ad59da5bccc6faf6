/*
 * Shows a panel of up to choices.Length buttons labelled with the given strings, waits for one to
 * be clicked, stores the clicked text in LAST_CHOICE and slides the panel away. ChoiceRoutine sets
 * the static MAKING_CHOICE flag, and Update animates the panel from that flag and the private
 * DELETED flag. While a choice is open, the panel eases up to its start position; afterwards it
 * sinks 250 units and hides the buttons once it arrives. inst is refreshed every frame so callers
 * reach the live panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dialogueChoice : MonoBehaviour
{
    public menuButton[] choices;
    public static dialogueChoice inst;
    /// <summary>
    /// Shared across all instances; true from the start of ChoiceRoutine until one frame after a
    /// click.
    /// </summary>
    public static bool MAKING_CHOICE;
    public SpriteRenderer bg;
    private Vector3 home;
    /// <summary>
    /// True once the panel has finished sliding away and its buttons are hidden; false while the
    /// slide-out is in progress.
    /// </summary>
    private bool DELETED;
    void Awake()
    {
        for(int i = 0; i < choices.Length; i++)
        {
            choices[i].gameObject.SetActive(false);
        }
    }
    public static string LAST_CHOICE = string.Empty;
    void Start()
    {
        home = transform.localPosition;
        inst = this;
        // Starting as DELETED keeps the background hidden and Update idle until a choice begins.
        DELETED = true;
    }

    // Update is called once per frame
    void Update()
    {
        inst = this;
        // The background stays visible through the slide-out as well, not only while choosing.
        bg.enabled = MAKING_CHOICE || !DELETED;
        if(MAKING_CHOICE)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, home, Time.deltaTime * 8);
        }
        else if(!DELETED)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, home + new Vector3(0,-250,0), Time.deltaTime * 3f);
            // Lerp only approaches its target, so within 8 units of the lowered position the slide
            // counts as finished.
            if(Vector3.Distance(transform.localPosition, home + new Vector3(0, -250, 0)) < 8)
            {
                for (int i = 0; i < choices.Length; i++)
                {
                    choices[i].gameObject.SetActive(false);
                }
                DELETED = true;
            }
        }
    }

    public IEnumerator ChoiceRoutine(string[] choiceStrings)
    {
        // The panel snaps to the lowered position so that Update can ease it up into view.
        transform.localPosition = home + new Vector3(0, -250, 0);
        MAKING_CHOICE = true;
        soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1);
        for (int i = 0; i < choices.Length; i++)
        {
            // With 3 strings and 5 buttons, buttons 0 to 2 get text and buttons 3 and 4 are turned
            // off; strings beyond the button count are never shown.
            if (i < choiceStrings.Length)
            {
                choices[i].gameObject.SetActive(true);
                choices[i].texts[0].text = choiceStrings[i];
            }
            else
            {
                choices[i].gameObject.SetActive(false);
            }
        }
        while(true)
        {
            // Waits a frame before each poll, so the first click check happens on the frame after
            // the buttons appear.
            yield return 1;
            Vector3 mp = dialogueScreen.inst.GetComponent<Camera>().ScreenToWorldPoint(FInput.mousePosition);
            mp.z = dialogueScreen.inst.transform.position.z + 5;
            mp += new Vector3(4, -4, 0);
            for (int i = 0; i < Mathf.Min(choiceStrings.Length, choices.Length); i++)
            {
                if (choices[i].ClickOn())
                {
                    soundPlayer.PlayFromResources("sounds/equipAccessory", 1f, 1);
                    LAST_CHOICE = choiceStrings[i];
                    // MAKING_CHOICE stays true for one more frame after the click before the
                    // slide-out starts.
                    yield return 1;
                    DELETED = false;
                    MAKING_CHOICE = false;
                    yield break;
                }
            }
        }
    }
}
