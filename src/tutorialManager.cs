/*
 * Runs a scripted tutorial as one coroutine that steps through prompts. Each step waits either for
 * the text box to finish and a key press, or for a gameplay condition such as the camera moving,
 * the unit reaching a circle, or the enemy losing health. Between steps it sets the global manager
 * flags cutscene, menu and cannotExecute to lock or release input and execution. It also swaps the
 * abilities on the spawned units and toggles the confirm icon to show when a key press will
 * advance. When every step is done it calls winner.Win and then loads the title level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class tutorialManager : MonoBehaviour {
	public musicPlayer music;
	public SpriteRenderer textBox;
	public readOut text;
	public Transform tutBoxAnchor;

	public AudioClip succeed;
	public AudioClip prompt;

	public unit logan;
	public enemySpawner loganSpawner;
	public enemySpawner enemySpawner;
	public unit enemy;
	public teamAI enemyAI;

	public GameObject confirmIcon;

	/// <summary>
	/// Frame countdown for Update: starting at 2, it reaches 0 on the second Update, so the anchor
	/// is placed exactly once and i then keeps going negative.
	/// </summary>
	int i = 2;

	public Collider2D moveCircle;

	/// <summary>
	/// Locks the game into cutscene and menu mode with execution disabled and hides the zoom and
	/// ability buttons; TutorialBeginning later releases these flags step by step.
	/// </summary>
	private void Start() {
		manager.cutscene = true;
		manager.menu = true;
		manager.cannotExecute = true;
		StartCoroutine(TutorialBeginning());
		Debug.Log("THIS");
		zoomButton.inst.gameObject.SetActive(false);
		abilityButton.SetButtonsActive(false);
	}

	private void Update () {
		i--;
		if (i == 0) {
			// Moves the text box anchor to the world point of the top-right screen corner, using
			// the Camera on this same object, so that component must be present here.
			tutBoxAnchor.transform.position = tools.RoundVector((Vector2)GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)), 0);
		}
	}

	/// <summary>
	/// Returns true only on a frame where a key goes down while the system menu is closed and the
	/// Menu button is not pressed, so opening the menu does not also advance the tutorial.
	/// </summary>
	bool AnyKey() {
		if (systemMenu.active || Input.GetButtonDown("Menu")) {
			return false;
		}
		return Input.anyKeyDown;
	
	}
	public IEnumerator TutorialBeginning () {
		// Waits two frames before reading the spawners' spawned units; logan and enemy are taken
		// from them here, replacing any values set on the fields.
		yield return true;
		yield return true;
		logan = loganSpawner.spawned;
		enemy = this.enemySpawner.spawned;
		text.SetText("Welcome to the tutorial.", 1);
		// Gate used throughout: loops until the text has finished revealing and a key is pressed
		// on the same frame.
		while (!text.done || !AnyKey()) {
			yield return true;
		}
		text.SetText("This tutorial will take about 2 minutes.", 1);
		while (!text.done || !AnyKey()) {
			yield return true;
		}
		manager.cutscene = false;
		text.SetText("Hold [SHIFT] or [Middle Mouse Button] and pan the camera with the mouse.", 1);
		confirmIcon.SetActive(false);

		// The pan step completes as soon as the main camera's position differs from the one
		// recorded here, then waits a further half second before confirming.
		Vector3 v = camScript.inst.transform.position;
		bool panned = false;
		while (!panned) {
			panned = v != camScript.inst.transform.position;
			yield return true;
		}

		float timer = 0.5f;
		while (timer > 0) {
			timer -= Time.deltaTime;
			yield return true;
		}

		soundPlayer.PlayClip(succeed);
		confirmIcon.SetActive(true);
		text.SetText("Good. Now on to movement.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}

		manager.menu = false;
		logan.gameObject.SetActive(true);
		moveCircle.gameObject.SetActive(true);
		confirmIcon.SetActive(false);
		// m ends the movement step; d records that the drag prompt was shown, so the success sound
		// plays once when Logan first stands inside the circle after it.
		bool m = false;
		bool d = false;
		while (!m) {
			// In state 0, while Logan is outside the circle execution stays blocked, and the
			// prompt depends on whether spendingLeft exceeds the distance to the circle less 17.
			// For example, a circle 100 units away needs spendingLeft above 83; otherwise the
			// player is told to reset.
			if (manager.GetCurrentState() == 0) {
				if (!moveCircle.GetComponent<Collider2D>().OverlapPoint(logan.truePos)) {
					manager.cannotExecute = true;
					if (logan.spendingLeft > ((Vector2)moveCircle.transform.position - logan.truePos).magnitude - 17) {
						text.SetText("Click and drag Logan to the circle.", 3);
						d = true;
					} else {
						text.SetText("Right-click or double-click Logan to reset him and try again.", 3);
					}
				} else {
					if (d) {
						d = false;
						soundPlayer.PlayClip(succeed);
					}
					manager.cannotExecute = false;
					text.SetText("Great. Press [SPACE] twice or click the EXECUTE button in the bottom right corner.", 3);
				}
			} else {
				// In any other state the step finishes once Logan's position lies inside the
				// circle.
				text.SetText("...", 3);
				if (moveCircle.GetComponent<Collider2D>().OverlapPoint(logan.truePos)) {
					m = true;
				}
			}

			yield return true;
		}
		manager.cannotExecute = true;
		soundPlayer.PlayClip(succeed);
		moveCircle.GetComponent<ParticleSystem>().Clear();
		moveCircle.gameObject.SetActive(false);
		text.SetText("Very good. Now, let's discuss combat. Make sure Logan is selected.", 1);
		confirmIcon.SetActive(true);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}

		// Combat setup: only power 0 remains, its auto and adjusted modes are disabled before
		// SwitchFiringMode is called, and SetInvincible, SetIncremental and SetImmortal are
		// switched on so the attack can be retried.
		enemy.gameObject.SetActive(true);
		abilityButton.SetButtonsActive(true);
		logan.powers[1] = null;
		logan.powers[0].canUseAuto = false;
		logan.powers[0].canUseAdjusted = false;
		logan.powers[0].SwitchFiringMode();

		logan.SetInvincible(true);
		enemy.SetIncremental(true);
		enemy.SetImmortal(true);
		text.SetText("Logan has an attack called 'CHARGE'. It is signified by an orange button on his card.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}

		yield return true;

		manager.cannotExecute = false;
		// The attack step ends on the first frame the enemy's health differs from this value.
		int prevHealth = enemy.health;
		confirmIcon.SetActive(false);
		while (enemy.health == prevHealth) {
			if (manager.GetCurrentState() == 0) {
				// Prompts are checked in priority order: an already planned ability, then aiming
				// in progress, then a selected unit with a range check against power 0, then
				// nothing selected.
				if (logan.usedAbility) {
					text.SetText("Press [SPACEx2]/EXECUTE to commence. OR right-click Logan to reset.", 3);
				} else if (logan.aimingPower != null) {
					text.SetText("Click to finish aiming, or right-Click to cancel aiming.", 3);
				} else if (player.inst.selected != null) {
					if ((enemy.truePos - logan.truePos).magnitude > logan.powers[0].range) {
						text.SetText("Move Logan closer to the enemy.", 3);
					} else {
						text.SetText("Press [Q] or the orange button on Logan's card to begin aiming 'CHARGE'.", 3);
					}
				} else {
					text.SetText("Click Logan to select him.", 1);
				}
			} else {
				text.SetText("...", 3);
			}
			yield return true;
		}

		// Activates the enemy AI object before the guard step; Logan's power 0 is then removed and
		// DISARM is created in slot 1 with StartUp followed by DoReset.
		enemyAI.gameObject.SetActive(true);

		manager.cannotExecute = true;
		soundPlayer.PlayClip(succeed);
		text.SetText("Fantastic. This is the primary way to defeat enemies in FLAMBERGE.", 1);
		confirmIcon.SetActive(true);
		logan.powers[0] = null;
		logan.powers[1] = new disarm();
		logan.powers[1].StartUp(logan);
		logan.powers[1].DoReset();
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}

		text.SetText("You may notice the red dots at the enemy's feet.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		text.SetText("The red dots are the enemy's aggression, or \"aggro\" indicator.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		text.SetText("Currently, it's telling us that the enemy will attack Logan next turn.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		
		text.SetText("This is where defensive abilities come into play.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		
		text.SetText("Defense abilities are called 'GUARDS'. Logan has a guard called 'DISARM'.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		
		manager.cannotExecute = false;
		text.SetText("Logan can use 'DISARM' to repel enemy attacks.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		
		confirmIcon.SetActive(false);
		// The guard step ends when the enemy's slot 1 cooldown becomes non-zero; until then each
		// state-0 frame clears Logan's slot 1 cooldown and restores his health to repMan.vitality,
		// so failed attempts can be repeated at once.
		while (enemy.cooldowns[1] == 0) {
			if (manager.GetCurrentState() == 0) {
				logan.cooldowns[1] = 0;
				logan.health = logan.repMan.vitality;
				if (logan.usedAbility) {
					text.SetText("Press [SPACEx2]/EXECUTE to commence. OR right-click Logan to reset.", 3);
				} else if (logan.aimingPower != null) {
					text.SetText("Disarm has no direction. Click to finish aiming, or right-click to cancel aiming.", 3);
				} else if (player.inst.selected != null) {
					text.SetText("Press [W] or the orange button on Logan's card to begin aiming 'DISARM'.", 3);
				} else {
					text.SetText("Click Logan to select him.", 1);
				}
			} else {
				text.SetText("...", 3);
			}
			yield return true;
		}
		
		manager.cannotExecute = true;
		soundPlayer.PlayClip(succeed);
		text.SetText("Beautiful. While disarmed, enemies can be attacked without consequence.", 1);
		confirmIcon.SetActive(true);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		
		text.SetText("Last technique. Firing modes.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		
		text.SetText("'CHARGE' has 3 firing modes. 'Manual', 'Adjusted', and 'Auto'", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		
		text.SetText("'Manual' is what you used earlier. Logan charges directly to your cursor.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		
		text.SetText("'Adjusted' and 'Auto', however, let Logan adjust his attack to increase the chance of a hit.", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}
		
		text.SetText("Use 'Adjusted' and 'Auto' to see their affects. Cycle firing modes with [Q].", 1);
		timer = 15;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}

		confirmIcon.SetActive(false);

		// Firing-mode setup: the enemy loses power 0, and Logan gets a fresh CHARGE with manual
		// mode disallowed and adjusted and auto allowed. The enemy's attack radius is set to 0,
		// and it is reset and sent along a path to a random point 32 units away.
		enemy.powers[0] = null;
		logan.powers[0] = new charge();
		logan.powers[0].StartUp(logan);
		logan.powers[0].DoReset();
		logan.cooldowns[0] = 0;
		logan.powers[1] = null;

		logan.powers[0].canUseManual = false;
		logan.powers[0].canUseAdjusted = true;
		logan.powers[0].canUseAuto = true;
		logan.powers[0].CheckFiringMode();

		enemyAI.radiusForAttack = 0f;
		enemy.Reset();
		enemy.PathfindBlipsAllAtOnce(enemy.truePos + Random.insideUnitCircle.normalized * 32, true, true, null);
		bool hitWithAdjusted = false;
		bool hitWithAuto = false;
		manager.cannotExecute = false;
		enemy.health = enemy.repMan.vitality;
		int prevPoint = manager.GetCurrentState();
		prevHealth = enemy.health;
		confirmIcon.SetActive(false);
		ability a = logan.powers[0];
		ability.FiringMode fm = logan.powers[0].fMode;
		// Repeats until both flags are set; each pass waits for one hit, then reads fm, the firing
		// mode last seen on a state-0 frame, to choose the flag and the follow-up message.
		while (!hitWithAuto || !hitWithAdjusted) {
			while (enemy.health == prevHealth) {
				if (manager.GetCurrentState() == 0) {
					fm = logan.powers[0].fMode;
					if (logan.usedAbility) {
						text.SetText("Press [SPACEx2]/EXECUTE to commence. OR right-click Logan to reset.", 3);
					} else if (logan.aimingPower != null) {
						if (hitWithAuto && logan.aimingPower.fMode == ability.FiringMode.Auto) {
							text.SetText("Press [Q] again to switch firing modes to 'ADJUSTED'", 3);
						} else if (hitWithAdjusted && logan.aimingPower.fMode == ability.FiringMode.Manual) {
							text.SetText("Press [Q] again to switch firing modes to 'AUTO'", 3);
						} else {
							text.SetText("Click to finish aiming, or right-click to cancel aiming.", 3);
						}
					} else if (player.inst.selected != null) {
						text.SetText("Press [Q] or the orange button on Logan's card to begin aiming 'CHARGE'.", 3);
					} else {
						text.SetText("Click Logan to select him.", 1);
					}
				} else {
					text.SetText("...", 3);
				}
				yield return true;
			}
			prevHealth = enemy.health;
			if (fm == ability.FiringMode.Manual) {
				if (hitWithAuto) {
					text.SetText("Smashing! All the basics have been covered.", 1);
				} else {
					text.SetText("Great job. Now hit the enemy using 'Auto'.", 1);
				}
				hitWithAdjusted = true;
				confirmIcon.SetActive(true);
				while (!text.done || !AnyKey()) {
					timer -= Time.deltaTime;
					yield return true;
				}
				confirmIcon.SetActive(false);
			} else if (fm == ability.FiringMode.Auto) {
				hitWithAuto = true;
				if (hitWithAdjusted) {
					text.SetText("Smashing! All the basics have been covered.", 1);
				} else {
					text.SetText("Great job. Now hit the enemy using 'Adjusted'.", 1);
				}
				confirmIcon.SetActive(true);
				while (!text.done || !AnyKey()) {
					timer -= Time.deltaTime;
					yield return true;
				}
				confirmIcon.SetActive(false);
			}

			// Health is put back after each hit so the inner loop's comparison with prevHealth can
			// detect the next one.
			enemy.health = prevHealth;
		}

		confirmIcon.SetActive(true);
		timer = 8;
		manager.cannotExecute = true;
		while (!text.done || !AnyKey()) {
			timer -= Time.deltaTime;
			yield return true;
		}

		// After the final key press the level is won, then the title level loads once at least 3
		// seconds have passed and a key has been pressed.
		winner.Win();
		timer = 3;

		bool b = false;
		while (!b || timer > 0) {
			if (AnyKey()) {
				b = true;
			}
			timer -= Time.deltaTime;			
			yield return true;
		}
		loadingScreen.LoadLevel(-1, "newTitle");
		this.gameObject.SetActive(false);
	}

}
