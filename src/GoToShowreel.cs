/*
 * Waits for the player to enter a fixed sequence of joystick buttons, then loads the scene named
 * Showreel through loadingScreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoToShowreel : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(Rtn());
	}

    private IEnumerator Rtn()
    {

        string[] inputs = { "Joy Back", "Joy Start", "Joy Back", "Joy Back", "Joy Back" };
        yield return StartCoroutine(tools.ButtonComboRtn(inputs));
        // Runs only once the combo coroutine has returned.
        loadingScreen.LoadLevel(-1, "Showreel");
    }
}
