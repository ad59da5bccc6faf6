/*
 * Do toggles a sprite: if any alpha remains, it lowers alpha until it reaches zero or below,
 * otherwise it raises it to one or above, by fadeSpeed per second each frame.
 */
using UnityEngine;
using System.Collections;

public class fadeToggle : doRoutine {
	SpriteRenderer sr;
	public float fadeSpeed = 4;

	public override IEnumerator Do () {
		if (sr == null) { sr = GetComponent<SpriteRenderer>(); }
		if (sr.color.a > 0) {
			while (sr.color.a > 0) {
				sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a - Time.deltaTime * fadeSpeed);
				yield return 1;
			}
		}else {
			while (sr.color.a < 1) {
				sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a + Time.deltaTime * fadeSpeed);
				yield return 1;
			}
		}
	}
}
