/*
 * Fades the sprite's alpha at 12 per second, up while a unit is selected and down otherwise,
 * capped at 0.35 by b. The tint is white unless an override color exists.
 */
using UnityEngine;

public class interactRangeCircle : MonoBehaviour {

	private float a;
	private float b = 0.35f;
	private Color c;

	void Start () {
		c = Color.white;
		if (blipColorOverride.inst != null) {
			c = blipColorOverride.inst.overrideColor;
		}
	}


	void Update () {
		if (player.inst.selected != null) {
			a += Time.deltaTime * 12f;
			if (a > 1)
				a = 1;
		}
		else {
			a -= Time.deltaTime * 12f;
			if (a < 0)
				a = 0;
		}

		GetComponent<SpriteRenderer> ().color = new Color (c.r, c.g, c.b, a*b);
	}
}
