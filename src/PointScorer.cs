/*
 * Scores a map in three colours from turns taken, damage allies take and time spent spotted by
 * enemies. LateUpdate treats manager state 0 as planning and 1 as acting. The first planning phase
 * runs Init to fix the score ranges and the ally list. Later entries into planning add spotting
 * time, each entry into acting counts a turn, and every frame of either state tracks ally health.
 * GetPoints turns these tallies into three 0..100 scores.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
public class PointScorer : MonoBehaviour{
	static string DIFFICULTY = "NORMAL";

	//localized to current map
	int prevState = -1;
	int[] expectedTurns;
	int[] aggroTurns;
	int[] allowedDamages;

	bool firstUpdate = true;
	int turnsTaken;
	float turnsSpotted;
	int[] damagesTaken;
	/// <summary>
	/// Per-ally allowance of healing that may offset damage, set to allowedDamages[0] by Init.
	/// </summary>
	int[] healsLeft;
	public static PointScorer inst;

	int[] prevHealths;
	List<unit> allies;

	void Awake(){
		if(inst != null && inst != this){
			Destroy(gameObject);
			return;
		}
		inst = this;
	}

	//red
	//effectiveness
	//turnsTaken



	//gold
	//focus
	//damagesTaken



	//blue
	//alert
	//amountOfSpotting


	public int[] GetPoints(bool potentially){

		// With potentially false, red is the turn score times the share of enemies killed, and
		// gold uses raw damage. With true, kills are ignored and gold uses damage minus unspent
		// heal allowance. Each call also writes the scores to Analytics.currentRecording and calls
		// Analytics.UploadMatch.
		float[] toR = new float[3];

		float portionEnemiesKilled = PortionEnemiesKilled();

		// Fewer turns score higher: with expectedTurns [3, 13] and 8 turns taken, (8-3)/10 = 0.5
		// gives 50 before the kill share.
		float expected = (float)(turnsTaken - expectedTurns[0]);
		expected/= (float)(expectedTurns[1] - expectedTurns[0]);
		expected = Mathf.Clamp(expected, 0f, 1f);
		expected = 1-expected;

		if(!potentially){
			toR[0] = portionEnemiesKilled * expected*100;
		}else{
			toR[0] = expected * 100;
		}


		// Each ally owns an equal share of the 100 gold points, lost linearly as its damage goes
		// from allowedDamages[0] to allowedDamages[1]; with the 1..15 range, 8 damage keeps half.
		float eachAmt = 100f/(float)damagesTaken.Length;

		float ok = 0;
		float pause = 0;
		Debug.Log(damagesTaken.Length);
		int ATotal = 0;
		for(int i = 0; i < damagesTaken.Length; i++){
			float amt = ((float)damagesTaken[i] - allowedDamages[0]) / ((float)allowedDamages[1] - (float)allowedDamages[0]);
			amt = Mathf.Clamp(amt, 0f, 1f);
			amt = 1-amt;
			ok+= amt * eachAmt;

			int p = damagesTaken[i] - healsLeft[i];
			if(p < 0){
				p = 0;
			}
			ATotal += p;
			amt = ((float)p - allowedDamages[0]) / ((float)allowedDamages[1] - (float)allowedDamages[0]);
			amt = Mathf.Clamp(amt, 0f, 1f);
			amt = 1-amt;
			pause+= amt * eachAmt;
		}
		// When no ally has damage beyond its remaining heal allowance, both gold variants become
		// 100.
		if(ATotal <= 0){
			pause = 100;
			ok = 100;
		}


		pause = Mathf.Clamp(pause, 0, 100);
		ok = Mathf.Clamp(ok, 0, 100);
		if(!potentially){
			toR[1] = ok;
		}else{
			toR[1] = pause;
		}




		// For example, with aggroTurns [3, 19] and 7 turns spotted, (7-3)/16 = 0.25, so blue is
		// 75.
		float aggroAmt = ((float)turnsSpotted - aggroTurns[0]);
		aggroAmt/= (float)(aggroTurns[1] - aggroTurns[0]);
		aggroAmt = Mathf.Clamp(aggroAmt, 0f, 1f);
		aggroAmt = 1-aggroAmt;
		toR[2] = aggroAmt * 100;

		Analytics.currentRecording.redScore = (int)toR[0];
		Analytics.currentRecording.goldScore = (int)toR[1];
		Analytics.currentRecording.blueScore = (int)toR[2];
		Analytics.UploadMatch();

		return new int[]{ (int)toR[0],  (int)toR[1],  (int)toR[2]   };
	}


	void Init(){
		// Plan calls this right after LateUpdate has stored state 0, so the reset makes the next
		// planning frame call Plan again, this time as a spotting check.
		prevState = -1;
		expectedTurns = CALC_BLOOD_EXPECTED_TURNS_RANGE();
		aggroTurns = CALC_SHADOW_AGGRO_TURNS_RANGE();
		allowedDamages = CALC_LIGHT_DAMAGE_TAKEN_PER_UNIT_RANGE();


		Debug.Log("Expected turns... "+ expectedTurns[0] + " to " + expectedTurns[1]);

		Debug.Log("Allowed damage... "+ allowedDamages[0] + " to " + allowedDamages[1]);

		Debug.Log("Allowed aggro turns... "+ aggroTurns[0] + " to " + aggroTurns[1]);
		turnsTaken = 0;
		turnsSpotted = 0;

		// allies is captured once here. damagesTaken, healsLeft and prevHealths share its indices,
		// and units appearing later are not tracked.
		allies = new List<unit>();
		for(int i = 0; i < manager.AllUnits().Length; i++){
			var unit = manager.AllUnits()[i];
			if(unit != null){
				if(unit.team == player.Team()){
					allies.Add(unit);
				}
			}
		}

		damagesTaken = new int[allies.Count];

		healsLeft = new int[allies.Count];
		for(int i = 0; i < healsLeft.Length; i++){
			healsLeft[i] = allowedDamages[0];
		}

		prevHealths = new int[allies.Count];
		for(int i = 0; i < allies.Count; i++){
			if(allies[i] == null){
				Debug.Log("Big problem...numFriendlies != friendlies.length");
				continue;
			}
			prevHealths[i] = allies[i].health;
		}
	}

	float PortionEnemiesKilled(){
		int numEnemies = 0;
		int numDead = 0;

		for(int i = 0; i < manager.AllUnits().Length; i++){
			var unit = manager.AllUnits()[i];
			if(unit == null){
				continue;
			}
			if(unit.team == player.Team()){
				continue;
			}
			numEnemies++;
			if(unit.Dead()){
				numDead++;
			}
		}
		return (float)numDead/(float)numEnemies;
	}

	// time
	static int[] CALC_BLOOD_EXPECTED_TURNS_RANGE(){
		// The low bound is half a turn per enemy unless mapInfo sets goalTurns, the balancer
		// shifts it, and the high bound is four times the low; 6 enemies with no map goals give
		// [3, 13].
		float min0 = 0.5f;
		float max0 = 2f;

		int numE = NumEnemies();

		float t0 = numE * min0;

		if(mapInfo.inst != null && mapInfo.inst.goalTurns > 0){
			t0 = mapInfo.inst.goalTurns;
		}
		if(mapInfo.inst != null){
			t0+= mapInfo.inst.goalTurnsBalancer;
		}
		t0 = Mathf.Clamp(t0, 0, 100000);

		float t1 = t0 / min0 * max0;
		//since these will be floats, we want to make sure it's on the held side.
		return new int[]{(int)t0, (int)t1 + 1};
	}

	// turns spotted
	static int[] CALC_SHADOW_AGGRO_TURNS_RANGE(){
		// Same scheme, but the high bound is six times the low; 6 enemies with no map goals give
		// [3, 19].
		float min0 = 0.5f;
		float max0 = 3;

		int numE = NumEnemies();

		float t0 = numE * min0;

		if(mapInfo.inst != null && mapInfo.inst.goalAggroTurns > 0){
			t0 = mapInfo.inst.goalAggroTurns;
		}

		if(mapInfo.inst != null){
			t0+= mapInfo.inst.goalAggroTurnsBalancer;
		}
		t0 = Mathf.Clamp(t0, 0, 100000);

		float t1 = t0 / min0 * max0;
		return new int[]{(int)t0, (int)t1 + 1};
	}
	static int[] CALC_LIGHT_DAMAGE_TAKEN_PER_UNIT_RANGE(){
		return new int[]{1, 15};
	}
	static int NumEnemies(){
		int toR = 0;
		for(int i = 0; i < manager.AllUnits().Length; i++){
			var unit = manager.AllUnits()[i];
			if(unit == null){continue;}
			if(unit.team != player.Team()){
				toR++;
			}
		}
		return toR;
	}
	static int TotalEnemyLevel(){
		int toR = 0;
		for(int i = 0; i < manager.AllUnits().Length; i++){
			var unit = manager.AllUnits()[i];
			if(unit == null){continue;}
			if(unit.team != player.Team()){
				toR+= unit.repMan.level;
			}
		}
		return toR;
	}


	void LateUpdate(){
		if(manager.inst == null){return;}

		if(!(manager.GetCurrentState() == 0 || manager.GetCurrentState() == 1)){
			return;
		}

		if(manager.GetCurrentState() != prevState){
			prevState = manager.GetCurrentState();
			switch(prevState){
			case 0:
				Plan();
				break;
			case 1:
				Act();
				break;
			}
		}
		switch(manager.GetCurrentState()){
		case 0:
			PlanUpdate();
			break;
		case 1:
			ActUpdate();
			break;
		}
	}


	void Plan(){
		if(firstUpdate){
			firstUpdate = false;
			Init();
		}else{
			bool aggro = false;
			bool inInvestigation = false;
			for(int i = 0; i < manager.AllUnits().Length; i++){
				var unit = manager.AllUnits()[i];
				if(unit == null){continue;}
				if(unit.team == player.Team()){continue;}
				if(unit.aggroTarget != null){
					aggro = true;
					break;
				}
				if(unit.investigationTarget != Vector2.zero){
					inInvestigation = true;
				}
			}
			// One aggroed enemy ends the scan and counts a whole turn; investigation alone counts
			// a quarter.
			if(aggro){
				turnsSpotted++;
			}else if(inInvestigation){
				turnsSpotted+= 0.25f;
			}
		}
	}
	void Act(){
		turnsTaken++;
	}

	void PlanUpdate(){
		DamageHealUpdate();
	}
	void ActUpdate(){
		DamageHealUpdate();
	}

	void DamageHealUpdate(){
		for(int i = 0; i < allies.Count; i++){
			if(allies[i] == null){
				continue;
			}

			int prev = prevHealths[i];
			int curr = allies[i].health;
			// Health is compared with the previous frame: rises go through the heal allowance, and
			// drops add to damagesTaken. A drop that leaves the ally dead sets damage so high that
			// its gold share becomes zero.
			if(prev < curr){
				UnitHealed(i, prev, curr);
			}else if(prev > curr){
				if(allies[i].Dead()){
					damagesTaken[i] = 100000000;
				}else{
					UnitDamaged(i, prev, curr);
				}
			}
			prevHealths[i] = allies[i].health;
		}
	}

	void UnitHealed(int i, int prev, int curr){
		int amt = curr - prev;
		int stock = healsLeft[i];
		// Healing offsets damage only up to the remaining allowance: with 1 left and 5 healed,
		// damage drops by 1 and the allowance reaches 0.
		if(stock >= amt){
			stock-= amt;
		}else{
			amt = stock;
			stock = 0;
		}
		healsLeft[i] = stock;
		damagesTaken[i]-=amt;
		if(damagesTaken[i] < 0){
			damagesTaken[i] = 0;
		}
	}
	void UnitDamaged(int i, int prev, int curr){
		damagesTaken[i]+= prev-curr;
	}
}
