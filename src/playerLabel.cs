/*
 * Shows "PLAYER" and the controlled team number in that team's color, pinned near the top-right of
 * the UI camera.
 */
using UnityEngine;

public class playerLabel : MonoBehaviour {
	TextMesh tm;

	int team = -1;

	void Awake(){
		tm = GetComponent<TextMesh> ();
	}

	int f = 2;

	void Update(){
		// Positions on the third Update, when f reaches 0, then never again.
		if (f >= 0) {
			if (f == 0) {
				transform.position = tools.RoundVector ((Vector2)uiCam.UICam ().ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0)), 0) + new Vector3 (-28, -2, 0);
			}
			f--;
		}
		// Team starts at -1, so the first Update always writes the text and color; the loop also
		// covers this object's own TextMesh.
		if (team != player.inst.team) {
			team = player.inst.team;
			tm.color = manager.GetTeamColor (team, true, false);
			tm.text = "PLAYER " + team;
			foreach (TextMesh t in GetComponentsInChildren<TextMesh>())
				t.text = "PLAYER " + team;
		}
	}
}
