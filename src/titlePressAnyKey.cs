/*
 * A key press starts the flash and a 0.9 s countdown. While timer is below 1 the countdown is
 * running and further presses are ignored. At zero it either loads a default game into level 2 or
 * advances titleScreen, then goes inactive.
 */
using UnityEngine;

public class titlePressAnyKey : MonoBehaviour {

	float timer = 1f;

	public bool TESTFORDAD;

	bool active = true;

	void Update() {
		if (active) {
			if (Input.anyKeyDown && timer >= 1f) {
				GetComponent<flash> ().flashTimer = 0.1f;
				GetComponent<flash> ().invisBelow = 0.05f;
				GetComponent<flash> ().timer = 0.1f;
				timer = 0.9f;
				soundPlayer.PlaySound (0);
			}
			if (timer < 1f) {
				timer -= unit.dt ();
				if (timer < 0f) {
					if (TESTFORDAD) {
						currentGame.LoadDefault ();
						loadingScreen.LoadLevel(2, string.Empty, 0, true, false);
						active = false;
					} else {
						ProgressMenu ();
					}
				}
			}
		}
	}

	void ProgressMenu() {
		titleScreen.Next ();
		active = false;
	}
}
