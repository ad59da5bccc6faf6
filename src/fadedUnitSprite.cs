/*
 * Makes this sprite a faint copy of the parent renderer. Each frame it mirrors the parent's
 * sprite, enabled state and RGB at 0.2 alpha, and it follows the parent's alpha only when that is
 * 0.2 or lower.
 */
using UnityEngine;

public class fadedUnitSprite : MonoBehaviour {
	public SpriteRenderer parent;
	SpriteRenderer sr;

	void Awake () {
		sr = GetComponent<SpriteRenderer>();// sprite renderer for this fadedUnitSprite
	}

	void Start () {
		sr.color = new Color(parent.color.r, parent.color.g, parent.color.b, 0.2f);
	}

	void Update () {
		if (parent != null) { // changes sprite renderer from non-fadedUnitSprite to fadedUnitSprite
			if (parent.sprite != sr.sprite) {
				sr.sprite = parent.sprite;
			}
			sr.enabled = parent.enabled;
			// The copy is never more visible than the parent: a parent alpha of 0.1 gives 0.1
			// here, while 0.8 keeps 0.2.
			if (parent.color.a <= 0.2f) {
				sr.color = new Color(parent.color.r, parent.color.g, parent.color.b, parent.color.a);
			}else if (parent.color.r != sr.color.r || parent.color.g != sr.color.g || parent.color.b != sr.color.b) {
				sr.color = new Color(parent.color.r, parent.color.g, parent.color.b, 0.2f);
			}
		}
	}
}
