/*
 * Fades this sprite's alpha toward 0.65 while fgm.cutscene is set and back to 0 otherwise, keeping
 * its starting RGB.
 */
using UnityEngine;

public class cutsceneOverlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		col = GetComponent<SpriteRenderer>().color;
	}

	Color col;
	// Update is called once per frame
	void Update () {
		if(fgm.cutscene) {
			// Lerping by deltaTime times 5 eases toward the target; at 60 fps each frame closes
			// about 8% of the remaining gap.
			GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, new Color(col.r, col.g, col.b, 0.65f), Time.deltaTime * 5f);
		} else {
			GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, new Color(col.r, col.g, col.b, 0f), Time.deltaTime * 5f);
		}
	}
}
