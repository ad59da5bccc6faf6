/*
 * Runs a scripted battle as one coroutine, and each stage waits for the one before it. First the
 * first wave must die, then Hommel is spawned with one enemy pinned to him, followed by a
 * dialogue, a tutorial step, a second dialogue, Hommel joining the party, and a second wave. The
 * stages wait by polling the manager state, the cutscene flag and spawner deaths every frame.
 * Winning is blocked from Start until the last step, which also clears cannotExecute.
 */
using UnityEngine;
using System.Collections;

public class script_hommelTower : MonoBehaviour 
{
	public newSpawner[] firstWave;
	public newSpawner nextGuy;
	public newSpawner[] secondWave;
	public GameObject hommelDown;
	public GameObject dialogue1;
	public GameObject dialogue2;
	public otherTutorial tutWindowThing;
	unit logan;
	unit arberine;
	unit hommel;
	void Start () 
	{
		// This stays false until the end of the coroutine, so the level cannot be won in the
		// middle of the script.
		manager.inst.canWin = false;
		StartCoroutine(HommelBattleRoutine());
	}

	public IEnumerator HommelBattleRoutine()
	{
		// Both heroes are found by object name after a one-second delay, and the rest of the
		// routine uses them without further checks.
		yield return new WaitForSeconds(1f);
		logan = GameObject.Find("LOGAN").GetComponent<unit>();
		arberine = GameObject.Find("ARBERINE").GetComponent<unit>();

		while(!newSpawner.AllDead( firstWave ))
		{
			yield return true;
		}

		// A hero standing inside this object's collider is pushed away from its position with
		// force 100 and knocked up by 100.
		Collider2D c = GetComponent<Collider2D>();
		if (c.OverlapPoint(logan.truePos))
		{
			logan.AddKnockBackVelocity((logan.truePos - (Vector2)transform.position).normalized * 100);
			logan.AddKnockUpVelocity(100f);
		}
		if (c.OverlapPoint(arberine.truePos))
		{
			arberine.AddKnockBackVelocity((arberine.truePos - (Vector2)transform.position).normalized * 100);
			arberine.AddKnockUpVelocity(100f);
		}

		// State 4 is set around each spawn and state 3 just before PlanningPhase, and the second
		// wave repeats this pairing.
		manager.inst.currentState = 4;
		soundPlayer.PlaySound(19);
		hommel = spawnAllies.SpawnAlly(flamChar.Hommel, hommelDown.transform.position, 2, false, true, true);
		hommelDown.SetActive(false);
		hommel.initialStatusKnockUp = 32;
		yield return true;

		nextGuy.Spawn();
		// The new enemy takes Hommel both as its current target and as its only allowed target.
		nextGuy.LastSpawned().aggroTarget = hommel;
		nextGuy.LastSpawned().onlyAggro = hommel;
		yield return new WaitForSeconds(1.2f);
		manager.inst.currentState = 3;
		manager.inst.PlanningPhase();
		yield return true;

		hommel.powers[0].enabled = false; //Disable parry
		hommel.powers[1].totalCooldown = 0; //Enable paralyzing slash
		// The routine waits while the manager reports state 1, and only then opens the first
		// dialogue.
		while(manager.GetCurrentState() == 1)
			yield return true;

		dialogue1.SetActive(true);
		StartCoroutine( tools.SmoothMainCamMove( camScript.inst.truePos, hommel.truePos, 250f, 15f ) );
		yield return new WaitForSeconds(0.5f);	
		// The cutscene flag is polled only after half a second, and the loop then blocks until the
		// flag clears.
		while(fgm.cutscene)
			yield return true;

		StartCoroutine( tools.SmoothMainCamMove( camScript.inst.truePos, new Vector2(170, -40), 250f, 15f ) );

		// The tutorial coroutine runs to completion before the wait for the pinned enemy's death
		// begins.
		yield return StartCoroutine( tutWindowThing.HommelParry(hommel, nextGuy) );

		// Until that enemy dies, both heroes are stopped from dragging and deselected every frame.
		while(!nextGuy.IsDead())
		{
			logan.dragging = false;
			arberine.dragging = false;
			if (player.inst.selected == logan || player.inst.selected == arberine)
				player.inst.selected = null;
			yield return true;
		}

		// Parry comes back, and the slash cooldown is set back to 3 once the pinned enemy is dead.
		hommel.powers[0].enabled = true;
		hommel.powers[1].totalCooldown = 3;

		StartCoroutine( tools.SmoothMainCamMove( camScript.inst.truePos, hommel.truePos, 250f, 15f ) );
		dialogue2.SetActive(true);
		
		yield return new WaitForSeconds(0.5f);	
		while(fgm.cutscene)
			yield return true;

		//After cutscene, he joins.
		yield return true;
		// Hommel's repMan is added to the caravan and marked as joined this level, and the routine
		// then waits while the join notice is active.
		partyMember pm = fgm.GetCaravan().AddPartyMember(hommel.repMan);
		pm.justAddedThisLevel = true;
		allyGetNotifier agn = allyGetNotifier.AllyJoin( pm );
		while(agn.active)
			yield return true;
		yield return new WaitForSeconds(0.5f);

		// The camera aims at the midpoint between secondWave element 1 and Hommel, so secondWave
		// needs at least two entries.
		StartCoroutine( tools.SmoothMainCamMove( camScript.inst.truePos, ( ((Vector2)secondWave[1].transform.position) + hommel.truePos) / 2f, 350f, 15f ) );
		manager.inst.currentState = 4;

		newSpawner.SpawnWave( secondWave );
		soundPlayer.PlaySound(19);
		yield return new WaitForSeconds(1f);

		manager.inst.currentState = 3;
		logan.powers[1].enabled = true;

		// Execution is allowed again, and Logan's second power was enabled just above, before
		// planning resumes and winning is allowed.
		manager.cannotExecute = false;

		manager.inst.PlanningPhase();
		manager.inst.canWin = true;
		yield break;
	}

	void Update () 
	{
	
	}
}
