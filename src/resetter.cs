/*
 * Reloads the current level when the Reset button is pressed.
 */
using UnityEngine;

public class resetter : MonoBehaviour {
	void Update () 
	{
		if(Input.GetButtonDown ("Reset"))
		{
			loadingScreen.LoadLevel(Application.loadedLevel, string.Empty, 0, true);
		}
	}
}
