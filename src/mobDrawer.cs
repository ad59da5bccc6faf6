using UnityEngine;

/// <summary>
/// Body of a mob unit in battle, made by unitDrawer from abilityPrefabs.mobDrawer. It animates the
/// "mobs/" + name sprite sheet from its parent unit's facing and movement, with the sheet layouts
/// PeaceMobDrawer uses, and shows the "mobs/wep_" + name weapon while the mob stats say it has one.
/// unitDrawer fades its own layers out for mobs, so the body, weapon and shadow opacity is kept
/// here.
/// </summary>
public class mobDrawer : MonoBehaviour {
	public unit parent;
	public new string name = "";
	public GameObject shad;

	public Sprite[] frames;
	bool asymmetrical;
	int currentFrame;
	float frameTimer;

	SpriteRenderer sr;
	SpriteRenderer wep;

	float alph = 1f;

	void Awake () {
		sr = GetComponent<SpriteRenderer>();
	}

	void Start () {
		// Symmetric sheets: 0 idle down, 1 idle up, 2-5 run down, 6-9 run up, mirrored by x scale.
		// Sheets over 16 frames hold both sides.
		frames = Resources.LoadAll<Sprite>("mobs/" + name);
		asymmetrical = frames.Length > 16;

		wep = new GameObject("wep").AddComponent<SpriteRenderer>();
		wep.transform.parent = transform;
		wep.transform.localPosition = new Vector3(0, 0, -.1f);
		wep.sprite = Resources.Load<Sprite>("mobs/wep_" + name);
	}

	/// <summary>
	/// Shows s at once. While the unit's MobDrawOverride holds it stays up; otherwise the next
	/// animation frame replaces it.
	/// </summary>
	public void SetSprite (Sprite s) {
		sr.sprite = s;
	}

	void Update () {
		if (parent == null || frames == null || frames.Length < 1) {
			return;
		}
		if (parent.MobDrawOverride()) {
			return;
		}

		if (parent.moving) {
			// The run cycle speed follows the unit's move speed through the drawer's runFrameTime.
			frameTimer -= unit.dt();
			while (frameTimer <= 0f) {
				frameTimer += parent.drawer.runFrameTime;
				currentFrame++;
				if (currentFrame > 3) {
					currentFrame = 0;
				}
			}
		} else {
			currentFrame = 0;
		}

		if (asymmetrical) {
			AsymFrame();
		} else {
			SymFrame();
		}

		// The weapon goes behind the body when facing up and in front otherwise.
		if (parent.facingUp) {
			wep.transform.localPosition = new Vector3(0, 0, .1f);
		} else {
			wep.transform.localPosition = new Vector3(0, 0, -.1f);
		}
		wep.enabled = parent.mobStats == null || parent.mobStats.hasWeapon;
	}

	void SymFrame () {
		if (parent.moving) {
			if (parent.facingUp) {
				sr.sprite = frames[6 + currentFrame];
				// Down-running art is mirrored the opposite way to up-running art.
				transform.localScale = new Vector3(parent.facingLeft ? -1 : 1, 1, 1);
			} else {
				sr.sprite = frames[2 + currentFrame];
				transform.localScale = new Vector3(parent.facingLeft ? 1 : -1, 1, 1);
			}
		} else {
			if (parent.facingUp) {
				sr.sprite = frames[1];
			} else {
				sr.sprite = frames[0];
			}
			if (parent.facingUp == parent.facingLeft) {
				transform.localScale = new Vector3(-1, 1, 1);
			} else {
				transform.localScale = Vector3.one;
			}
		}
	}

	/// <summary>
	/// Both-sided sheets: idle at 0-3 (down-left, down-right, up-left, up-right), run cycles of four
	/// from 4 down-left, 8 down-right, 12 up-left, 16 up-right.
	/// </summary>
	void AsymFrame () {
		transform.localScale = Vector3.one;
		int side = 0;
		if (parent.facingUp) {
			side += 2;
		}
		if (!parent.facingLeft) {
			side += 1;
		}
		if (parent.moving) {
			sr.sprite = frames[4 + 4 * side + currentFrame];
		} else {
			sr.sprite = frames[side];
		}
	}

	void LateUpdate () {
		if (parent == null) {
			return;
		}
		// Same rule as a unit's own layers: hidden while the player's team cannot see it, easing
		// at 2 per second. Without a player, as unitDrawer.GetState, nothing is hidden.
		float target = 0f;
		if (parent.visibleOverride && (player.inst == null || parent.VisibleToTeam(player.Team()))) {
			target = 1f;
		}
		alph = tools.FloatMoveTo(alph, target, unit.dt() * 2f);
		tools.SetAlpha(sr, alph);
		if (wep != null) {
			tools.SetAlpha(wep, alph);
		}
		// unitDrawer builds the shadow at 0.4 alpha and scales it with the body opacity.
		if (shad != null) {
			tools.SetAlpha(shad.GetComponent<SpriteRenderer>(), 0.4f * alph);
		}
	}
}
