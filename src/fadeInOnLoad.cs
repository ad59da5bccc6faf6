/*
 * Fades a sprite's alpha by two per second while fading is set, starting from its current alpha.
 * Unless fadeOut is set, it rises first and then falls.
 */
using UnityEngine;

public class fadeInOnLoad : MonoBehaviour {
	public bool fadeOut;
	bool up = true;
	Color c;
	float a = -0.5f;
	bool fading;
	public bool onStart = true;

	// Use this for initialization
	void Start () {
		GetComponent<SpriteRenderer>().enabled = true;
		up = !fadeOut;
		c = GetComponent<SpriteRenderer>().color;
		a = c.a;
		fading = onStart;
	}

	// Update is called once per frame
	void Update () {
		if (!fading) { return; }
		GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, a);
		if (up) {
			a += unit.dt() * 2;
			// Jumping to 2 keeps alpha at or above 1 for half a second (2 down to 1 at two per
			// second) before the fade-out shows.
			if (a >= 1.5f) { up = false; a = 2; }
		}else {
			a -= unit.dt() * 2;
		}
	}
}
