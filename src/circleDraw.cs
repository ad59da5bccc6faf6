/*
 * Loads the sprite for the current radius from Resources and applies it to every listed renderer,
 * placing each one at its local scale times radius.
 */
using UnityEngine;

public class circleDraw : MonoBehaviour {

	public SpriteRenderer[] SRs;

	public int radius = 32; //1 to 32

	void Awake() {

	}

	void Start () {
		SetCircle();
	}
	public void SetCircle() {
		Sprite s = Resources.Load<Sprite>("circles/" + radius);
		if (s != null) s.name = radius.ToString();
		for (int i = 0; i < SRs.Length; i++) {
			SRs[i].sprite = s;
			// For example, a scale of (1, -1) with radius 32 gives the position (32, -32).
			SRs[i].transform.localPosition = SRs[i].transform.localScale * radius;
		}
	}
}
