/*
 * Loads the INTRO level after 25 seconds with no key held; holding any key restarts the countdown.
 */
using UnityEngine;

public class idleSendsYouToIntro : MonoBehaviour {

	private float timer = 25;

	void Start() {
		timer = 25;
	}

	void Update () {
		timer -= Time.deltaTime;
		if (timer < 0) {
			loadingScreen.LoadLevel (-1, "INTRO", 0);
			// The large value keeps LoadLevel from being called again on later frames.
			timer = 100000;
		}
		if (Input.anyKey)
			timer = 25f;
	}
}
