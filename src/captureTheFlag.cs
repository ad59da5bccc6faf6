/*
 * Runs a two-team capture-the-flag mode in which each team has a sword. An enemy unit picks up a
 * sword by touching it, and that team scores by carrying it into its own capture zone. While the
 * manager's state is 1, DoUpdate tests every active unit against the hitbox of each sword on the
 * field and calls PickUp. PickUp either returns an own-team sword or hands the sword to an enemy
 * carrier. currentBlue/currentRed hold the sword object on the field: the original, the dropped
 * copy, or null while carried. currentBlueOwner/currentRedOwner hold the carrier, and each pair
 * must be changed together. ReportDead drops a carried sword, and PlanningPhase revives units and
 * clears the just-dropped guards. Team 0 is blue and team 1 is red throughout.
 */
using UnityEngine;

public class captureTheFlag : notifyMe{

	public TextMesh status;
	public TextMesh score;
	public holySwordObject blueOrig;
	public holySwordObject blueDrop;
	public holySwordObject redOrig;
	public holySwordObject redDrop;
	public Collider2D blueCapZone;
	public Collider2D redCapZone;
	public int teamOneScore;
	public int teamTwoScore;

	public holySwordObject currentBlue;
	public holySwordObject currentRed;

	public unit currentBlueOwner;
	public unit currentRedOwner;

	public GameObject blueAura;
	public GameObject redAura;

	/// <summary>
	/// Home positions of the two original swords, read from the scene in OnEnable and used whenever
	/// a sword is sent back.
	/// </summary>
	Vector2 blueReturn;
	Vector2 redReturn;

	/// <summary>
	/// Set when a carrier dies and cleared in PlanningPhase, so no enemy can re-take a dropped
	/// sword before the next planning phase; the owning team can still return it.
	/// </summary>
	bool blueJustDropped;
	bool redJustDropped;

	int playTo = 3;
	int turnsToRespawn = 3;

	float speedDebuff = 22;

	/// <summary>
	/// Guard so the objective text is shown only on the first Update after the script loads.
	/// </summary>
	bool b = true;

	void OnEnable(){
		blueReturn = blueOrig.transform.position;
		redReturn = redOrig.transform.position;
		currentBlueOwner = null;
		currentRedOwner = null;
		currentBlue = blueOrig;
		currentRed = redOrig;
		currentBlue.gameObject.SetActive (true);
		currentRed.gameObject.SetActive (true);
		SetScore ();

	}
	/// <summary>
	/// Speeds are restored before the owners are cleared and the auras are moved back under this
	/// object, so no unit keeps the slow or the attached aura. ReturnFlag is a no-op here because
	/// both current swords were just set to the originals.
	/// </summary>
	public override void Reset(){
		if (currentBlueOwner != null) {
			currentBlueOwner.ResetMoveSpeed ();
		}
		if (currentRedOwner != null) {
			currentRedOwner.ResetMoveSpeed ();
		}
		blueAura.transform.parent = this.transform;
		blueAura.SetActive (false);
		redAura.transform.parent = this.transform;
		redAura.SetActive (false);
		currentBlueOwner = null;
		currentRedOwner = null;
		currentBlue = blueOrig;
		currentRed = redOrig;
		currentBlue.gameObject.SetActive (true);
		currentRed.gameObject.SetActive (true);
		blueDrop.gameObject.SetActive (false);
		redDrop.gameObject.SetActive (false);
		ReturnFlag (0);
		ReturnFlag (1);
		teamOneScore = 0;
		teamTwoScore = 0;
		SetScore ();
	}

	void Update(){
		if (b) {
			// Each team is told to get the other team's sword: team 0 (blue) gets red, and team 1
			// gets blue.
			if (player.inst.team == 0) {
				SetFlashingText ("GET RED SWORD");
			} else {
				SetFlashingText ("GET BLUE SWORD");
			}
			b = false;
		}
		if (manager.GetCurrentState () == 1) {
			DoUpdate ();
		}
	}
	public override void PlanningPhase(){
		blueJustDropped = false;
		redJustDropped = false;
		// A unit is revived once it has been inactive for turnsToRespawn (3) or more turns. It
		// returns to its initial spawn point with health set to repMan.vitality, and a levelUp
		// effect is placed 14 units above it.
		for (int j = 0; j < manager.numUnits; j++) {
			if (manager.allUnits [j].gameObject.activeSelf == false) {
				if (manager.allUnits [j].turnsDead >= turnsToRespawn) {
					print ("reviving");
					manager.allUnits [j].gameObject.SetActive (true);
					manager.allUnits [j].truePos = manager.allUnits [j].initialSpawnPosition;
					manager.allUnits [j].SetHome (manager.allUnits [j].initialSpawnPosition, manager.allUnits [j].initialSpawnElevation);
					manager.allUnits [j].turnsDead = 0;
					manager.ReportRevived (j, manager.allUnits [j]);
					manager.allUnits [j].health = manager.allUnits [j].repMan.vitality;
					manager.allUnits [j].Revive ();
					GameObject r = Instantiate (abilityPrefabs.inst.levelUp);
					r.transform.position = manager.allUnits [j].transform.position + new Vector3 (1, 14, 0);
					r.gameObject.layer = 0;
					// Only revivals on the local player's team show the notice and move the camera
					// to the unit.
					if (player.inst.team == manager.allUnits [j].team) {
						RespawnNotify (manager.allUnits [j].team);
						camScript.inst.truePos = manager.allUnits [j].truePos;
					}
				}
			}
		}
		// The carry slow is reapplied every planning phase, so carriers stay at speedDebuff until
		// a drop or a score calls ResetMoveSpeed.
		if (currentBlueOwner != null) {
			currentBlueOwner.moveSpeed = speedDebuff;
		}
		if (currentRedOwner != null) {
			currentRedOwner.moveSpeed = speedDebuff;
		}
	}

	void DoUpdate(){
		if (currentBlue != null) {
			for (int i = 0; i < manager.numUnits; i++) {
				// PickUp nulls currentBlue when an enemy takes the sword, so the loop stops and no
				// later unit can touch a sword that is already carried.
				if (currentBlue == null) {
					break;
				}
				unit u = manager.allUnits [i];
				if (u.gameObject.activeSelf && currentBlue.hitbox.OverlapPoint (u.truePos)) {
					PickUp (u, 0);
				}
			}
		}
		if (currentRed != null) {
			for (int i = 0; i < manager.numUnits; i++) {
				if (currentRed == null) {
					break;
				}
				unit u = manager.allUnits [i];
				if (u.gameObject.activeSelf && currentRed.hitbox.OverlapPoint (u.truePos)) {
					PickUp (u, 1);
				}
			}
		}

		// A blue sword carried into the red zone scores for team 1, and a red sword carried into
		// the blue zone scores for team 0.
		if (currentBlueOwner != null && redCapZone.OverlapPoint (currentBlueOwner.truePos)) {
			Score (1);
		}
		if (currentRedOwner != null && blueCapZone.OverlapPoint (currentRedOwner.truePos)) {
			Score (0);
		}
	}
	/// <summary>
	/// Scoring sends the captured sword to its home point, removes the carrier's aura and slow, and
	/// clears the carrier. The scoring team's own sword is not touched. The game pauses when a
	/// score reaches playTo. For example, a third score takes teamOneScore from 2 to 3 and triggers
	/// the blue win.
	/// </summary>
	void Score(int team){
		if (team == 0) {
			teamOneScore += 1;
			SetFlashingText ("BLUE TEAM SCORES");
			currentRed = redOrig;
			currentRed.transform.position = redReturn;
			currentRed.gameObject.SetActive (true);

			blueAura.transform.parent = this.transform;
			blueAura.gameObject.SetActive (false);
			currentRedOwner.ResetMoveSpeed ();
			currentRedOwner = null;
		}
		if (team == 1) {
			teamTwoScore += 1;
			SetFlashingText ("RED TEAM SCORES");
			currentBlue = blueOrig;
			currentBlue.transform.position = blueReturn;
			currentBlue.gameObject.SetActive (true);

			redAura.transform.parent = this.transform;
			redAura.gameObject.SetActive (false);
			currentBlueOwner.ResetMoveSpeed ();
			currentBlueOwner = null;
		}

		SetScore ();
		if (teamOneScore >= playTo) {
			SetFlashingText ("BLUE TEAM WINS");
			manager.Pause (5);
		}
		if (teamTwoScore >= playTo) {
			SetFlashingText ("RED TEAM WINS");
			manager.Pause (5);
		}
	}
	/// <summary>
	/// Swaps a dropped copy back for the original at its home point and does nothing if the
	/// original is already on the field.
	/// </summary>
	void ReturnFlag(int team){
		if (team == 0) {
			if (currentBlue == blueOrig) {
				return;
			}
			currentBlue.gameObject.SetActive (false);
			currentBlue = blueOrig;
			currentBlue.gameObject.SetActive (true);
			currentBlue.transform.position = blueReturn;
			SetFlashingText ("BLUE FLAG WAS RETURNED");
		}
		if (team == 1) {
			if (currentRed == redOrig) {
				return;
			}
			currentRed.gameObject.SetActive (false);
			currentRed = redOrig;
			currentRed.gameObject.SetActive (true);
			currentRed.transform.position = redReturn;
			SetFlashingText ("RED FLAG WAS RETURNED");
		}
	}
	void PickUp(unit u, int flagTeam){
		// A unit touching its own team's sword sends it home instead of carrying it.
		if (u.team == flagTeam) {
			ReturnFlag (u.team);
			return;
		}

		if (flagTeam == 0 && blueJustDropped == true) {
			return;
		}
		if (flagTeam == 1 && redJustDropped == true) {
			return;
		}

		if (flagTeam == 0) {
			currentBlue.gameObject.SetActive (false);
			currentBlue = null;
			currentBlueOwner = u;
			// Carrying a sword slows the unit. ResetMoveSpeed undoes this on drop and after a
			// score.
			u.moveSpeed = speedDebuff;

			// The aura shown belongs to the carrier's team and is parented to the unit's draw
			// body, so it follows the unit until it is reparented back to this object.
			redAura.SetActive (true);
			redAura.transform.parent = u.drawer.drawBody;
			redAura.transform.localPosition = new Vector3(0, -6, 0);

			GameObject b = Instantiate (abilityPrefabs.inst.midBurst);
			b.transform.position = tools.RoundVector(currentBlueOwner.transform.position + new Vector3 (0, 6), -50f);

		
			SetFlashingText ("PLAYER " + u.team.ToString () + " OBTAINED BLUE FLAG");
		}
		if (flagTeam == 1) {
			currentRed.gameObject.SetActive (false);
			currentRed = null;
			currentRedOwner = u;
			u.moveSpeed = speedDebuff;

			blueAura.SetActive (true);
			blueAura.transform.parent = u.drawer.drawBody;
			blueAura.transform.localPosition = new Vector3(0, -6, 0);

			GameObject b = Instantiate (abilityPrefabs.inst.midBurst);
			b.transform.position = tools.RoundVector(currentRedOwner.transform.position + new Vector3 (0, 6), -50f);

			SetFlashingText ("PLAYER " + u.team.ToString () + " OBTAINED RED FLAG");
		}
	}
	/// <summary>
	/// Places the drop copy of the sword where the carrier stands (through tools.RoundVector, with
	/// a second argument scaled from the carrier's y), restores the carrier's speed, detaches the
	/// aura and sets the just-dropped guard.
	/// </summary>
	void Drop(int flagTeam){
		if (flagTeam == 0) {
			SetFlashingText ("PLAYER " + currentBlueOwner.team.ToString () + " DROPPED BLUE FLAG");

			currentBlue = blueDrop;
			currentBlue.gameObject.SetActive (true);
			currentBlue.transform.position = tools.RoundVector (currentBlueOwner.truePos, 0.01f * currentBlueOwner.truePos.y);

			currentBlueOwner.ResetMoveSpeed ();
			currentBlueOwner = null;
			redAura.transform.parent = this.transform;
			redAura.SetActive (false);
			blueJustDropped = true;
		}
		if (flagTeam == 1) {
			SetFlashingText ("PLAYER " + currentRedOwner.team.ToString () + " DROPPED RED FLAG");

			currentRed = redDrop;
			currentRed.gameObject.SetActive (true);
			currentRed.transform.position = tools.RoundVector(currentRedOwner.truePos, 0.01f * currentRedOwner.truePos.y);

			currentRedOwner.ResetMoveSpeed ();
			currentRedOwner = null;
			blueAura.transform.parent = this.transform;
			blueAura.SetActive (false);
			redJustDropped = true;
		}
	}
	public override void ReportDead(unit victim, unit killer){
		if (victim == currentBlueOwner) {
			Drop (0);
		}
		if (victim == currentRedOwner) {
			Drop (1);
		}
	}
	void SetScore(){
		score.text = teamOneScore.ToString () + " - " + teamTwoScore.ToString ();
	}
	void RespawnNotify(int team){
		SetFlashingText ("A UNIT HAS RESPAWNED");
	}
	/// <summary>
	/// Fills the textAnim frames so that even-indexed frames show the message and odd-indexed
	/// frames are blank, which makes it blink. With 5 frames the sequence is s, "", s, "", s.
	/// PlayOver then starts the animation.
	/// </summary>
	void SetFlashingText(string s){
		textAnim ui = status.GetComponent<textAnim> ();
		for (int i = 0; i < ui.frames.Length; i++) {
			if (i == 0) {
				ui.frames [i] = s;
			} else if (i % 2 == 0) {
				ui.frames [i] = s;
			} else {
				ui.frames [i] = string.Empty;
			}
		}
		ui.PlayOver ();
	}
}
