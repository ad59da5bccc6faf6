/*
 * Shows a slide-in card with the stats of one unit. The static inst is set only for the card under
 * the global totalUI, and the static SConfigure, Show and Hide act on that card. LateUpdate slides
 * the card by a timer that falls toward 0 while it is displayed and rises toward 1 while it is
 * hidden. Configure fills in the text only when a different unit is given. For an enemy that isn't
 * identified, it shows the unknown panel and stops there.
 */
using UnityEngine;

public class infoCard : MonoBehaviour {

	public bool display;
	public bool unitInspector;
	private bool configured;

	public Vector2 truePos;
	public Vector2 mainPos;

	private float timer = 2;

	public unit u;

	public TextMesh lv;
	public TextMesh hp;
	public TextMesh res;
	public TextMesh str;
	public TextMesh def;
	public TextMesh spd;
	public TextMesh rng;
	public TextMesh jobTex;

	public manPortrait port;
	public manDrawer manDraw;
	public TextMesh fname;
	public TextMesh level;

	private float orthoSize;

	public statList stats;
	public abilityButton powerButton;

	public static infoCard inst;

	public statMouseOver smo;

	public GameObject infoUnknown;
	public GameObject abilitiesItemsHolders;

	void Awake() {
	}

	void Start() {
		truePos = transform.position;
		// Only the card whose root totalUI is the global totalUI.inst registers itself as inst;
		// other copies run but are never the static instance.
		if (totalUI.inst == transform.root.GetComponent<totalUI> ()) {
			inst = this;
		}
		Reposition ();
	}

	public void Reposition() {
		// Converts the screen's bottom-right corner to UI world space and snaps the parent there,
		// rounded to whole units.
		mainPos = uiCam.UICam().ScreenToWorldPoint (new Vector2 (Screen.width, 0));
		transform.parent.position = new Vector3 (Mathf.Round(mainPos.x), Mathf.Round (mainPos.y), transform.parent.position.z);
		mainPos = transform.parent.position;
		if (fname.transform.Find ("lname") != null) {
			Destroy (fname.transform.Find ("lname").gameObject);
		}
	}

	void Update () {
		Vector2 mouse = uiCam.UICam().ScreenToWorldPoint (FInput.mousePosition);
		if (manDraw.GetComponent<Collider2D> () != null && manDraw.GetComponent<Collider2D> ().OverlapPoint (mouse)) {
			smo.manMouseOver = manDraw;
		}
	}

	void LateUpdate () {
		// The corner's world position depends on the camera's size, so a size change triggers
		// Reposition.
		if (uiCam.UICam().orthographicSize != orthoSize) {
			Reposition ();
			orthoSize = uiCam.UICam ().orthographicSize;
		}
		if (u != null) {
			UpdateHealth ();
		}
		else
			display = false;
		if (display && timer > 0) {
			timer -= unit.dt ();
			if (timer < 0)
				timer = 0;
		}
		if (!display && timer < 1) {
			timer += unit.dt ();
		}
		// The x position is -51 + timer² × 800: timer 0 gives -51, timer 0.15 gives -33, and timer
		// 1 gives 749.
		truePos = new Vector2 (-51 + Mathf.Pow (timer, 2) * 800, 132);
		transform.localPosition = new Vector3 (Mathf.Round (truePos.x), Mathf.Round (truePos.y), transform.localPosition.z);
		// The stat list shows only while the UnitInfo button is held; otherwise it is hidden by
		// scaling it to zero.
		if (Input.GetButton("UnitInfo") && u != null) {
			stats.transform.localScale = Vector3.one;
			stats.current = u.repMan;
		}
		else
			stats.transform.localScale = Vector3.zero;
	}

	public static void SConfigure (unit un) {
		if (inst == null)
			return;
		inst.display = true;
		// Starting at 0.15 puts the card at x -33, so it slides in over the last 18 units instead
		// of from off-screen.
		inst.timer = 0.15f;
		inst.Configure (un);
	}

	public static void Hide () {
		inst.display = false;
	}

	public static void Show () {
		inst.display = true;
		inst.timer = 0.15f;
	}

	public void Configure (unit un) {
		if (un.noDrawer) {
			return;
		}
		// Configuring the same unit again returns at once, so after that only health is refreshed,
		// through UpdateHealth in LateUpdate.
		if (u == un)
			return;
		u = un;
		EnemyTypeInfo e = un.GetComponent<EnemyTypeInfo> ();
		if (e == null || e.IsIdentified()) {
			infoUnknown.SetActive (false);
			abilitiesItemsHolders.SetActive (true);
		} else {
			infoUnknown.SetActive (true);
			abilitiesItemsHolders.SetActive (false);
			return;
		}
		man m = u.repMan;
		if (m != null) {
			hp.text = u.health.ToString () + "/" + m.vitality.ToString ();
			// Mobs show health and level against their mobStats instead of their repMan values.
			if (un.mob)
				hp.text = u.health.ToString () + "/" + un.mobStats.vitality.ToString ();
			lv.text = m.level.ToString ();
			if (un.mob)
				lv.text = un.mobStats.level.ToString ();
			jobTex.text = jobNames.JobNameCaps (m.jobType);
		}
		else {
			hp.text = string.Empty;
			jobTex.text = "BLAH";
		}
		manDraw.currentColor = manager.GetTeamColor (u.team, true);
		if (u.mob) {
			manDraw.mobName = u.mobStats.name;
			lv.text = u.mobStats.level.ToString ();
		}
		else if (manDraw.mobName.Length < 1 && u.repMan != null && u.repMan.mobName.Length > 1) {
			manDraw.mobName = u.repMan.mobName;
		}
		else
			manDraw.mobName = string.Empty;
		manDraw.team = un.team;
		if (u.repMan != null)
			manDraw.SetMan (u.repMan);
		else
			manDraw.SetMan (null);
		if (m != null)
			fname.text = m.FirstName ();
		if (un.mob) {
			fname.text = un.mobStats.firstName;
		}
	}

	public void UpdateHealth() {
		// Health is left unchanged for any unit without a repMan, mobs included.
		if (u.repMan == null)
			return;
		hp.text = u.health.ToString () + "/" + u.repMan.vitality.ToString ();
		if (u.mob)
			hp.text = u.health.ToString () + "/" + u.mobStats.vitality.ToString ();
	}

	public static unit GetCurrentUnit () {
		if (inst == null)
			return null;
		return inst.u;
	}

	public static bool Displaying () {
		if (inst != null)
			return inst.display;
		return false;
	}
}
