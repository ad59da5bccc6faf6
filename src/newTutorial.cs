/*
 * A scripted tutorial that walks the player through camera control, movement, attacking,
 * defending, firing modes and a second ally. It runs a chain of coroutines in a fixed order, and
 * each one polls game state every frame (manager state, the unit's last queued point, the power
 * being aimed, health) to choose a tooltip and a highlighted demo sprite, until the player
 * completes that step. The steps share state through manager.cannotExecute, player.noDrag,
 * unit.preventMouseClick and currentDemo, and each step sets these for what it teaches. Update
 * starts the chain a few frames after load, fades demo sprites toward currentDemo, and on victory
 * restores the global flags and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class newTutorial : MonoBehaviour {

	/// <summary>
	/// Found at runtime: logan by the "LOGAN" GameObject in Tutorial_Part1, arberine from
	/// clearing_arberine.spawnedArberine in Tutorial_Part2.
	/// </summary>
	unit logan;
	unit arberine;

	/// <summary>
	/// Taken from each spawner's spawned field: enemy1 in Tutorial_Part1, enemy2 and enemy3 in
	/// Tutorial_Part2. Tutorial_AutoMode declares a local enemy2 that hides the field inside that
	/// method.
	/// </summary>
	unit enemy1;
	unit enemy2;
	unit enemy3;

	public enemySpawner enemy1spawner;
	public enemySpawner enemy2spawner;
	public enemySpawner enemy3spawner;

	/// <summary>
	/// Target y positions for the vision blockers. In this file main1 and main2 are passed to
	/// MoveVisionCloud.
	/// </summary>
	public float main1;
	public float main2;
	public float main3;
	public float main4;
	public float main5;
	public float corner1;
	public float corner2;

	/// <summary>
	/// Blockers that MoveVisionCloud slides vertically to open new areas of the map.
	/// </summary>
	public GameObject mainBlocker;
	public GameObject sideBlocker;
	public newSpawner midtermSpawner;

	public GameObject confirm;
	public SpriteRenderer window;
	public readOut mainText;
	public GameObject attackRangeArrow;

	/// <summary>
	/// Each value is also an index into demos: Update fades in demos[(int)currentDemo] and fades
	/// out the rest. For example, CAMERAPAN is 11, so it shows demos[11]. NONE is -1, matches no
	/// index, and so fades every demo out.
	/// </summary>
	protected enum demoType{NONE=-1, MOVE, EXEC, CHARGE, CHARGEAIM, DISARM, DISARMAIM, COOLDOWN, RESET, FIRINGMODES, SHOOT, DODGE, CAMERAPAN, CAMERAZOOM, SELECTLOGAN}
	public SpriteRenderer[] demos;

	public GameObject moveCircle;
	public GameObject circle2;

	/// <summary>
	/// Made passive once Part 1 ends and made active again near the end of Tutorial_Part2.
	/// </summary>
	public SpawnsUnit[] finalEnemies;

	/// <summary>
	/// cam1pos is where the camera glides after the movement step succeeds.
	/// </summary>
	public Vector2 cam1pos;
	public Vector2 cam2pos;

	/// <summary>
	/// Sprites swapped onto the window: the normal look, the hover highlight, and the flash frame
	/// used by FlickerWindow.
	/// </summary>
	public Sprite regWindow;
	public Sprite hlWindow;
	public Sprite flashWindow;

	public SpriteRenderer clickToContinue;

	/// <summary>
	/// Assigned only when the tutorial is not being skipped.
	/// </summary>
	public static newTutorial inst;

	/// <summary>
	/// Unless the save marks the tutorial as skipped, this holds the manager out of any phase and
	/// disables the timeline, so the tutorial controls when planning begins. Tutorial_Move_Wrapper
	/// later clears STAYONNOPHASE.
	/// </summary>
	void Awake(){
		if (gameSave.GetString("TutorialSkip") != "Skip"){
			manager.STAYONNOPHASE = true;
			uiTimeline.disableTimeline = true;
			inst = this;
		}
	}

	// Use this for initialization
	public virtual void Start () {
		// Starts with the blockers active and the window, click prompt, text and every demo
		// invisible. Update's per-frame fade then brings in whichever demo is current.
		attackRangeArrow.SetActive(false);
			if (mainBlocker != null){
				mainBlocker.SetActive(true);
			}
			if (sideBlocker != null){
				sideBlocker.SetActive(true);
			}

			tools.SetAlpha(clickToContinue, 0f);
			window.color = new Color(1f, 1f, 1f, 0f);
			mainText.SetInstantText(string.Empty);
			for (int i=0; i<demos.Length; i++){
				tools.SetAlpha(demos[i], 0f);
			}

	}

	// Update is called once per frame
	public virtual void Update () {

		// The window catches clicks only while it is more than a quarter opaque, so a faded-out
		// window does not block input.
		window.GetComponent<Collider2D>().enabled = window.color.a > 0.25f;

		// During an fgm cutscene the UI is hidden by scaling it to zero rather than disabling it,
		// so its coroutines keep running.
		if (fgm.cutscene){
			transform.localScale = Vector3.zero;
		} else {
			transform.localScale = Vector3.one;
		}

		// On victory every running step is stopped and the global flags the steps may have left
		// set are cleared, so the game is not left locked after the object is destroyed.
		if (manager.HasWon()){
			StopAllCoroutines();
			manager.STAYONNOPHASE = false;
            player.noDrag = false;
			manager.cannotExecute = false;
			Destroy(gameObject);
		}

		// While text is still being read out, hovering highlights the window and a left click sets
		// instantFinish to skip to the end. wasReadingOut lets the sprite be reset to normal once,
		// when reading ends.
		if (window.enabled && window.color.a > 0f && !mainText.done){

			wasReadingOut = true;
			if(window.GetComponent<Collider2D>().OverlapPoint(uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition))){
				window.sprite = hlWindow;
				if (FInput.GetMouseButtonDown(0)){
					mainText.instantFinish = true;
				}
			} else {
				window.sprite = regWindow;
			}

		} else {
			if (wasReadingOut){
				wasReadingOut = false;
				window.sprite = regWindow;
			}
		}

		// b starts at 3, so the body runs once, on the third Update. After that b is negative and
		// no longer equals 0.
		b--;
		if (b == 0){
			transform.parent = uiCam.UICam().transform;
            // The length check guards index 12, which is the CAMERAZOOM demo. It is pinned at an
            // offset of (-67, -44) from the screen's top-right corner in UI-camera world space and
            // parented to that camera so it stays in place.
            if (demos.Length > 12){
                demos[12].transform.position = tools.RoundVector(uiCam.UICam().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)) + new Vector3(-67f, -44f, 0f), -25);
                demos[12].transform.parent = uiCam.UICam().transform;
            }
            StartCoroutine(Tutorial());
		}

		// At 4 alpha units per second a demo takes about 0.25 s to fade fully in or out. Null
		// slots are skipped.
		for (int i = 0; i < demos.Length; i++){
			if (demos[i] == null) continue;
			if (i != (int)currentDemo){
				tools.SetAlpha(demos[i], demos[i].color.a - 4f*Time.deltaTime);
			} else {
				tools.SetAlpha(demos[i], demos[i].color.a + 4f*Time.deltaTime);
			}
		}

	}

    /// <summary>
    /// t counts down from 0.1: below 0.05 the flash sprite shows, otherwise the normal one. Each
    /// time t drops below 0 it is reset and k goes down by one. With k starting at 3, the trace
    /// runs normal/flash three times, then exits on the next normal half once k is 0, for about 0.3
    /// s in total.
    /// </summary>
    public IEnumerator FlickerWindow(){
		float t = 0.1f;
		int k = 3;
		while (true){
			t -= Time.deltaTime;
			if (t < 0.05f){
				window.sprite = flashWindow;
			} else {
				window.sprite = regWindow;
				if (k == 0){
					break;
				}
			}
			if (t < 0){
				t = 0.1f;
				k--;
			}
			yield return true;
		}
    }

	/// <summary>
	/// Steps that then yield WaitForClick pass canClickOut as true. Steps that poll pass false and
	/// set the text again every frame.
	/// </summary>
	public void SetText(string title, string text, bool canClickOut = false){
		Tooltip.Set(title, text, canClickOut);
	}
	public void SetText(List<Tooltip.Tip> tips, bool canClickOut = false){
		Tooltip.Set(tips, canClickOut);
	}

    /// <summary>
    /// Finishes once Tooltip.Active() turns false, and at once if no tooltip is active.
    /// </summary>
    public IEnumerator WaitForClick(){
		while(Tooltip.Active()){
			yield return 1;
		}
    }

	/// <summary>
	/// Waits for the readout to finish, then pulses the click prompt until the player left-clicks
	/// the window. It then flickers the window, plays the success sound, and clears
	/// waitingForClick.
	/// </summary>
	public IEnumerator WaitForClickOLD(){
		waitingForClick = true;
		while (!mainText.done){
			yield return true;
			tools.SetAlpha(clickToContinue, 0f);
		}
		tools.SetAlpha(clickToContinue, 1f);

		while (true){
			// This starts a new FadeSprite coroutine on every frame of the loop.
			StartCoroutine(tools.FadeSprite(clickToContinue, true, 8f, 1f, 0f));
			yield return true;
			if(window.GetComponent<Collider2D>().OverlapPoint(uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition))){
				window.sprite = hlWindow;
				if (FInput.GetMouseButtonDown(0)){
					StartCoroutine(FlickerWindow());
                    NiceSound();
					break;
				}
			} else {
				window.sprite = regWindow;
			}
		}

		tools.SetAlpha(clickToContinue, 0f);
			window.sprite = regWindow;

		waitingForClick = false;
    }

	private bool wasReadingOut = false;
	private bool waitingForClick;

	/// <summary>
	/// Read by Update each frame to decide which demo sprite fades in.
	/// </summary>
	protected demoType currentDemo = demoType.NONE;

	private int b = 3;

	/// <summary>
	/// The flag is set on both sides of the yield, so it is true whenever the cutscene and loading
	/// check is made. The parts run strictly in order. The final enemies are made passive between
	/// Part 1 and the midterm so they do not act until Tutorial_Part2 releases them, and each
	/// Spawned() result is used without a null check.
	/// </summary>
	public virtual IEnumerator Tutorial(){
		uiTimeline.disableTimeline = true;
		yield return new WaitForSeconds(0.25f);
		while (fgm.cutscene || loadingScreen.isLoading || manager.cutscene){
			manager.cannotExecute = true;
			yield return true;
			manager.cannotExecute = true;
		}
		yield return StartCoroutine(tools.FadeSprite(this.window, true, 5f, 1f, 0f));
		yield return StartCoroutine(Tutorial_Part1());
        for (int i = 0; i < finalEnemies.Length; i++){
            finalEnemies[i].Spawned().GetComponent<baseAI>().passive = true;
        }
		yield return StartCoroutine(Tutorial_Midterm());
		yield return StartCoroutine(Tutorial_Part2());
	}

	/// <summary>
	/// Logan starts with both powers off and cannot be killed. Each later step turns on only the
	/// power it teaches. enemy1 must already exist on enemy1spawner.
	/// </summary>
	public IEnumerator Tutorial_Part1(){
		manager.cannotExecute = true;
		logan = GameObject.Find("LOGAN").GetComponent<unit>();
		this.enemy1 = enemy1spawner.spawned;

		logan.powers[0].enabled = false;
		logan.powers[1].enabled = false;
		logan.unkillable = true;
		yield return StartCoroutine(Tutorial_CamMove());
		yield return StartCoroutine(Tutorial_Move_Wrapper());
		yield return StartCoroutine(Tutorial_Charge());
		yield return StartCoroutine(Tutorial_Disarm());
		yield return StartCoroutine(Tutorial_FiringModes());
		yield return StartCoroutine(Tutorial_AutoMode());
	}

	/// <summary>
	/// Logan's health is recorded after healing so that damage taken during the fight can be
	/// detected. The spawned enemy is set to aggro only Logan.
	/// </summary>
	public IEnumerator Tutorial_Midterm(){
		logan.Heal(5);
		int initHealth = logan.health;
        StartCoroutine(tools.SmoothMainCamMove(camScript.inst.truePos, new Vector2(39f, -105f), 250f, 15f));
		yield return new WaitForSeconds(1f);
		manager.inst.currentState = 4;
		midtermSpawner.Spawn();
		midtermSpawner.LastSpawned().onlyAggro = logan;
		soundPlayer.PlaySound(19);
		yield return new WaitForSeconds(0.5f);
		SetText("Defense", "Now, use what you've learned to defeat this enemy.\nTry using DISARM to block their attack.", true);
		yield return StartCoroutine(WaitForClick());
		manager.inst.currentState = 3;

		logan.powers[1].enabled = true;
		manager.cannotExecute = false;
		manager.inst.PlanningPhase();
		bool usedDisarm = false;

		// Logan's DISARM cooldown being above 0 shows DISARM was used, and usedDisarm stays
		// latched once true. For example, if initHealth is 10, Logan ends at 8 and DISARM was
		// never used, the health-cost message is shown.
		while (midtermSpawner.LastSpawned().health > 0){
			yield return true;
			if (logan.cooldowns[1] > 0){
				SetText("Defense", "While DISARM is on cooldown, try attacking.", false);
				usedDisarm = true;
			} else {
				SetText("Defense", "While DISARM is available, use it to defend yourself.", false);
			}
		}
		if (logan.health < initHealth && !usedDisarm){
			SetText("Defense", "Good job.\n\nHowever, not using DISARM has cost Logan some health.", true);
		} else {
			SetText("Defense", "Excellent.", true);
		}
		yield return StartCoroutine(WaitForClick());
	}

	/// <summary>
	/// Opens the blocker to main2, then waits for the clearing to spawn Arberine. After that it
	/// waits out state 1, which the steps treat as the execution phase, and any cutscenes or menus
	/// before fading the window back in.
	/// </summary>
	public IEnumerator Tutorial_Part2(){
		StartCoroutine(MoveVisionCloud(mainBlocker, main2));
		currentDemo = demoType.NONE;
		logan.Heal(5);
		SetText("Next Phase", "Continue upward.\n\nPan the camera with SHIFT or MIDDLE MOUSE BUTTON", false);
		currentDemo = demoType.CAMERAPAN;

		manager.cannotExecute = false;

		enemy2 = enemy2spawner.spawned;
		enemy3 = enemy3spawner.spawned;
		while (clearing_arberine.spawnedArberine == null){
			yield return true;
		}
		Tooltip.Clear();
		StartCoroutine(tools.FadeSprite(window, false, 10f, 1f, 0f));
		arberine = clearing_arberine.spawnedArberine;
		arberine.unkillable = true;

		// The short waits between these loops let a cutscene or state change start before the next
		// condition is checked.
		while (manager.GetCurrentState() == 1){
			yield return 1;
		}

		yield return new WaitForSeconds(0.1f);
		while (fgm.cutscene || manager.GetCurrentState() == 1){
			yield return true;
		}
		yield return new WaitForSeconds(0.5f);
		while (manager.MenuOrCutscene() || fgm.cutscene || manager.GetCurrentState() == 1){
			yield return true;
		}
		yield return StartCoroutine(tools.FadeSprite(window, true, 5f, 1f, 0f));

		yield return StartCoroutine(Tutorial_Arberine());

		// After the Arberine step, powers, dragging and the final enemies are all released for
		// free play.
		logan.noDrag = false;

		logan.powers[0].enabled = true;
		logan.powers[1].enabled = true;

		for (int i = 0; i < finalEnemies.Length; i++){
			finalEnemies[i].Spawned().GetComponent<baseAI>().passive = false;
		}

		SetText("Onward", "Excellent.\n\nClear the rest of the enemies to achieve victory.", true);

		// The grid is rebuilt twice: once before the blockers start moving, and again four seconds
		// later while the MoveVisionCloud coroutines are still running. Each of those coroutines
		// also rebuilds the grid when it finishes.
		yield return new WaitForSeconds(2f);
		Gridmap.StaticCreateFromColliderTest();
		currentDemo = demoType.NONE;
		StartCoroutine(MoveVisionCloud(sideBlocker, 1050f));
		StartCoroutine(MoveVisionCloud(mainBlocker, 650f));
		yield return new WaitForSeconds(4f);
		Gridmap.StaticCreateFromColliderTest();
	}

	/// <summary>
	/// Gives the player 2 seconds to pan the camera more than 5 units. If they don't, the pan demo
	/// and reminder are shown every frame until they do.
	/// </summary>
	public IEnumerator PanReminder(){
		Vector2 camPos = camScript.inst.truePos;
		float t = 2f;
		while (t > 0){
			yield return true;
			t -= Time.deltaTime;
			if ((camScript.inst.truePos - camPos).magnitude > 5){
				yield break;
			}
		}
		while (true){
			yield return true;
			currentDemo = demoType.CAMERAPAN;
			SetText("Reminder", "You can pan the camera via SHIFT or MOUSE3", false);
			if ((camScript.inst.truePos - camPos).magnitude > 5){
				yield break;
			}
		}
	}

	/// <summary>
	/// Tutorial_Arberine waits out cutscenes and dialogue, explains ranged attacks, then waits
	/// until either archer loses health.
	/// </summary>
	public IEnumerator Tutorial_Arberine(){

		manager.cannotExecute = true;
		while (fgm.cutscene || dialogueScreen.doingCutscene || manager.MenuOrCutscene()){
			yield return true;
		}
		SetText("New Ally", "Arberine is an ARCHER. She can shoot over gaps like the one ahead.", true);
		Gridmap.StaticCreateFromColliderTest();
		manager.cannotExecute = true;
		yield return true; manager.cannotExecute = true;

		yield return StartCoroutine(WaitForClick());

		// dmg becomes the larger of the two health drops. For example, if enemy2 drops from 8 to 7
		// and enemy3 is untouched, dmg is 1. Because 1 is under 2, the MANUAL hint replaces the
		// "Excellent" text.
		int init1 = enemy2.health;
		int init2 = enemy3.health;
		int dmg = 0;

		manager.cannotExecute = false;
		while(true){
			yield return true;
			if (enemy2.health < init1 || enemy3.health < init2){
				dmg = init1 - enemy2.health;
				if (dmg < (init2 - enemy3.health)){
					dmg = init2 - enemy3.health;
				}
				break;
			} else {
				SetText("Ranged Attacks", "Use Arberine's attack ('SHOOT'), to hit enemies over the gap.", false);
				currentDemo = demoType.SHOOT;
			}
		}

		// Both archers now target Arberine, which gives her an attack to dodge. With SHOOT off and
		// dragging blocked, DODGE is the only thing she can queue.
		enemy2.aggroTarget = arberine;
		enemy3.aggroTarget = arberine;
		currentDemo = demoType.NONE;
		player.noDrag = true;
		arberine.powers[0].enabled = false;

		manager.cannotExecute = true;

		SetText("Ranged Attacks", "Excellent.\n\n", true);
		if (dmg < 2){
			SetText("Ranged Attacks", "Good.\nRemember that MANUAL deals more damage and is easy to use on stationary targets.", true);
		}

		yield return StartCoroutine(WaitForClick());

		bool skipp = false;
		player.inst.selected = arberine;
		manager.cannotExecute = true;

		// Clears any aim in progress. In the loop below, cannotExecute is forced true at the top
		// of every frame, so EXECUTE is allowed only on frames when her last queued point carries
		// a power.
		arberine.CancelAim();
		while(true){
			yield return true;
			manager.cannotExecute = true;
			if (manager.GetCurrentState() == 1){
				SetText("Defense", "Turn is executing...", false);
				currentDemo = demoType.NONE;
				break;
			}
			if (arberine.LastQueuePoint().power == null){
				if (arberine.aimingPower == null){
					SetText("Defense", "Avoid the enemy attack by using Arberine's second ability, DODGE.", false);
					currentDemo = demoType.DODGE;
				} else {
					SetText("Defense", "DODGE is successful regardless of direction. \nClick in any direction to set the move.", false);
					currentDemo = demoType.DODGE;
				}
			} else {
				SetText("Defense", "The turn is now set. \nExecute the turn.", false);
				currentDemo = demoType.EXEC;
				manager.cannotExecute = false;
			}
		}
		currentDemo = demoType.NONE;

		// During execution, moving more than 4 units from where she started counts as a successful
		// dodge and plays the sound. If execution ends first, the loop exits silently.
		Vector2 arbPos = arberine.truePos;
		while (manager.GetCurrentState() == 1){
			yield return true;
			if ((arberine.truePos - arbPos).magnitude > 4){
				NiceSound();
				break;
			}
		}

		player.noDrag = false;
		arberine.noDrag = false;
		arberine.powers[0].enabled = true;
		// Her SHOOT cooldown is cleared so she can attack right away.
		arberine.cooldowns[0] = 0;

		manager.cannotExecute = false;
		// The first loop runs while both archers are alive and uses plural text. The second runs
		// until both are dead and uses singular text.
		while (enemy2.health > 0 && enemy3.health > 0){
			SetText("Ranged Attacks", "Clear the remaining archers from across the gap.", false);
			yield return true;
		}
		while (enemy2.health > 0 || enemy3.health > 0){
			SetText("Ranged Attacks", "Clear the remaining archer from across the gap.", false);
			yield return true;
		}
	}

	public void NiceSound(){
		soundPlayer.PlayFromResources("sounds/tutSucceed", 1f, 1f);
	}

	/// <summary>
	/// The cloud's child colliders are turned off while it slides to y = toHere, keeping x and z.
	/// SmoothMove reports its current speed through spRet. Volume is speed/50 and rumble strength
	/// is speed*0.3/50, so a speed of 50 gives full volume and a rumble of 0.3.
	/// </summary>
	public IEnumerator MoveVisionCloud(GameObject cloud, float toHere){
		foreach (Collider2D q in cloud.GetComponentsInChildren<Collider2D>()){
			q.enabled = false;
		}
		tools.speedReturn spRet = new tools.speedReturn();
		Vector3 v = cloud.transform.position;
		StartCoroutine(tools.SmoothMove(cloud, cloud.transform.position, new Vector3(v.x, toHere, v.z), 150f, 10f, false, spRet));
		GetComponent<AudioSource>().volume = 0f;
		GetComponent<AudioSource>().Play();
		while (spRet.speed > 0){
			GetComponent<AudioSource>().volume = spRet.speed/50f;
			camScript.inst.StartRumble(spRet.speed*0.3f/50f, 0.5f, 30f);
			yield return true;
		}
		GetComponent<AudioSource>().volume = 0f;
		GetComponent<AudioSource>().Stop();
		// Once the cloud has stopped, its colliders come back and the Gridmap is rebuilt from
		// colliders so it matches the blocker's new place.
		foreach (Collider2D q in cloud.GetComponentsInChildren<Collider2D>()){
			q.enabled = true;
		}
		Gridmap.StaticCreateFromColliderTest();
	}

	/// <summary>
	/// Any change in the camera's position counts as panning, and any change in orthographicSize
	/// counts as zooming. logan.dragging is forced false every frame so the player can't drag him
	/// during this step.
	/// </summary>
	public IEnumerator Tutorial_CamMove(){
		manager.cannotExecute = true;
		logan.dragging = false;
		SetText("Camera", "Welcome to the FLAMBERGE tutorial.\n\nPan the camera around using\nSHIFT or MIDDLE MOUSE BUTTON", false);
		currentDemo = demoType.CAMERAPAN;
		Vector3 prevPos = camScript.inst.transform.position;
		while (camScript.inst.transform.position == prevPos){
			logan.dragging = false;
			yield return true;
		}
		NiceSound();

		SetText("Camera", "Excellent.\n\nNext, zoom the camera in and out using the top right buttons.", false);
		currentDemo = demoType.CAMERAZOOM;
		float prevZoom = Camera.main.orthographicSize;
		while (Camera.main.orthographicSize == prevZoom){
			logan.dragging = false;
			yield return true;
		}
		NiceSound();
		currentDemo = demoType.NONE;
		SetText("Camera", "Excellent. \n\nFeel free to set the zoom to your liking.", true);
		player.inst.selected = null;
		yield return StartCoroutine(WaitForClick());
	}

	/// <summary>
	/// Tutorial_Move_Wrapper shows two click-through tips, then lets the manager leave no-phase and
	/// starts planning.
	/// </summary>
	public IEnumerator Tutorial_Move_Wrapper(){
		SetText("Phases", "On to movement. \n\nFlamberge has two phases: a PLANNING phase, where you plan out your turn...", true);
		yield return StartCoroutine(WaitForClick());
		SetText("Phases", "...and an EXECUTION phase, where movement and combat take place.\n\nLet's start the PLANNING phase.", true);
		yield return StartCoroutine(WaitForClick());
		manager.STAYONNOPHASE = false;
		manager.inst.PlanningPhase();
		yield return new WaitForSeconds(1f);

		manager.cannotExecute = true;
		SetText("Planning", "Right now we are PLANNING a turn.\n\nClick and drag Logan to the circle.", false);
		moveCircle.SetActive(true);
		logan.ResetMoveSpeed();
		currentDemo = demoType.MOVE;
		bool makingSure = true;
		manager.cannotExecute = true;
		// The step repeats until Logan's actual position, after execution returns to state 0, is
		// inside the circle. A queued path that ends in the circle is not enough on its own.
		while (makingSure){
			yield return StartCoroutine(Tutorial_Move());
			SetText("Executing", "Turn is now executing...", false);
			while (manager.GetCurrentState() != 0){
				yield return true;
			}
			if (moveCircle.GetComponent<Collider2D>().OverlapPoint(logan.truePos)){
				NiceSound();
				makingSure = false;
				moveCircle.GetComponent<ParticleSystem>().Stop();
                StartCoroutine(tools.SmoothMainCamMove(camScript.inst.truePos, cam1pos, 250f, 15f));
			}
		}
		manager.cannotExecute = true;
		StartCoroutine(MoveVisionCloud(mainBlocker, main1));
		moveCircle.SetActive(false);
	}

	/// <summary>
	/// overlapping latches so the sound and text fire only on entering or leaving the circle. The
	/// out-of-stamina branch also sets it, so executing while out of stamina outside the circle
	/// ends this coroutine too. The wrapper's position check then fails and the move is tried
	/// again.
	/// </summary>
	public IEnumerator Tutorial_Move(){
		bool overlapping = false;
		manager.cannotExecute = true;
		while (true){
			if (moveCircle.GetComponent<Collider2D>().OverlapPoint(logan.LastQueuePoint().position)){
				if (!overlapping){
					overlapping = true;
					SetText("Executing", "Now, hit EXECUTE (or the space bar twice) to enter the EXECUTION phase.", false);
					currentDemo = demoType.EXEC;
					manager.cannotExecute = false;
					NiceSound();
				}
			} else if (logan.spendingLeft <= 0){
				currentDemo = demoType.RESET;
				SetText("Out of Stamina", "Logan cannot move any farther.\nRight-click him to start over.", false);
				overlapping = true;
			} else {
				if (overlapping){
					overlapping = false;
					manager.cannotExecute = true;
					currentDemo = demoType.MOVE;
					SetText("Planning", "Right now we are PLANNING a turn.\n\nClick and drag Logan to the circle.", false);
				}
			}
			if (overlapping && manager.GetCurrentState() == 1){
				currentDemo = demoType.NONE;
				break;
			}
			yield return true;
		}
	}

	/// <summary>
	/// The enemy's hitbox is enlarged by 20% and only MANUAL firing is allowed.
	/// </summary>
	public IEnumerator Tutorial_Charge(){
		BoxCollider2D hitbox = enemy1.FindHitbox();
		if (hitbox != null){
			Debug.Log("Increasing tutorial enemy hitbox size.");
			hitbox.size *= 1.2f;
		}
		logan.powers[0].enabled = true;
		logan.powers[0].Reset();
		logan.powers[0].canUseManual = true;
		logan.powers[0].canUseAdjusted = false;
		logan.powers[0].canUseAuto = false;
		manager.cannotExecute = false;
		while (true){
			yield return true;
			if (manager.GetCurrentState() == 0){
				enemy1.aggroTarget = null;
				bool nb = false;
				bool justSelected = false;
				if (logan.LastQueuePoint().power == null){
					// Logan counts as in range within range - 12. For example, with a range of 60
					// he must be within 48 units of the enemy. The enemy's aggro target is cleared
					// every planning frame.
					if ((logan.truePos - enemy1.truePos).magnitude > logan.powers[0].range - 12f){
						if (logan.spendingLeft <= 0){
							currentDemo = demoType.RESET;
							attackRangeArrow.SetActive(true);
							SetText("Out of Stamina", "Logan is not in combat range of the enemy. \n\nReset Logan by right-clicking him.", false);
						} else {
							currentDemo = demoType.MOVE;
							attackRangeArrow.SetActive(true);
							SetText("Combat Range", "Move Logan to the circle.", false);
						}
					} else {
						// The success sound plays on the frame Logan first comes into range while
						// the MOVE demo is still showing.
						if (currentDemo == demoType.MOVE){
							NiceSound();
						}
						if (logan.aimingPower == null){
							if (player.inst.selected == null){
								SetText("Attacking", "Let's attack.\nClick Logan to select him.", false);
								currentDemo = demoType.SELECTLOGAN;
							} else {
								SetText("Attacking", "Select CHARGE from Logan's character card, or press q", false);
								justSelected = true;
								currentDemo = demoType.CHARGE; // attack selected, hilight charge
							}
						} else {
							currentDemo = demoType.CHARGEAIM;
							SetText("Attacking", "Aim CHARGE at the enemy, then CLICK to confirm.", false);
						}
					}

				} else {
					SetText("Execute Attack", "The turn is now set.\nEXECUTE the turn.", false);
					currentDemo = demoType.EXEC; // turn is set
					nb = true;
				}
			} else {
				currentDemo = demoType.NONE; // executing

				// The step ends during execution once enemy1's health is below 3.
				if (enemy1.health < 3){
					SetText("Good Job", "Excellent.\n\nThis is how damage is dealt in FLAMBERGE.", true);
					currentDemo = demoType.NONE;
					NiceSound();
					attackRangeArrow.SetActive(false);
					break;
				} else {
					SetText("Executing Attack", "Turn is executing...", false);
					currentDemo = demoType.NONE;
				}
			}
		}
	}

	/// <summary>
	/// The first WaitForClick waits on the Charge step's closing tip.
	/// </summary>
	public IEnumerator Tutorial_Disarm(){
		manager.cannotExecute = true;
		player.noDrag = true;
		logan.powers[0].enabled = false;
		logan.cooldowns[0] = 0;
		yield return StartCoroutine(WaitForClick());
		logan.powers[1].enabled = true;
		List<Tooltip.Tip> noutips = new List<Tooltip.Tip>();
		noutips.Add(new Tooltip.Tip("Defense", "This enemy is now about to attack Logan."));
		noutips.Add(new Tooltip.Tip("Defense", "Logan can defend himself with his second ability. \n\nIt is called DISARM."));
		Tooltip.Set(noutips, true);
		currentDemo = demoType.DISARM;

		yield return StartCoroutine(WaitForClick());

		int h = logan.health;
		// Any health Logan loses is restored every frame, and DISARM's cooldown is cleared on each
		// planning frame, so the player can retry without penalty.
		while (true){
			yield return true;
			if (logan.health < h){
				logan.health = h;
			}
			if (manager.GetCurrentState() == 0){
				logan.cooldowns[1] = 0;
				if (logan.LastQueuePoint().power == null){
					if (logan.aimingPower == null){
						if (player.inst.selected == null){
							SetText("Select Your Unit", "Click Logan to select him.", false);
							currentDemo = demoType.SELECTLOGAN;
						} else {
							SetText("Defense", "The enemy is about to attack Logan. \n\nDefend by using DISARM.", false);
							currentDemo = demoType.DISARM;
						}
					} else {
						currentDemo = demoType.DISARMAIM;
					}
					manager.cannotExecute = true;
				} else {
					SetText("Execute", "The turn is now set.\nEXECUTE the turn.", false);
					manager.cannotExecute = false; currentDemo = demoType.EXEC;
				}
			} else {
				// During execution, an enemy attack cooldown above 1 is what marks the disarm as
				// landed.
				if (enemy1.cooldowns[0] > 1){
					NiceSound();
					SetText("Good Job", "Excellent. \n\nThe enemy is now unable to attack for a turn.", true);
					manager.cannotExecute = true;
					break;
				} else {
					SetText("Execute", "Turn is executing...", true);
					currentDemo = demoType.NONE;
				}
			}
		}

		yield return StartCoroutine(WaitForClick());

		SetText("Cooldowns", "Note that DISARM has a cooldown now. It cannot be used this turn.", true);
		player.inst.selected = logan;
		currentDemo = demoType.COOLDOWN;
		yield return StartCoroutine(WaitForClick());

		SetText("Attacking", "Because he cannot attack, the enemy will now try to evade you.\n\nThis makes them more difficult to hit.", true);
		currentDemo = demoType.NONE;
Debug.Log("A");
		yield return StartCoroutine(WaitForClick());


		player.noDrag = false;
	}

	/// <summary>
	/// All firing modes are unlocked and CHARGE starts in MANUAL. The enemy's attack is off. Only a
	/// queued ADJUSTED charge lets the turn execute, and any other queued mode asks for a reset.
	/// </summary>
	public IEnumerator Tutorial_FiringModes(){
		manager.cannotExecute = true;
		logan.powers[1].enabled = false;
		logan.cooldowns[1] = 0;
		logan.powers[0].enabled = true;
		logan.powers[0].canUseAdjusted = true;
		logan.powers[0].canUseAuto = true;
		enemy1.powers[0].enabled = false;
		logan.powers[0].fMode = ability.FiringMode.Manual;
		while (true){
			yield return true;
			unit.preventMouseClick = false;
			manager.cannotExecute = true;
			if (manager.GetCurrentState() == 0){
				if (logan.aimingPower == null){
					if (logan.LastQueuePoint().power != null){
						if (logan.LastQueuePoint().power.fMode == ability.FiringMode.Adjusted){
							SetText("Execute", "The turn is now set.\nEXECUTE the turn.", false);
							manager.cannotExecute = false;
							currentDemo = demoType.EXEC;
						} else {
							SetText("Wrong Move", "Right-click Logan to start over.", false);
							currentDemo = demoType.RESET;
						}
					} else if ((logan.truePos - enemy1.truePos).magnitude > logan.powers[0].range - 12f){
						if (logan.spendingLeft <= 0){
							currentDemo = demoType.RESET;
							SetText("Combat Range", "Logan is not in combat range of the enemy. \n\nYou can start over by right-clicking Logan.", false);
						} else {
							currentDemo = demoType.MOVE;
							SetText("Combat Range", "Move Logan into combat range of the enemy.", false);
						}
					} else {
						if (player.inst.selected == null){
							SetText("Select unit", "Click Logan to select him.", false);
							currentDemo = demoType.SELECTLOGAN;
						} else {
							SetText("Attacking", "Select CHARGE from Logan's character card, or press q", false);
							currentDemo = demoType.CHARGE;
						}
					}
				} else {
					// Mouse clicks are blocked only while Logan is aiming in the wrong mode. The
					// flag is cleared again at the top of each frame.
					if (logan.aimingPower.fMode != ability.FiringMode.Adjusted){
						SetText("Firing Mode", "Switch firing modes by pressing TAB or Q.\n\nUse the ADJUSTED firing mode.", false);
						currentDemo = demoType.FIRINGMODES;
						unit.preventMouseClick = true;
					} else {
						SetText("Aim...", "Click near the enemy to set the attack.", false);
						currentDemo = demoType.NONE;
					}
				}
			} else {
				// The step succeeds during execution once enemy1 is gone or dead.
				if (enemy1 != null && enemy1.gameObject != null && !enemy1.repMan.dead){
					currentDemo = demoType.NONE;
					SetText("Executing", "Turn is executing...", false);
				} else {
					NiceSound();
					SetText("Good Job", "Excellent. \n\nADJUSTED deals less damage, but allows Logan to lead his targets and hit them more accurately.", true);
					break;
				}
			}
		}
		unit.preventMouseClick = false;
		manager.cannotExecute = true;
		yield return StartCoroutine(WaitForClick());
	}

	/// <summary>
	/// Nothing is asked of the player if Logan's home is already inside circle2. Otherwise qb
	/// records that an execution phase happened, and Logan's position is checked only when planning
	/// resumes, so a move that ends outside the circle is retried.
	/// </summary>
	public IEnumerator GetLoganToCenter(){
		player.noDrag = false;
		circle2.SetActive(true);
		if (circle2.GetComponent<Collider2D>().OverlapPoint(logan.GetHome())){
			circle2.SetActive(false);
		} else {
			manager.cannotExecute = false;
			SetText("Move Logan", "Move Logan to the center of the clearing, then execute the turn.", false);
			bool qb = false;
			while (true){
				yield return true;
				if (manager.GetCurrentState() == 1) qb = true;
				else if (qb && manager.GetCurrentState() == 0){
					qb = false;
					if (circle2.GetComponent<Collider2D>().OverlapPoint(logan.truePos)){
						circle2.SetActive(false);
						NiceSound();
						break;
					}
				}
			}
		}
		player.noDrag = true;
	}

	/// <summary>
	/// t is a random delay of 1 to 3.5 seconds of unit time into execution before a soldier is
	/// spawned at v with velocity (56, -56). preventTurnEnd holds the turn open until t passes -2.
	/// For example, with t = 2 the soldier appears after 2 s, and the turn may end after about 4 s.
	/// </summary>
	public IEnumerator Tutorial_AutoMode(){
		yield return StartCoroutine(GetLoganToCenter());
		manager.cannotExecute = true;
		player.noDrag = true;

		Vector2 logSpot = new Vector2(-24, -78);
		float t = UnityEngine.Random.Range(1f, 3.5f);
		unit enemy2 = null;
		Vector2 v = new Vector3(-80, -75);
		bool tryAgain = false;

		SetText("'Auto' Firing Mode", "An enemy is about to attack from the trees.\nLet's have Logan prepare a counterattack.", true);
		yield return StartCoroutine(WaitForClick());

		while (true){
			logan.dragging = false;
			yield return true;
			unit.preventMouseClick = false;
			manager.cannotExecute = true;
			if (manager.GetCurrentState() == 0){
				// A soldier that is still there when planning resumes is killed. tryAgain then
				// sends Logan back to the centre and shows the retry text.
				if (enemy2 != null){
					enemy2.Die();
					enemy2 = null;
				}
				if (logan.aimingPower == null){
					if (logan.LastQueuePoint().power != null){
						if (logan.LastQueuePoint().power.fMode == ability.FiringMode.Auto){
							SetText("Execute", "Logan will now wait until there is a target to attack.\nEXECUTE the turn.", false);
							manager.cannotExecute = false;
							currentDemo = demoType.EXEC;
						} else {
							SetText("Wrong Move", "Start over by right-clicking Logan.", false);
							currentDemo = demoType.RESET;
						}
					} else {
						if (tryAgain){
							if (player.inst.selected == null){
								SetText("Select Unit", "Click Logan to select him.", false);
								currentDemo = demoType.SELECTLOGAN;
							} else {
								yield return StartCoroutine(GetLoganToCenter());
								SetText("'Auto' Firing Mode", "Let's try that again. An enemy will appear near Logan next turn.\n\nSelect CHARGE from Logan's character card, or press q", false);
								currentDemo = demoType.CHARGE;
							}
						} else {
							if (player.inst.selected == null){
								SetText("Select Unit", "Click Logan to select him.", false);
								currentDemo = demoType.SELECTLOGAN;
							} else {
								SetText("'Auto' Firing Mode", "Select CHARGE from Logan's character card, or press q", false);
								currentDemo = demoType.CHARGE;
							}
						}
					}
				} else {
					if (logan.aimingPower.fMode != ability.FiringMode.Auto){
						SetText("'Auto' Firing Mode", "Switch CHARGE'S firing mode by pressing the CHARGE button or pressing q again.\n\nUse the AUTO firing mode.", false);
						unit.preventMouseClick = true;
						currentDemo = demoType.FIRINGMODES;
					} else {
						SetText("'Auto' Firing Mode", "Click anywhere to set the attack.", false);
						currentDemo = demoType.NONE;
					}
				}
			} else {
				if (t < -2f){
					manager.preventTurnEnd = false;
				} else {
					manager.preventTurnEnd = true;
				}
				if (enemy2 == null || !enemy2.repMan.dead){
					currentDemo = demoType.NONE;
					SetText("Executing Move", "Turn is executing...", false);
					t -= unit.dt();
					if (enemy2 == null && t <= 0){
						enemy2 = spawnTool.SpawnUnit(v, fjob.Soldier, 1, 1, 1, 24f, 60f);
						soundPlayer.PlaySound(19);
						enemy2.facingUp = false;
						enemy2.initialStatusVelocity = new Vector3(56f, -56f);
						tryAgain = true;
					}
				} else {
					// Killing the spawned soldier during execution ends the step. The turn lock is
					// released and currentState is set to 4.
					if (enemy2 != null && enemy2.repMan.dead){
						NiceSound();
						SetText("Good Job", "Perfect. \n\nAUTO deals less damage, but allows Logan to wait for targets and hit them accurately.", true);
						manager.preventTurnEnd = false;
						manager.inst.currentState = 4;
						break;
					}
				}
			}
		}
		yield return StartCoroutine(WaitForClick());
		unit.preventMouseClick = false;
		player.noDrag = false;
	}
}
