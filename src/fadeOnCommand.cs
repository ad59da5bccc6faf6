/*
 * Fade(appear) moves the sprite's alpha toward 1 or 0 at fadeSpeed per second. Update stops at
 * that bound and keeps the renderer's current colour channels.
 */
using UnityEngine;

public class fadeOnCommand : MonoBehaviour {
	public float fadeSpeed = 1;
	bool fading;
	float a;
	public bool appearing = true;

	// Use this for initialization
	void Start () {
		// Starting from the sprite's own alpha lets a fade continue from its present value.
		a = GetComponent<SpriteRenderer>().color.a;
	}

	// Update is called once per frame
	void Update () {
		if (fading) {
			if (appearing) {
				a += Time.deltaTime * fadeSpeed;
				if (a > 1) { a = 1; fading = false; }
			}else {
				a -= Time.deltaTime * fadeSpeed;
				if (a < 0) { a = 0; fading = false; }
			}
			Color c = GetComponent<SpriteRenderer>().color;
			GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, a);
		}
	}

	public void Fade (bool appear) {
		appearing = appear;
		fading = true;
	}
}
