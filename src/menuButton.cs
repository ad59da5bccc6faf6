using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clickable menu object: needs a Collider2D on the same object. The mouse is read through FInput
/// and hit-tested in the button's camera. A press that lands on the button gives ClickOn, and
/// releasing it while still over the button gives ClickOff. Results are worked out once per frame,
/// so every caller in a frame sees the same answer however many times it asks.
/// </summary>
public class menuButton : MonoBehaviour {

	// Only an active button hovers or clicks; SetActive also shows or hides the object.
	public bool active = true;
	// Set by tools.FlickerButton; while flickering the colours are left to the flicker and clicks
	// are ignored.
	public bool flickering = false;
	// Hovering or pressing makes the button bob briefly around where it stands.
	public bool wobble = true;
	public Camera overrideCam;

	// Tinted lighter on hover and darker while pressed.
	public TextMesh[] texts = new TextMesh[0];
	public SpriteRenderer[] sprites = new SpriteRenderer[0];
	// Regular colours of sprites, index for index; taken from the sprites in Awake when not set.
	public Color[] regulars = new Color[0];
	Color[] textRegulars;

	// Every enabled button, for the static queries.
	static List<menuButton> all = new List<menuButton>();

	// A second press within this many seconds of the last one is a double click.
	static readonly float DOUBLECLICKTIME = 0.5f;
	static readonly float WOBBLETIME = 0.25f;

	Camera cam;
	Collider2D col;

	int frame = -1;
	bool over;
	bool prevOver;
	bool held;
	bool clickOn;
	bool clickOff;
	bool doubleClickOn;
	float lastClickOn = -10f;

	// 0 regular, 1 hover, 2 pressed.
	int look = 0;
	float wobbleTimer;
	Vector3 wobbleOffset;

	void Awake() {
		col = GetComponent<Collider2D>();

		if (regulars.Length != sprites.Length) {
			regulars = new Color[sprites.Length];
			for (int i = 0; i < sprites.Length; i++) {
				regulars[i] = sprites[i].color;
			}
		}
		textRegulars = new Color[texts.Length];
		for (int i = 0; i < texts.Length; i++) {
			textRegulars[i] = texts[i].color;
		}
	}

	void OnEnable() {
		all.Add(this);
	}

	void OnDisable() {
		all.Remove(this);
		ResetState();
	}

	void Update() {
		StateUpdate();

		int newLook = 0;
		if (over) {
			newLook = 1;
			if (held) {
				newLook = 2;
			}
		}
		if (!flickering && newLook != look) {
			SetLook(newLook);
		}

		// Entering the button or pressing it starts a wobble.
		if (wobble && ((over && !prevOver) || clickOn)) {
			wobbleTimer = WOBBLETIME;
		}
		prevOver = over;

		WobbleUpdate();
	}

	/// <summary>
	/// Works out this frame's hover and clicks, once; later calls in the same frame keep them.
	/// </summary>
	void StateUpdate() {
		if (frame == Time.frameCount) {
			return;
		}
		frame = Time.frameCount;

		clickOn = false;
		clickOff = false;
		doubleClickOn = false;

		// Only the front button under the mouse counts, so a cover in front of other buttons
		// catches their clicks.
		over = MouseOver() && CurrentMouseOver() == this;

		if (flickering || !active || !gameObject.activeInHierarchy) {
			held = false;
			return;
		}

		if (over && FInput.GetMouseButtonDown(0)) {
			clickOn = true;
			held = true;
			if (Time.unscaledTime - lastClickOn < DOUBLECLICKTIME) {
				doubleClickOn = true;
			}
			lastClickOn = Time.unscaledTime;
		} else if (FInput.GetMouseButtonUp(0)) {
			// A release off the button drops the press without a click.
			if (held && over) {
				clickOff = true;
			}
			held = false;
		}
	}

	void SetLook(int l) {
		look = l;
		for (int i = 0; i < sprites.Length; i++) {
			sprites[i].color = LookColor(regulars[i], sprites[i].color.a);
		}
		for (int i = 0; i < texts.Length; i++) {
			texts[i].color = LookColor(textRegulars[i], texts[i].color.a);
		}
	}

	/// <summary>
	/// The regular colour lightened for hover or darkened for a press; the current alpha is kept,
	/// so fades done by other scripts are not undone.
	/// </summary>
	Color LookColor(Color regular, float a) {
		Color c = regular;
		if (look == 1) {
			c = Color.Lerp(regular, Color.white, 0.4f);
		} else if (look == 2) {
			c = regular * 0.7f;
		}
		c.a = a;
		return c;
	}

	/// <summary>
	/// Moves the button by the change in its wobble offset only, so scripts that move it
	/// themselves are not fought.
	/// </summary>
	void WobbleUpdate() {
		if (wobbleTimer <= 0) {
			return;
		}
		wobbleTimer -= Time.unscaledDeltaTime;
		Vector3 o = Vector3.zero;
		if (wobbleTimer > 0) {
			// Bobs up and down, up to one unit, dying away as the timer runs out.
			o = new Vector3(0, Mathf.Sin(wobbleTimer * 50f) * (wobbleTimer / WOBBLETIME), 0);
		}
		transform.localPosition += o - wobbleOffset;
		wobbleOffset = o;
	}

	void StopWobble() {
		wobbleTimer = 0;
		transform.localPosition -= wobbleOffset;
		wobbleOffset = Vector3.zero;
	}

	public bool ClickOn() {
		StateUpdate();
		return clickOn;
	}

	public bool ClickOff() {
		StateUpdate();
		return clickOff;
	}

	/// <summary>
	/// True while the mouse is held down after a press that landed on this button, even once the
	/// mouse has left it.
	/// </summary>
	public bool Click() {
		StateUpdate();
		return held && FInput.GetMouseButton(0);
	}

	public bool DoubleClickOn() {
		StateUpdate();
		return doubleClickOn;
	}

	/// <summary>
	/// True whenever the mouse is over the active button, even if another button is in front.
	/// </summary>
	public bool MouseOver() {
		if (!active || !gameObject.activeInHierarchy) {
			return false;
		}
		return Collider().OverlapPoint(Cam().ScreenToWorldPoint(FInput.mousePosition));
	}

	public void SetActive(bool b) {
		active = b;
		gameObject.SetActive(b);
	}

	/// <summary>
	/// Forgets any press, click and double click under way, including this frame's.
	/// </summary>
	public void ResetClicks() {
		StateUpdate();
		clickOn = false;
		clickOff = false;
		doubleClickOn = false;
		held = false;
		lastClickOn = -10f;
	}

	/// <summary>
	/// ResetClicks, and the button goes back to its regular colours and position.
	/// </summary>
	public void ResetState() {
		ResetClicks();
		StopWobble();
		if (look != 0) {
			SetLook(0);
		}
	}

	/// <summary>
	/// Places the button at the local position v, where it rests between wobbles.
	/// </summary>
	public void SetHome(Vector3 v) {
		transform.localPosition = v + wobbleOffset;
	}

	public void SetCamera(Camera c) {
		cam = c;
	}

	/// <summary>
	/// overrideCam, else the camera given by SetCamera, else the UI camera, else the main camera.
	/// </summary>
	public Camera Cam() {
		if (overrideCam != null) {
			return overrideCam;
		}
		if (cam != null) {
			return cam;
		}
		if (uiCam.UICam() != null) {
			return uiCam.UICam();
		}
		return Camera.main;
	}

	public Collider2D Collider() {
		if (col == null) {
			col = GetComponent<Collider2D>();
		}
		return col;
	}

	/// <summary>
	/// Screen point of the centre of the collider.
	/// </summary>
	public Vector2 ScreenPosition() {
		return Cam().WorldToScreenPoint(Collider().bounds.center);
	}

	/// <summary>
	/// The unit this button is part of, such as a unit's selector, or null for menu buttons.
	/// </summary>
	public unit BelongsToUnit() {
		return GetComponentInParent<unit>();
	}

	/// <summary>
	/// The front active button under the mouse: the one seen through the deepest camera, then the
	/// one nearest that camera. Null when the mouse is over none.
	/// </summary>
	public static menuButton CurrentMouseOver() {
		menuButton best = null;
		for (int i = 0; i < all.Count; i++) {
			menuButton b = all[i];
			if (!b.MouseOver()) {
				continue;
			}
			if (best == null) {
				best = b;
				continue;
			}
			float d = b.Cam().depth;
			float bestD = best.Cam().depth;
			if (d > bestD || (d == bestD && b.transform.position.z < best.transform.position.z)) {
				best = b;
			}
		}
		return best;
	}

	public static bool Hovering() {
		return CurrentMouseOver() != null;
	}

	/// <summary>
	/// The active button whose centre is nearest screenPos on screen, with that distance in pixels;
	/// null and infinity when there are none.
	/// </summary>
	public static menuButton ClosestButton(Vector3 screenPos, out float dist) {
		menuButton closest = null;
		dist = Mathf.Infinity;
		for (int i = 0; i < all.Count; i++) {
			menuButton b = all[i];
			if (!b.active || !b.gameObject.activeInHierarchy) {
				continue;
			}
			float d = Vector2.Distance(screenPos, b.ScreenPosition());
			if (d < dist) {
				dist = d;
				closest = b;
			}
		}
		return closest;
	}
}
