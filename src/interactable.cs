using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Map object a nearby selected unit can use. Instances register themselves in a shared static list
/// so Nearby and per-frame highlight logic can compare them.
/// </summary>
public class interactable : MonoBehaviour {

	public float range = 24f;
	public bool aiming;
	[XmlIgnore]
	public unit parent;

	protected bool showMarker = true;

	public bool interactedThisTurn;

	[XmlIgnore]
	public static List<interactable> allInteractables;
	private SpriteRenderer marker;

	public string useString = string.Empty;

	public bool claimedByAIThisTurn;

	void Awake () {
		// Pruning here drops entries destroyed with an earlier load; every instance adds itself in
		// Start, which runs after all Awakes of the same load.
		if (allInteractables != null) {
			allInteractables.RemoveAll (i => i == null);
		}
		else {
			allInteractables = new List<interactable>();
		}
		// DoAwake runs before the marker is made, so a subclass can set showMarker to false and
		// skip it.
		DoAwake ();
		if (showMarker) {
			marker = ((GameObject)Instantiate (Resources.Load ("interactMarker"))).GetComponentInChildren<SpriteRenderer>();
			marker.transform.position = transform.position;

			marker.transform.parent = transform;
		}
	}

	protected virtual void DoAwake(){

	}
	
	/// <summary>
	/// Returns the first registered object whose range covers v, in registration order, not the
	/// closest one; null when none are in range.
	/// </summary>
	public static interactable Nearby (Vector2 v) {
		for (int i = 0; i < allInteractables.Count; i++) {
			if ((v - (Vector2)allInteractables[i].transform.position).magnitude <= allInteractables[i].range) {
				return allInteractables [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Registration happens here rather than in Awake, after all Awakes of the same load have
	/// pruned the list.
	/// </summary>
	void Start () {
		if (allInteractables == null) {
			allInteractables = new List<interactable> ();
		}
		allInteractables.Add (this);
		// Only the first object to start creates the shared highlight; later ones reuse
		// interactHighlight.inst.
		if (interactHighlight.inst == null) {
			var highlight = Instantiate (Resources.Load ("interactHighlight"))as GameObject;
			interactHighlight.inst  = highlight.GetComponent<interactHighlight> ();
		}

		DoStart ();
	}

	public virtual void DoStart(){

	}

	public virtual void Use(unit u, Vector2 inputVector){
		return;
	}
	public virtual void PlanUse(unit u){
		return;
	}

	public virtual void DoUpdate(){
		return;
	}

	public virtual void DoActualUpdate(){
		return;
	}

	public virtual void UseUpdate(){
		return;
	}

	public virtual void CancelAim(){
	}


	private bool selectedPrevFrame;

	void Update () {
		// Runs before any early return below, so it executes every frame no matter which object
		// holds the highlight.
		DoActualUpdate ();
		var mousePosition = (Vector2)Camera.main.ScreenToWorldPoint (FInput.mousePosition);
		if (interactHighlight.toHighlight != null) {
			// Another object at least as close to the mouse keeps the hover highlight, and this
			// object skips the rest of its update this frame. On a tie the current holder wins.
			if (Vector2.Distance (interactHighlight.toHighlight.transform.position, mousePosition) <= Vector2.Distance (transform.position, mousePosition)) {
				return;
			}
		}
		if (GetComponent<Collider2D> () != null) {
			if (GetComponent<Collider2D> ().OverlapPoint (mousePosition)) {
				interactHighlight.toHighlight = this;
				if (FInput.GetMouseButtonDown (0)) {
					player.PermitClick ();
				}
			}
		}
		if (showMarker) {
			float target = 0.75f;
			// Marker fades to 0.25 when no unit is selected or the game is not in planning;
			// otherwise it goes to 0.75 regardless of distance.
			if (player.inst.selected == null || manager.GetCurrentState () != 0) {
				target = 0.25f;
			} else if (Vector2.Distance (player.inst.selected.truePos, transform.position) < 200f) {
				target = 0.75f;
			}
			tools.MoveAlphaTo (marker, target, Time.deltaTime * 4f);
		}

		if (interactHighlight.toUse != null && player.inst.selected != null) {
			// Same rule for use: the object nearest the selected unit keeps toUse and this one
			// stops here.
			if (Vector2.Distance (interactHighlight.toUse.transform.position, player.inst.selected.truePos) <= Vector2.Distance (transform.position, player.inst.selected.truePos)) {
				return;
			}
		}
		// Requiring a selection on the previous frame as well skips the frame a unit is first
		// selected.
		if (player.inst.selected != null && selectedPrevFrame) {
			if ((player.inst.selected.truePos - (Vector2)transform.position).magnitude <= range && player.inst.selected != null
				&& player.inst.selected.aimingPower == null && !player.inst.selected.usedAbility) {
				if ((player.inst.selected.truePos - (Vector2)transform.position).magnitude <= range) {
					interactHighlight.toUse = this;
				}
			}
		}
		// Hotkey use needs only range and an unused ability; it does not check toUse, so every
		// in-range object that reaches this line plans a use.
		if (Input.GetButtonDown ("InteractHotkey") && player.inst.selected != null && !player.inst.selected.usedAbility) {
			if ((player.inst.selected.truePos - (Vector2)transform.position).magnitude <= range) {
				soundPlayer.PlayFromResources ("sounds/tutSucceed", 1f, 1f);
				PlanUse (player.inst.selected);
				player.PermitClick ();
			}
		}
		if (aiming) {
			// Aiming ends on right click, a second hotkey press, or any movement of the selected
			// unit. This dereferences player.inst.selected, so aiming assumes a unit stays
			// selected.
			if (FInput.GetMouseButtonDown (1) || Input.GetButtonDown ("InteractHotkey") || player.inst.selected.truePos != player.inst.selected.prevPos) {
				CancelAim ();
				aiming = false;
			} else {
				DoUpdate ();
			}
		}
		if (manager.GetCurrentState () == 0) {
			interactedThisTurn = false;
			// b makes the AI claim reset once per planning phase: set true on the first planning
			// frame, cleared again during the acting state.
			if (!b) {
				claimedByAIThisTurn = false;
				b = true;
			}
		}
		if (manager.GetCurrentState () == 1) {
			b = false;
		}
		// Read on the next frame by the check above.
		selectedPrevFrame = player.inst.selected != null;
	}

	private bool b;

}
