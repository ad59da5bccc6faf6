/*
 * Shows a hidden interact button while the avatar stands inside this object's 2D collider and no
 * system menu or cutscene is active; pressing it loads a scene. Start registers the component in
 * the static inst, loads the exitButton or goButton sprite frames and spawns the button. Update
 * attaches the button to the avatar, labels it Exit or Go, and on a click or the PeaceUse input
 * plays a sound and loads either overrideScene or the fixed map. LateUpdate eases a separate
 * sprite's alpha toward the field a.
 */
using UnityEngine;

public class exitZone : MonoBehaviour {
	Collider2D trigger;
	public SpriteRenderer button;
	Sprite[] frames;
	InteractButton btn;
	public static exitZone inst;
	public bool goButton;
	public string overrideScene = "";
	public bool castle = true;
	bool clicked;
	float a;
	bool going;

	// Use this for initialization
	void Start () {
		inst = this;
		trigger = GetComponent<Collider2D>();
		frames = Resources.LoadAll<Sprite>("exitButton");
		if (goButton) { frames = Resources.LoadAll<Sprite>("goButton"); }
		btn = tools.CreateFromResources("InteractButton").GetComponent<InteractButton>();
		btn.active = false;
	}

	void Update () {
		bool allow = true;
		// allow is true only while the avatar's true position lies inside this object's collider.
		if (trigger.OverlapPoint(peacefulAvatar.inst.TruePos())) { allow = true; } else { allow = false; } // controls where you can be
		if (CanDisplayButton() && allow && !going && !peacefulAvatar.inst.InteractButtonIsHighlighting()) {
			btn.transform.position = peacefulAvatar.inst.transform.position;
			btn.parent = peacefulAvatar.inst.gameObject;
			btn.SetText("Exit");
			if (goButton) { btn.SetText("Go"); }
			btn.active = true;
			if (btn.Clicked() || Input.GetButtonDown("PeaceUse")) {
				soundPlayer.PlayFromResources("sounds/goToBattle", 1, 1);
				// going stays true, so the button hides from the next frame on and a second press
				// cannot start another load.
				going = true;
				// overrideScene wins only when it holds two or more characters.
				if (overrideScene.Length > 1) { loadingScreen.LoadLevel(-1, overrideScene, 0, castle, false); } else { loadingScreen.LoadLevel(-1, "abbolMap", 0, castle, false); }
			}
		} else {
			btn.active = false;
		}
	}
	bool CanDisplayButton() {
		return !systemMenu.active && !fgm.cutscene;
	}
	void LateUpdate () {
		float f = tools.FloatMoveTo(button.color.a, a, Time.deltaTime * 5);
		tools.SetAlpha(button, f);
	}
}
