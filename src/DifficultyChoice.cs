/*
 * Lets the player pick a difficulty from a set of menu buttons. It first sets each button's hover
 * text to its difficulty description. A coroutine then polls every frame until a button is
 * clicked, writes that value to the current save, plays sfx and loads sceneToLoad.
 */
using UnityEngine;
using System.Collections;

public class DifficultyChoice : MonoBehaviour
{
	public Button[] buttons;
	public string sceneToLoad = string.Empty;
	public string sfx = string.Empty;
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(Rtn());
	}

    IEnumerator Rtn()
    {
        for(int j = 0; j < buttons.Length; j++)
        {
            buttons[j].button.GetComponent<menuMouseOver>().defaultText = Difficulty.GetDescription(buttons[j].value);
        }

        while(true)
        {
            yield return 1;

            bool clicked = false;
            // Buttons are checked in array order, so if two report a click in one frame the first
            // wins.
            for(int j = 0; j < buttons.Length; j++)
            {
                if(buttons[j].button.ClickOn())
                {
                    fgm.CurrentSave().difficulty = buttons[j].value;
                    clicked = true;
                    break;
                }
            }
            if(clicked)
            {
                break;
            }
        }

		soundPlayer.PlayFromResources(sfx, 1, 1);
		// An empty sceneToLoad leaves the current scene in place.
		if(sceneToLoad != string.Empty)
		{
			loadingScreen.LoadLevel(-1, sceneToLoad, 0, false, true);
		}
	}


	[System.Serializable]
	public class Button
	{
		public menuButton button;
		public Difficulty.Type value;
	}
}
