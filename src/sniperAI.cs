/*
 * Enemy AI that fires from a set of node positions and moves between them. The transporting value
 * drives the cycle. PrePlanningPhase sets it to 1 when the turn countdown runs out or health has
 * dropped. The next PlanMove uses ability 2 and pathfinds to the chosen node, and Commence then
 * moves 1 to 2 and 2 to 0. A plan made in state 2 moves to the node again and uses ability 0. At
 * 0, PlanMove rotates currentMove through 0, 1 and 2, using ability 0 on move 0 and ability 1
 * otherwise. alreadyDone allows only one plan per PrePlanningPhase.
 */
using UnityEngine;
using System.Collections;

public class sniperAI : gruntAI {
	bool halfHealth, alreadyDone;
	bool firstTurn = true;
	bool damaged = false;
	public Transform[] nodes;
	int currentMove = -1;
	Transform currentNode;
	float aggroTimer = 0;
    int turnsTilMove = 5;
	unit tracking;
	float autoKillRange = 128 * 1;
    bool firstAutoKill = true;
    public GameObject firstAutoKillCutscene;
	int transporting = 0;
	Vector2 lastTarget = Vector2.one;
	ParticleSystem portEffect;
	ParticleSystem portEffect2;
	int prevHealth = -1;


	/// <summary>
	/// The 2 check runs first, so 1 becomes 2, 2 becomes 0, and 0 stays 0.
	/// </summary>
	public override void Commence(){
		self.noUnstealthOnHit = true;
		if (transporting == 2){
			transporting = 0;
		}
		if (transporting == 1){
			transporting = 2;
		}
	}

	public override IEnumerator PlanMove(){
        // Waits two frames, then for any cutscene to end, then two more frames before planning;
        // planned stays false until a plan is made.
        planned = false;
        yield return 1;
        yield return 1;
        while(fgm.cutscene){
            yield return 1;
        }
        yield return 1;
        yield return 1;

		planned = false;

		if (alreadyDone){
    	    planned = true;
			yield break;
		}
   	    alreadyDone = true;
		for (int i = 0; i < self.cooldowns.Length; i ++){
			self.cooldowns[i] = 0;
		}
		if (!halfHealth && self.health <= self.totalHealth/2){
			halfHealth = true;
		}
		if (transporting == 0){
			if (firstTurn){
				firstTurn = false;

    			self.aggroTarget = self.aggroTarget = aiTools.FindClosestEnemy(self);
				currentMove = 0;
          	  	self.UseAbilityPlan(0, self.truePos, ability.FiringMode.Adjusted, false);
              	planned = true;
              	yield break;
          	}
                
            self.aggroTarget = null;
            self.aggroTarget = aiTools.FindAggroTarget(self, 10000, aiTools.priority.closest);
            self.powers[2].cooldownLeft = 0;
            // currentMove does not advance during a replay, so a replay repeats the same choice.
            if (!manager.replaying){
				currentMove ++;
				if (currentMove >= 3){
					currentMove = 0;
				}
			}
            if (currentMove == 0){
				self.aggroTarget = aiTools.FindClosestEnemy(self, 10000, false, true, true);
				if (self.aggroTarget != null && self.aggroTarget.InShroud()){
					self.aggroTarget = null;
				}
				self.UseAbilityPlan(0, self.truePos, ability.FiringMode.Adjusted, false);
            }else{
				self.aggroTarget = aiTools.FindClosestEnemy(self);
		  	   self.UseAbilityPlan(1, self.truePos, ability.FiringMode.Adjusted, false);	 
           }
            planned = true;
            yield break;
		}else{
			float perc = (float)self.health/(float)self.mobStats.vitality;
			if (perc < 0.500f){
				turnsTilMove = 3;
			}else{
				turnsTilMove = 5;
			}
			currentMove = 0;
			if (transporting == 1){               
				self.UseAbilityPlan(2, self.truePos, ability.FiringMode.Manual, false);
				yield return StartCoroutine(self.PathfindBlipsTo(currentNode.position, true, false));
				planned = true;
				yield break;
			}
        }
		if (transporting == 2){
			yield return StartCoroutine(self.PathfindBlipsTo(currentNode.position, true, false));
    		self.aggroTarget = aiTools.FindClosestEnemy(self, 10000, false, true, true);
			if (self.aggroTarget != null && self.aggroTarget.InShroud()){
				self.aggroTarget = null;
			}
			self.UseAbilityPlan(0, self.truePos, ability.FiringMode.Adjusted, false);
          	planned = true;
          	yield break;
		}
    }

	/// <summary>
	/// hasWeapon is true only while no power is in use and the unit is not stealthed. Health
	/// recorded while stealthed becomes the new baseline, so losses taken then do not start a move.
	/// </summary>
	public override bool ActUpdate(){
		if (self.stealthed){
			prevHealth = self.health;
		}
        if (self.usingPower == null && !self.stealthed){
            self.mobStats.hasWeapon = true;
        }else{
            self.mobStats.hasWeapon = false;  
        }               
		ChildUpdate();
		return false;
	}
	/// <summary>
	/// Every 0.1 s, sets tracking to the closest enemy found with these arguments, or keeps the old
	/// target if none is found. A target inside a shroud is dropped. lastTarget keeps the last
	/// tracked position.
	/// </summary>
	public override void ChildUpdate(){
		aggroTimer -= unit.fdt();
		if (tracking != null && tracking.InShroud()){
			tracking = null;
		}
		if (aggroTimer <= 0){
			aggroTimer = 0.1f;
			unit target = aiTools.FindClosestEnemy(self, 5000, true, true, true);
			if (target != null){
				tracking = target;
			}
		}
		if (tracking != null){
			lastTarget = tracking.truePos;
		}
	}
	/// <summary>
	/// turnsTilMove is checked before it is decremented. Starting from 5, it reads 4, 3, 2, 1 and 0
	/// over five calls, and the sixth call starts a move, resets the count to 3 (below half
	/// vitality) or 5, and decrements again.
	/// </summary>
	public override void PrePlanningPhase(){
		if (turnsTilMove <= 0){
			prevHealth = self.health;
			transporting = 1;
			UpdateNode();
			float perc = (float)self.health/(float)self.mobStats.vitality;
			if (perc < 0.500f){
				turnsTilMove = 3;
			}else{
				turnsTilMove = 5;
			}
		}
		turnsTilMove --;
		alreadyDone = false;
        if (self.currentAccessory == null){
            self.currentAccessory = new firecloak();
            self.currentAccessory.self = self;
        }
		// The fire cloak's unstealthPower rises as health falls; for example, 50 of 100 vitality
		// gives 0.5 and so a value of 2.
		float percentHealth = (float)self.health/(float)self.mobStats.vitality;
		if (percentHealth < 0.33f){
            ((firecloak)self.currentAccessory).unstealthPower = 3;
		}else if (percentHealth < 0.66f){
            ((firecloak)self.currentAccessory).unstealthPower = 2;
		}else{
            ((firecloak)self.currentAccessory).unstealthPower = 1;
		}
		if (currentNode == null){
			currentNode = nodes[0];
		}
		if (prevHealth == -1){
			prevHealth = self.health;
		}else if (self.health < prevHealth){
			if (transporting == 0){
				prevHealth = self.health;
				transporting = 1;
				UpdateNode();
			}
		}		
		base.PrePlanningPhase();
	}

	/// <summary>
	/// Picks a node other than the current one, with up to 50 random tries. It then redraws until
	/// the new node is a different node at least range away from the old one. range drops by 1 per
	/// redraw from 200, so closer nodes become acceptable. nodes needs at least two distinct
	/// entries for this loop to end.
	/// </summary>
	void UpdateNode(){
		Transform oldNode = nodes[Random.Range(0, nodes.Length)];
		for (int i = 0; i < 50; i ++){
			if (oldNode != currentNode) break;
			oldNode = nodes[Random.Range(0, nodes.Length)];
		}
		Transform picked = oldNode;
		oldNode = currentNode;
		currentNode = picked;
		float range = 200;
		while((oldNode.position-currentNode.position).magnitude < range || oldNode == currentNode){
			currentNode = nodes[Random.Range(0, nodes.Length)];
			range --;
		}
	}

	/// <summary>
	/// Seeds Random from the current millisecond and jumps to a random node. Port effects are
	/// placed at both ends and ten more along the line, from 0 to 90 percent of the way. The unit
	/// then lands within 12 units of the node, with z set to 0.01 times y, and that spot becomes
	/// its home.
	/// </summary>
	void Teleport(){
		Random.InitState(System.DateTime.Now.Millisecond);
		currentNode = nodes[Random.Range(0, nodes.Length)];
		if (portEffect == null){
			portEffect = (Instantiate(Resources.Load("felinaPort"), self.transform.position, Quaternion.identity) as GameObject).GetComponent<ParticleSystem>();
		}
		if (portEffect2 == null){
			portEffect2 = (Instantiate(Resources.Load("felinaPort"), currentNode.position, Quaternion.identity) as GameObject).GetComponent<ParticleSystem>();
		}
		for (int i = 0; i < 10; i ++){
			Vector2 showPos = Vector2.MoveTowards(self.transform.position, currentNode.position, Vector2.Distance(self.transform.position, currentNode.position) * i/10);
			Instantiate(Resources.Load("felinaPort"), showPos, Quaternion.identity);
		}
		portEffect.transform.position = tools.RoundVector(self.truePos, 0.01f * self.truePos.y);
		portEffect2.transform.position = tools.RoundVector(currentNode.position, currentNode.position.y * 0.01f);
		portEffect.Play();
		portEffect2.Play();
		self.truePos = (Vector2)currentNode.position + Random.insideUnitCircle * 12;
		self.transform.position = tools.RoundVector(self.truePos, 0.01f * self.truePos.y);
		self.SetHome(self.truePos);
	}

	/// <summary>
	/// After any cutscene, spawns an arrow 6 units above the unit, aimed at pos with speed 1500,
	/// damage 10 and a trail child. It passes the arrow the closest enemy found with the first set
	/// of flags, or else with the second. This local tracking is separate from the field of the
	/// same name.
	/// </summary>
	IEnumerator Fire(Vector2 pos){
        while (fgm.cutscene){
			yield return 1;
        }
        float arrowVelocity = 1500;
        float arrowTimer = 5;
        int damage = 10;
        Vector2 origin = new Vector2(0, 6);
        unit tracking = aiTools.FindClosestEnemy(self, 5000, true, true, true);
        if (tracking == null){
            tracking = aiTools.FindClosestEnemy(self, 5000, true, false, true);
        }
        Vector2 direction = pos - self.truePos;
 
        GameObject arr = Instantiate(Resources.Load("arrow")) as GameObject;
        arr.GetComponent<arrow>().continueDuringPlanning = true;
        arr.name = "SNIPEARROW";

        direction = direction.normalized;
        arr.GetComponent<arrow>().velocity = direction * arrowVelocity;
        arr.GetComponent<arrow>().truePos = (Vector2)self.truePos+origin;
        arr.GetComponent<arrow>().team = self.team;
        arr.GetComponent<arrow>().damage = damage;

        arr.GetComponent<arrow>().parent = self; 
        arr.GetComponent<arrow>().tracking = tracking;
        GameObject tr = (Instantiate(Resources.Load("snipeTrail")) as GameObject);
        tr.transform.parent = arr.transform;
        tr.transform.localPosition = Vector3.zero;
		soundPlayer.PlayFromResources("sounds/felinaFire", 1, 1);
        arr.GetComponent<arrow>().OverrideStart();
        arr.GetComponent<arrow>().rangeOut = ArrowRange();
	}

	/// <summary>
	/// For example, a repMan.range of 2 gives 12800 + 128 = 12928.
	/// </summary>
	public float ArrowRange(){
		return 12800 + self.repMan.range*64;
	}
}
