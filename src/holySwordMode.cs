/*
 * Runs a capture-the-sword mode in which one sword pickup exists at a time. While the manager's
 * state is 1, Update polls for any active unit standing on the sword's hitbox. That unit becomes
 * the holder: its strength is raised to 500 and it gets an aura. Killing the holder drops the
 * sword at its position and scores for the killer's team, and each kill the holder makes scores
 * for the holder's team. PlanningPhase revives units that have been dead long enough and heals the
 * holder to full.
 */
using UnityEngine;

public class holySwordMode : notifyMe {

	public TextMesh status;
	public TextMesh score;
	public holySwordObject orig;
	public holySwordObject dropped;
	private holySwordObject current;
	public unit currentOwner;
	private int saveStrength;
	public GameObject aura;
	private bool justDropped;
	public int teamOneScore;
	public int teamTwoScore;

	/// <summary>
	/// A dead unit is revived at the first planning phase where its turnsDead reaches 3 or more.
	/// </summary>
	private int turnsToRespawn = 3;


	void OnEnable() {
		currentOwner = null;
		current = orig;
		saveStrength = 0;
		SetScore ();
	}


	void Update () {
		if (manager.GetCurrentState () == 1)
		DoUpdate ();
	}

	public override void PlanningPhase() {
		// Cleared only here, so a sword dropped during play can't be picked up until the next
		// planning phase starts.
		justDropped = false;
		for (int i=0; i<manager.numUnits; i++) {
			if (!manager.allUnits [i].gameObject.activeSelf) {
				if (manager.allUnits [i].turnsDead >= turnsToRespawn) {
					Debug.Log ("reviving");
					manager.allUnits [i].gameObject.SetActive (true);
					manager.allUnits [i].truePos = manager.allUnits [i].initialSpawnPosition;
					manager.allUnits [i].SetHome (manager.allUnits [i].initialSpawnPosition, manager.allUnits [i].initialSpawnElevation);
					manager.allUnits [i].turnsDead = 0;
					manager.ReportRevived (i, manager.allUnits [i]);
					manager.allUnits[i].health = manager.allUnits[i].repMan.vitality;
					manager.allUnits [i].Revive ();

					GameObject aLevelUp = GameObject.Instantiate (abilityPrefabs.inst.levelUp) as GameObject;
					aLevelUp.transform.position = manager.allUnits [i].transform.position+new Vector3 (1, 14, 0);
					aLevelUp.gameObject.layer = 0;//Regretfully, this must be done or we have to roundVector2 the object
					if (player.inst.team == manager.allUnits [i].team) {
						RespawnNotify (manager.allUnits [i].team);
						camScript.inst.truePos = manager.allUnits [i].truePos;
					}
				}
			}
		}

		// The holder is restored to full vitality at every planning phase, and its health tag is
		// refreshed to match.
		if (currentOwner != null) {
			currentOwner.health = currentOwner.repMan.vitality;
			currentOwner.hTag.UpdateHealth (currentOwner.health);
		}
	}


	private void DoUpdate() {
		if (current != null) {
			for (int i=0; i<manager.numUnits; i++) {
				unit thisUnit = manager.allUnits [i];
				if (thisUnit.gameObject.activeSelf) {
					// Units are tested by truePos in index order, and the break lets only the
					// lowest-indexed unit on the hitbox take the sword in a frame.
					if (current.hitbox.OverlapPoint (thisUnit.truePos)) {
						PickUp (thisUnit);
						break;
					}
				}
			}
		}
	}

	private void PickUp(unit u) {
		if (justDropped)
			return;
		current.gameObject.SetActive (false);
		current = null;
		currentOwner = u;
		// The holder's real strength is kept here so Drop can put it back after the temporary 500.
		saveStrength = u.repMan.strength;
		u.repMan.strength = 500;
		aura.SetActive (true);
		// The aura is parented to the holder's drawBody so it follows the holder; Drop parents it
		// back to this object and hides it.
		aura.transform.parent = u.drawer.drawBody;
		aura.transform.localPosition = new Vector3 (0, -6, 0);
		GameObject aBurst = GameObject.Instantiate (abilityPrefabs.inst.midBurst) as GameObject;
		aBurst.transform.position = tools.RoundVector (currentOwner.transform.position + new Vector3 (0, 6), -50);
		SetFlashingText ("PLAYER " + u.team.ToString () + " OBTAINED SWORD");
	}

	private void Drop() {
		SetFlashingText ("PLAYER " + currentOwner.team.ToString () + " DROPPED SWORD");
		current = dropped;
		current.gameObject.SetActive (true);
		current.transform.position = tools.RoundVector (currentOwner.truePos, 0.01f * currentOwner.truePos.y);
		currentOwner.repMan.strength = saveStrength;
		currentOwner = null;
		aura.transform.parent = this.transform;
		aura.SetActive (false);
		justDropped = true;
	}

	public override void ReportDead (unit victim, unit killer) {
		if (victim == currentOwner) {
			Drop ();
			// A killer on team 0 scores for team one, and a killer on any other team scores for
			// team two.
			if (killer.team == 0)
				teamOneScore++;
			else
				teamTwoScore++;
			SetScore ();
		}
		// Drop above has already set currentOwner to null, so this block only runs when the holder
		// kills someone else; only teams 0 and 1 score here.
		if (killer == currentOwner) {
			Debug.Log ("POINT");
			if (currentOwner.team == 0)
				teamOneScore++;
			if (currentOwner.team == 1)
				teamTwoScore++;
			SetScore ();
		}
	}

	private void SetScore() {
		score.text = teamOneScore.ToString () + " - " + teamTwoScore.ToString ();
	}

	private void RespawnNotify(int team) {
		SetFlashingText ("A UNIT HAS RESPAWNED");
	}

	private void SetFlashingText(string s) {
		textAnim ui = status.GetComponent<textAnim> ();
		// Frame 0 and every even frame hold the text, and odd frames are empty, so five frames
		// give s, "", s, "", s and the text blinks.
		for (int i = 0; i < ui.frames.Length; i++) {
			if (i == 0)
				ui.frames [i] = s;
			else {
				if (i % 2 == 0)
					ui.frames [i] = s;
				else
					ui.frames [i] = string.Empty;
			}
		}
		ui.PlayOver ();
	}
}
