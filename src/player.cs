/*
 * Turns mouse and keyboard input into battle selection for the local team: hover highlighting,
 * selecting and dragging its own units, examining enemies, and starting or cancelling unit
 * abilities. Update runs the per-frame input work and hands hover and click handling through
 * RegularUpdate to RayUpdate, which picks units with GetHit. FixedUpdate moves a physics body that
 * follows the mouse while a unit is dragged and publishes where it landed in dragPosition.
 * Deselection is deferred: a click on empty space sets willDeselect, which the next Update
 * consumes unless PermitClick clears it first, and LateUpdate resets excuseDeselect every frame.
 */
using System;
using UnityEngine;

public class player : MonoBehaviour {
	/// <summary>
	/// Set in Awake only when no instance exists or the existing one's object is inactive, so a
	/// second active player never replaces it.
	/// </summary>
	public static player inst = null;
	public int team;
	public LayerMask unitsOnly;
	public unit selected;
	public unit highlighting;
	/// <summary>
	/// Set by a left click on empty space and acted on by the next Update, which clears the
	/// selection instead of running RegularUpdate that frame.
	/// </summary>
	public bool willDeselect;
	/// <summary>
	/// While true, Select and EnemySelect return early and empty clicks do not set willDeselect;
	/// PermitClick sets it and LateUpdate clears it each frame.
	/// </summary>
	public bool excuseDeselect;

    //visuals
	public SpriteRenderer select;
	public SpriteRenderer highlight;
	public SpriteRenderer attackHighlight;
	public GameObject attackClick;
	public GameObject assistClick;
	GameObject currentAttackClick;
	GameObject currentAssistClick;

	/// <summary>
	/// Set to 0.34 by Select and counted down in RegularUpdate; a second click on the selected unit
	/// while it is still positive counts as a double click.
	/// </summary>
	float doubleClickTimer;

	public static bool noBlips = false;
	/// <summary>
	/// During a drag this is where the physics body ended up plus the unit's grab offset; otherwise
	/// it is the mouse position in world space.
	/// </summary>
	public static Vector2 dragPosition;
	/// <summary>
	/// Physics body that stands in for the dragged unit, so collisions shape the drag position
	/// instead of the raw mouse.
	/// </summary>
	public Rigidbody2D unitSim;

	public unit[] friendlies;
	public unit[] enemies;
	public int numFriendlies;
	public int numEnemies;

	public unit enemySelected;
	Vector2 prevMP;

	radialReticle enemyMoveCircle;
	TextMesh enemyMoveText;
	Color emcc;
	/// <summary>
	/// Alpha of the enemy range circle, faded between 0 and 0.3 in Update.
	/// </summary>
	float emca;

	public static bool noDrag = false;

	public enum enemyCircleType{MOVEMENT, VISION}
	public static enemyCircleType circType = enemyCircleType.MOVEMENT;
	/// <summary>
	/// Cycles through [0, 1) and drives the bobbing of the range label.
	/// </summary>
	float ecttt = 0.5f;
	float circTextT = 0.5f;

	bool firstUpdate = true;
	bool fixedUpdated;

	void Awake(){
		// A player without an fgm component removes its own object and creates none of the
		// selector objects.
		if (GetComponent<fgm>() == null) {
			Destroy(gameObject);
			return;
		}
		select = (Instantiate(Resources.Load("selectSelector")) as GameObject).GetComponent<SpriteRenderer>();
		select.transform.parent = transform;
		highlight = (Instantiate(Resources.Load("highlightSelector")) as GameObject).GetComponent<SpriteRenderer>();
		highlight.transform.parent = transform;
		unitSim = (Instantiate(Resources.Load("unitDragSimulator")) as GameObject).GetComponent<Rigidbody2D>();
		unitSim.transform.parent = transform;
        // A duplicate keeps the selectors it created above but skips registration and the
        // off-screen parking below.
        if (inst != null && inst.gameObject.activeSelf)
            return;
		inst = this;
		select.transform.position = new Vector3 (-100000, 0, -20);
		highlight.transform.position = new Vector3 (-100000, 0, -20);
		select.enabled = false;
		highlight.enabled = false;


	}

	/// <summary>
	/// Clears both selections and rebuilds friendlies for the current team; FixedUpdate calls it
	/// once when a battle manager reappears.
	/// </summary>
	public void Reset(){
		selected = null;
		enemySelected = null;
		UpdateFriendliesLocal ();
	}

	Color ccc = Color.red;

	void Start(){
		selected = null;
		enemyMoveCircle = (Instantiate(Resources.Load("enemyMoveCircle")) as GameObject).GetComponent<radialReticle>();
		enemyMoveCircle.transform.parent = transform;
		emcc = enemyMoveCircle.GetComponent<Renderer>().material.color;
		emca = 0f;
		enemyMoveCircle.gameObject.SetActive (false);
	}

    /// <summary>
    /// Returns the unit nearest the mouse within 9 world units, measured to a point 5 units above
    /// each unit's position, skipping dead, invisible and noDrawer units.
    /// </summary>
    unit GetHit()
    {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        Vector2 hitPos = new Vector2(0, 0);
        float closest = 9;
        unit hit = null;

        //find enemy in range
        foreach (unit u in manager.AllUnits())
        {
            if (u == null)
                continue;
            if (u.Dead())
                continue;
            bool cur = Vector2.Distance(u.transform.position + new Vector3(0, 5, 0), mousePos) < closest;
            if (cur && u != null && u.VisibleToTeam(team) && !u.noDrawer)
            {
                // A unit here is always closer than the current pick, so this replaces an enemy
                // pick with any closer unit but a friendly pick only with a closer friendly; once
                // a friendly is held, a closer enemy later in the list is passed over.
                if (hit == null || hit.team != team && cur || hit.team != team && u.team == team || hit.team == team && u.team == team && cur)
                {
                    hit = u;
                    closest = Vector2.Distance(u.transform.position + new Vector3(0, 5, 0), mousePos);
                }
            }
        }
        return hit;
    }

	/// <summary>
	/// Outside battle this only marks notBattle, and it does nothing further during cutscenes or
	/// menus.
	/// </summary>
	void FixedUpdate(){

		if (manager.inst == null) {
			notBattle = true;
			return;
		}

		if (fgm.CutsceneOrMenu())
			return;

		if (notBattle) {
			notBattle = false;
			Reset ();
		}

		// The simulator body exists in the physics world only while the selected unit is being
		// dragged.
		unitSim.gameObject.SetActive (selected != null && selected.dragging);

		if (manager.menu)
			return;


        lastSolution = unitSim.position;
        fixedUpdated = true;
        if (selected != null && selected.dragging) {
			Vector2 mousePos = Camera.main.ScreenToWorldPoint (FInput.mousePosition);
			// A still mouse leaves the body where the solver put it, so no new target is pushed
			// each step.
			if (mousePos == prevMP)
				return;
			// Reads the body's settled position before moving it, so dragPosition trails the
			// requested move by one physics step.
			dragPosition = unitSim.position + selected.dragDisplace;
			unitSim.MovePosition (mousePos - selected.dragDisplace);
			prevMP = mousePos;
		}
		else {
			// Without a drag the body is snapped rather than moved, onto the mouse or onto the
			// selected unit's true position, so a drag starts from there.
			dragPosition = Camera.main.ScreenToWorldPoint (FInput.mousePosition);
			unitSim.transform.position = dragPosition;
			if (selected != null){
				unitSim.transform.position = selected.truePos;
			}
		}
	}

	public void SetSimLayersCollision(){
	}

	Vector2 lastSolution = Vector2.zero;

	/// <summary>
	/// Cutscenes and menus hide both markers and drop the hover, and a cutscene also drops the
	/// selection after cancelling any aim.
	/// </summary>
	void Update(){
		

		if (fgm.CutsceneOrMenu ()) {
			highlighting = null;
			if (fgm.cutscene) {
				if (selected != null && selected.aimingPower != null)
					selected.CancelAim ();
				selected = null;
			}
			highlight.enabled = false;
			select.enabled = false;
			return;
		}

        // A unit that stops being commandable loses its drag and selection.
        if (selected != null && !selected.commandable) {
			selected.dragging = false;
			selected = null;
		}

		if (manager.inst == null) {
			return;
		}

		// Adding 1 wraps the timer; for example 0.02 minus a 0.05 step gives -0.03, then 0.97, so
		// the label sits at height 17 for half of each second and at 18 for the other half.
		ecttt -= Time.deltaTime;
		if (ecttt < 0)
			ecttt++;
		if (enemyMoveText != null) {
			if (ecttt < 0.5f)
				enemyMoveText.transform.localPosition = new Vector3 (0, 17, 0);
			else
				enemyMoveText.transform.localPosition = new Vector3 (0, 18, 0);
		}

		// Ability keys apply only while the selected unit has not used its ability; key "Ability"
		// plus i addresses power slot i.
		if (selected != null && !selected.usedAbility) {
			for (int i = 0; i < selected.powers.Length; i++) {
				if (selected.powers [i] != null) {
					if (Input.GetButtonDown ("FiringMode") && selected != null && selected.aimingPower == selected.powers [i])
						selected.aimingPower.SwitchFiringMode ();
					if (Input.GetButtonDown ("Ability" + i)) {
						// A disabled power, an active cooldown or a running ability buffer plays
						// the deny sound and changes nothing.
						if (!selected.powers [i].enabled || selected.cooldowns [i] > 0 || selected.abilityBufferTimer > 0)
							soundPlayer.PlayFromResources ("sounds/deny", 1, 1);
						else {

							// Pressing the key of a toggled power flips it, the key of the power
							// being aimed switches its firing mode, and any other key cancels the
							// current aim and aims the new power.
							if (selected.aimingPower != selected.powers [i])
								selected.CancelAim ();

							if (selected != null) {
								if (selected.powers[i].toggled)
									selected.powers[i].Toggle();
								else {
									if (selected.aimingPower == selected.powers [i])
										selected.aimingPower.SwitchFiringMode ();
									else {
										if (selected.aimingPower != null) {
											selected.CancelAim ();
											justCanceledAim = true;
										}
										selected.aimingPower = selected.powers [i];
									}
								}
							}
						}
					}
					// A right click cancels aiming; justCanceledAim keeps the same click from also
					// resetting a unit in RayUpdate.
					if (FInput.GetMouseButtonDown (1)){
						selected.CancelAim ();
						justCanceledAim = true;
						selected.aimingPower = null;
					}
				}
			}
		}


		if (enemyMoveCircle != null)
			enemyMoveCircle.GetComponent<Renderer> ().material.color = new Color (emcc.r, emcc.g, emcc.b, emca);

        enemyMoveCircle.SetColor (emcc);

		if (selected != null)
			enemySelected = null;

		if (manager.menu)
			return;

		//debug
		if (highlighting != null) {
			// Debug keys: holding Win and pressing Alt deals health plus 1 plus defense, e.g. 12 +
			// 1 + 3 = 16 for a unit with 12 health and 3 defense; Win with a left click deals 1.
			if (Input.GetButton ("Win") && Input.GetButtonDown("Alt"))
				highlighting.Damage (highlighting.health + 1 + highlighting.repMan.defense, null, new Vector2 (), false);
			if (Input.GetButton ("Win") && FInput.GetMouseButtonDown (0))
				highlighting.Damage (1, null, new Vector2 (), false);
		}
		if (manager.GetCurrentState () == 1) {
			enemySelected = null;
		}
		// Debug key outside multiplayer in state 0: swaps the controlled team between 0 and 1
		// after dropping all selections, then rebuilds friendlies.
		if (manager.GetCurrentState () == 0 && Input.GetButton ("Win") && Input.GetButtonDown ("DebugTwo") && !manager.multiplayer) {
			if (selected != null) {
				selected.moving = false;
				selected.StopDrag ();
			}
			selected = null;
			enemySelected = null;

			if (team == 0)
				team = 1;
			else if (team == 1)
				team = 0;
			UpdateFriendliesLocal ();
		}

		// While aiming, clicks on empty ground must not deselect the aiming unit.
		if (selected != null && selected.aimingPower != null)
			PermitClick ();


		// Selection input is skipped while the pointer is over the GUI.
		if (!uiCam.overlapGUI) {
			if (willDeselect) {
				willDeselect = false;
				selected = null;
				enemySelected = null;
			} else {
				RegularUpdate ();
			}
		}

		// Releasing the left button ends any drag, even one started on a GUI-covered frame.
		if (FInput.GetMouseButtonUp (0) && unit.draggingUnit != null)
			unit.draggingUnit.StopDrag ();


		// The selection marker sits 7 units above the selected unit, or above the examined enemy
		// when no own unit is selected.
		if (selected != null) {
			select.transform.localPosition = selected.transform.position + new Vector3(0, 7, 0);
			select.enabled = true;
		} else if (enemySelected != null) {
			select.transform.localPosition = enemySelected.transform.position + new Vector3(0, 7, 0);
			select.enabled = true;
		} else {
			select.enabled = false;
		}

        if (enemySelected == null)
        {
            // At 5 per second the circle fades in from 0 to 0.3 in 0.06 seconds and back out as
            // fast.
            emca -= Time.deltaTime * 5;
            if (emca < 0)
                emca = 0;
            enemyMoveCircle.gameObject.SetActive(false);
        }
        else {
            enemyMoveCircle.gameObject.SetActive(true);
            emca += Time.deltaTime * 5;
            if (emca > 0.3f)
                emca = 0.3f;

            SetRadius();

            //change color
            emct -= Time.deltaTime;
            Color color = Color.red;
            if (circType == enemyCircleType.VISION)
                color = Color.yellow;
            // The countdown restarts at 0.4, so the circle eases toward red, or yellow for vision,
            // for 0.2 seconds and toward white for the next 0.2.
            if (emct < 0.2f)
                ccc = Color.Lerp(ccc, color, Time.deltaTime * 7);
            else
                ccc = Color.Lerp(ccc, Color.white, Time.deltaTime * 7);
            if (emct < 0)
                emct = 0.4f;
            enemyMoveCircle.SetColor(ccc);
        }

	}

	bool notBattle = true;
	bool justCanceledAim = false;
	float emct;

    void LateUpdate() {

        if (selected != null && !selected.commandable)
        {
            selected.dragging = false;
            selected = null;
        }

        if (manager.inst == null) {
			return;
		}

		// End of frame: the deselect excuse granted this frame expires.
		excuseDeselect = false;

		// EnemySelect sets the scale back to one.
		if (enemySelected == null)
			enemyMoveCircle.transform.localScale = Vector3.zero;


	}

	public static void UpdateFriendlies(){
		inst.UpdateFriendliesLocal();
	}

	/// <summary>
	/// Counts matching units first, then fills an array of exactly that size; null slots are
	/// skipped in both passes.
	/// </summary>
	public void UpdateFriendliesLocal(){
		int count = 0;
		for (int i = 0; i < manager.numUnits; i++){
			if (manager.allUnits[i] != null && manager.allUnits[i].team == team)
				count++;
		}
		friendlies = new unit[count];
		count = 0;
		for (int i = 0; i < manager.numUnits; i++){
			if (manager.allUnits[i] != null && manager.allUnits[i].team == team){
				friendlies[count] = manager.allUnits[i];
				count++;
			}
		}
	}

	/// <summary>
	/// Like the hover part of RayUpdate, but hides stealthed units not on the player's team and
	/// does no clicks.
	/// </summary>
	void AssistUpdate(){
		Input.simulateMouseWithTouches = true;

		unit hit = GetHit();
		if (hit != null && !hit.noDrawer && unit.draggingUnit == null && (hit.team == team || !hit.stealthed)) {
			highlight.transform.localPosition = hit.transform.position + new Vector3 (0, 7); 
			highlight.enabled = true;
			highlighting = hit;
		} else {
			highlight.enabled = false;
			highlighting = null;
		}
	}

	void RegularUpdate(){

		// Counts down by the unit time step, not by frame time.
		doubleClickTimer -= unit.dt ();

		// Selection is handled only in state 0 or while preparing; otherwise both selections and
		// markers are cleared.
		if (manager.GetCurrentState () == 0 || preparationsMenu.preparing)
			RayUpdate ();
		else {
			selected = null;
			enemySelected = null;
			highlight.enabled = false;
			select.enabled = false;
		}

		// The cancel flag lasts only for the RayUpdate of the frame it was set in.
		justCanceledAim = false;

		// The unit card shows the hovered unit first, then the selected unit, then the examined
		// enemy.
		if (highlighting != null)
			UnitCard.CURRENT = highlighting;
		else if (selected != null)
			UnitCard.CURRENT = selected;
		else if (enemySelected != null)
			UnitCard.CURRENT = enemySelected;
		else
			UnitCard.CURRENT = null;
	}


	void RayUpdate(){
		// Group moving clears hover and selection and takes over input.
		if (groupMover.Active()) {
			highlighting = null;
			selected = null;
			return;
		}
		// Hovering a menu button that belongs to no unit hides the hover but keeps the selection.
		if (menuButton.Hovering () && menuButton.CurrentMouseOver ().BelongsToUnit () == null || fgm.CutsceneOrMenu()) {
			highlighting = null;
			return;
		}

		int ii = NumberKey ();


		// Number keys cannot switch units while one is aiming.
		if (selected != null && selected.aimingPower != null)
			ii = -1; 
		// Keys 1 to 0 select followers 0 to 9 and move the camera to them, if that follower exists
		// and is alive.
		if(ii != -1 && spawnAllies.spawned && ii < spawnAllies.followersUnits.Count){
			unit u = spawnAllies.followersUnits [ii];
			if (u != null && !u.Dead ()) {
				camScript.inst.truePos = u.truePos;
				selected = u;
			}
		}

		Input.simulateMouseWithTouches = true;

		unit hit = GetHit();
		// Hover is suppressed while something is dragged or the selected unit is aiming.
		if (hit != null && !hit.noDrawer && unit.draggingUnit == null && (inst.selected == null || inst.selected.aimingPower == null)) {
			// The hover ring is not drawn over a unit that already carries the selection marker.
			if (hit != selected && hit != enemySelected) {
				highlight.transform.localPosition = hit.transform.position + new Vector3 (0, 7); 
				highlight.enabled = true;
			} else
				highlight.enabled = false;
			highlighting = hit;
		} else {
			highlight.enabled = false;
			highlighting = null;
		}

		// Left click: a commanded unit is double-click reset, or otherwise starts dragging in
		// state 0 when no AI is pending; a unit the player does not command is examined; empty
		// space schedules a deselect unless excused.
		if (FInput.GetMouseButtonDown (0) && !actionPauser.paused) {
			if (hit != null && !hit.noDrawer){
				if (hit.PlayerIsCommander ()) {

					if (hit == selected && doubleClickTimer > 0)
						hit.Reset(false);
					else if (manager.GetCurrentState () == 0 && !manager.inst.waitingForAIs)
						hit.StartDrag (Camera.main.ScreenToWorldPoint(FInput.mousePosition));

					if (selected == null || selected.aimingPower == null) {
						Select (hit);
					}
				} else {
					EnemySelect (hit);
				}
			} else if (!excuseDeselect){
				willDeselect = true;
			}
		}
		// Right click on an own-team unit resets it, unless aiming, just cancelled or paused.
		if (FInput.GetMouseButtonDown (1)) {
			if (!justCanceledAim && (selected == null || selected.aimingPower == null)) {
				if (!actionPauser.paused){
					if (hit != null && !hit.noDrawer) {
						if (hit.team == team)
							hit.Reset (false);
					}
				}
			}
		}
	}
	
	void Select(unit u){
		if (inst.excuseDeselect)
			return;
		// Starts the double-click window and puts the simulator on the unit.
		doubleClickTimer = 0.34f;
		soundPlayer.PlayFromResources ("sounds/select", 1, 1);
		selected = u;
		unitSim.transform.position = selected.truePos;
		dragPosition = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		// Matching prevMP to the mouse makes FixedUpdate wait for the mouse to move before pushing
		// the body.
		prevMP = Camera.main.ScreenToWorldPoint (FInput.mousePosition);
	}

	void EnemySelect(unit u){
		Debug.Log ("A");
		if (fgm.cutscene)
			return;
		if (inst.excuseDeselect)
			return;
		// Examining the same enemy again switches the circle between movement and vision range.
		if (enemySelected == u) {
			soundPlayer.PlayFromResources ("sounds/examine", 1, 1);
			if (circType == enemyCircleType.MOVEMENT)
				circType = enemyCircleType.VISION;
			else
				circType = enemyCircleType.MOVEMENT;
		}
		selected = null;
		Debug.Log ("B");
		enemyMoveCircle.transform.localScale = Vector3.one;
		// A newly examined enemy restarts the fade-in from alpha 0.
		if (enemySelected != u) {
			emca = 0;
			soundPlayer.PlayFromResources ("sounds/examine", 1, 1);
		}
		enemySelected = u;

		SetRadius ();

	}

	Vector2 prevEMGPos = new Vector2 ();
	/// <summary>
	/// Sets the circle to the enemy's movement spending or, in vision mode, its aggro distance,
	/// which stays 0 without a baseAI.
	/// </summary>
	void SetRadius(){
		enemyMoveGrid emg = enemyMoveCircle.GetComponent<enemyMoveGrid> ();
		// Compared as 2D, so depth changes alone do not count as movement.
		bool posChanged = (Vector2)enemySelected.transform.position != prevEMGPos;
		prevEMGPos = (Vector2)enemySelected.transform.position;
		if (enemyMoveText == null)
			enemyMoveText = enemyMoveCircle.transform.Find ("enemyMoveText").GetComponent<TextMesh> ();
		float desired = 0;
		switch (circType) {
		case enemyCircleType.MOVEMENT:
			enemyMoveText.text = "MOVEMENT RANGE";
			desired = enemySelected.TotalSpending ();
			break;
		case enemyCircleType.VISION:
			enemyMoveText.text = "VISION RANGE";
			if (enemySelected.GetComponent<baseAI> () != null)
				desired = enemySelected.GetComponent<baseAI> ().aggroDist;
			break;
		}
		enemyMoveCircle.radius = desired;
		// The grid is rebuilt only when radius, watched unit or position changes, since each
		// rebuild restarts a coroutine.
		if (enemyMoveCircle.GetComponent<enemyMoveGrid> ().radius != desired || enemySelected != enemyMoveCircle.GetComponent<enemyMoveGrid> ().watching || posChanged) {
			enemyMoveCircle.GetComponent<enemyMoveGrid> ().watching = enemySelected;
			enemyMoveCircle.ClearTrails ();
			Vector3 pos = enemySelected.transform.position;
			pos.z = 80;
			enemyMoveCircle.transform.position = pos;
			enemyMoveCircle.GetComponent<enemyMoveGrid> ().watching = enemySelected;
			enemyMoveCircle.GetComponent<enemyMoveGrid> ().radius = desired;
			// Only one grid configuration runs at a time; the static handle stops the previous
			// one.
			if (enemyMoveGrid.current != null)
				StopCoroutine (enemyMoveGrid.current);
			enemyMoveGrid.current = StartCoroutine (enemyMoveCircle.GetComponent<enemyMoveGrid> ().ConfigureGrid (circType == enemyCircleType.VISION));
		}
	}


	public static int Team(){
		return inst.team;
	}


	/// <summary>
	/// Lets the current click go through without deselecting; the excuse lasts until LateUpdate.
	/// </summary>
	public static void PermitClick(){
		inst.willDeselect = false;
		inst.excuseDeselect = true;
	}

	/// <summary>
	/// Sorts tagged units without noDrawer into the player's team and every other team.
	/// </summary>
	public static void CountUnits(){
		unit[] f = new unit[50];
		unit[] e = new unit[50];
		int numF = 0;
		int numE = 0;
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("unit")) {
			unit u = g.GetComponent<unit> ();
			if (u != null && !u.noDrawer) {
				if (u.team == Team ()) {
					f [numF] = u;
					numF++;
				} else {
					e [numE] = u;
					numE++;
				}
			}
		}
	}

	/// <summary>
	/// Cancels any current aim, then aims the chosen item through a useItem set up for the selected
	/// unit.
	/// </summary>
	public void PlanUseItem(battleEquipable be){
		if (selected == null)
			return;
		if (selected.aimingPower != null) {
			selected.CancelAim ();
		}
		useItem ui = new useItem ();
		ui.toUse = be;
		ui.StartUp (selected);
		selected.aimingPower = ui;
	}


	/// <summary>
	/// False without an instance or selection, even if the group mover is dragging.
	/// </summary>
	public static bool Aiming(){
		if (inst == null || inst.selected == null)
			return false;
		return inst.selected.aimingPower != null || (groupMover.inst != null && groupMover.inst.dragging);
	}

	/// <summary>
	/// Keys 1 to 9 give 0 to 8 and key 0 gives 9; the first pressed key in that order wins, and -1
	/// means none.
	/// </summary>
	public int NumberKey(){
		if (Input.GetKeyDown (KeyCode.Alpha1))
			return 0;
		if (Input.GetKeyDown (KeyCode.Alpha2))
			return 1;
		if (Input.GetKeyDown (KeyCode.Alpha3))
			return 2;
		if (Input.GetKeyDown (KeyCode.Alpha4))
			return 3;
		if (Input.GetKeyDown (KeyCode.Alpha5))
			return 4;
		if (Input.GetKeyDown (KeyCode.Alpha6))
			return 5;
		if (Input.GetKeyDown (KeyCode.Alpha7))
			return 6;
		if (Input.GetKeyDown (KeyCode.Alpha8))
			return 7;
		if (Input.GetKeyDown (KeyCode.Alpha9))
			return 8;
		if (Input.GetKeyDown (KeyCode.Alpha0))
			return 9;
		return -1;
	}
}
