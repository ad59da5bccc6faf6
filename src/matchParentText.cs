using UnityEngine;

/// <summary>
/// Keeps this object's TextMesh saying the same as its parent's TextMesh, as a shadow under a menu
/// label does. Only the text follows; colour and position stay this object's own.
/// </summary>
public class matchParentText : MonoBehaviour {

	TextMesh tm;
	TextMesh parentTm;

	void Awake() {
		tm = GetComponent<TextMesh>();
		parentTm = transform.parent.GetComponent<TextMesh>();
	}

	// Late, so text set by the parent's scripts in Update shows the same frame.
	void LateUpdate() {
		if (tm.text != parentTm.text) {
			tm.text = parentTm.text;
		}
	}
}
