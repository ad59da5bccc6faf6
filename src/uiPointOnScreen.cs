/*
 * Places this object once, on its first Update, at the fraction of the screen given by
 * percentOfScreen, mapped to world space through the UI camera; (0.5, 0.5) is the screen centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiPointOnScreen : MonoBehaviour {
	public Vector2 percentOfScreen = Vector2.zero;
	public float z;
	bool b = true;
	void Update () {
		if (b) {
			b = false;
			transform.position = tools.RoundVector(
				(Vector2)uiCam.UICam().ScreenToWorldPoint(
					new Vector2(
						percentOfScreen.x * Screen.width,
						percentOfScreen.y * Screen.height
					)
				),
				z
			);
		}
	}
}
