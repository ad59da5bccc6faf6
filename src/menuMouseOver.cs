using UnityEngine;

/// <summary>
/// Shows defaultText beside the cursor while the mouse is over this object's menuButton, or over its
/// collider when it has no menuButton. Users set the text, and switch the component off where it
/// should say nothing.
/// </summary>
public class menuMouseOver : MonoBehaviour {

	public string defaultText = "";

	// One label serves every menuMouseOver; owner is the one whose text it shows.
	static TextMesh label;
	static menuMouseOver owner;

	menuButton mb;

	void Awake() {
		mb = GetComponent<menuButton>();
	}

	void OnDisable() {
		if (owner == this) {
			Hide();
		}
	}

	void Update() {
		Camera cam;
		bool over;
		if (mb != null) {
			cam = mb.Cam();
			over = menuButton.CurrentMouseOver() == mb;
		} else {
			cam = Camera.main;
			over = GetComponent<Collider2D>().OverlapPoint(cam.ScreenToWorldPoint(FInput.mousePosition));
		}

		if (over) {
			// The label is made again after a scene change has destroyed it.
			if (label == null) {
				label = Instantiate(Resources.Load<GameObject>("basicOutlinedText")).GetComponent<TextMesh>();
			}
			owner = this;
			label.text = defaultText;
			// Drawn by the same camera as this object, a little right of and below the cursor and
			// in front of the object.
			label.gameObject.layer = gameObject.layer;
			Vector3 p = cam.ScreenToWorldPoint(FInput.mousePosition);
			label.transform.position = new Vector3(p.x + 6, p.y - 6, transform.position.z - 5);
		} else if (owner == this) {
			Hide();
		}
	}

	static void Hide() {
		owner = null;
		if (label != null) {
			label.text = string.Empty;
		}
	}
}
