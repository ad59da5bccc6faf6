using UnityEngine;

/// <summary>
/// Keeps this object's SpriteRenderer showing the same sprite as its parent's, as an overlay on a
/// button whose icon changes. Disabled, it leaves the sprite as it is.
/// </summary>
public class matchParentSprite : MonoBehaviour {

	SpriteRenderer sr;
	SpriteRenderer parentSr;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
		parentSr = transform.parent.GetComponent<SpriteRenderer>();
	}

	// Late, so a sprite set on the parent in Update shows the same frame.
	void LateUpdate() {
		if (sr.sprite != parentSr.sprite) {
			sr.sprite = parentSr.sprite;
		}
	}
}
