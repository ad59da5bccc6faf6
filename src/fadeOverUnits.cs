/*
 * Dims a sprite to 0.6 alpha while a unit-tagged collider stays in its trigger or the mouse is
 * over its collider. Otherwise it restores the alpha to 1, at two per second.
 */
using UnityEngine;

public class fadeOverUnits : MonoBehaviour {
	float a;
	Color c;
	public bool fading;

	// Use this for initialization
	void Start () {
		a = 1;
		c = GetComponent<SpriteRenderer>().color;
	}

	void FixedUpdate() {
		if (fading && a > 0.6f) {
			a -= Time.fixedDeltaTime * 2;
		}else if (!fading && a < 1) {
			a += Time.fixedDeltaTime * 2;
		}
		if (a > 1) { a = 1; }
		if (a < 0.6f) { a = 0.6f; }
		// fading is cleared each physics step and set again by the mouse test or OnTriggerStay2D,
		// so it holds only while one of them keeps reporting.
		fading = false;
		if (GetComponent<Collider2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(FInput.mousePosition))) { fading = true; }
		GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, a);
	}

	void OnTriggerStay2D (Collider2D c) {
		if (c.gameObject.tag == "unit") { fading = true; }
	}
}
