/*
 * Waits for a click on one of its buttons and stores that button's string under key with
 * gameSave.SetString. It then plays sfx and, if sceneToLoad is set, loads that scene. Buttons are
 * checked in array order and the first clicked wins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneralChoice : MonoBehaviour
{
	public string key;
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
		while(true)
		{
			yield return 1;

			bool clicked = false;
			for(int j = 0; j < buttons.Length; j++)
			{
				if(buttons[j].button.ClickOn())
				{
					gameSave.SetString(key, buttons[j].value);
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
		if(sceneToLoad != string.Empty)
		{
			loadingScreen.LoadLevel(-1, sceneToLoad, 0, false, true);
		}
	}

	[System.Serializable]
	public class Button
	{
		public menuButton button;
		public string value;
	}
}
