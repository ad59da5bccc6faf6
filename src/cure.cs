/*
 * Cure throws a healing vial. Aiming picks a point up to maxDist away, clipped at walls, and
 * StartAbility spawns the vial with a horizontal speed from the same 2v/g arc formula used for a
 * leap. ActUpdate moves the vial and its shadow by hand each frame under knockUpGravity. When the
 * vial's height drops to 1, it heals every same-team unit within radius of the landing point,
 * removes the vial and ends the ability. The AI path asks the commander for a heal target, and
 * AIDesiredPosition returns that target's home.
 */
using UnityEngine;

public class cure : ability {
    bool hit;
    public Vector2 targetPos;
    float minDist;
	float radius = 32;
	float maxDist = 128;
	float jumpVelocity = 250;
	float knockUpV = 55;
	float knockBackV = 25;

	int numSmoke = 10;

	Vector2 vialVelocity;
	float vialY;
	float vialYVelocity;
	SpriteRenderer vial;
	SpriteRenderer vialShadow;

	Vector2 vialPos;

	unit wantToHeal;

	public cure(){
		name = "Cure";

		description = "Unit throws a\nhealing flask\nto a location,\nhealing all allies\nwithin a circle.";
	}

    public override void SetStats(man m){
		isHeal = true;
		firesOver = true;

		totalCooldown = 2;
		canUseAdjusted = false;
		canUseAuto = false;
		//objective based formulae
		healAmount = 2 + m.vitality/3;
		//objective based displays
		heal_formulae = "%VIT/3 + 2";
		//traitbased formula
		radius = 16 + m.range * 6;
		other_formulae = new string[1]{"Radius: %RNGx6 + 16"};
		//trait based variables
		range = 100 + m.range * 16;
		rng_formulae = "%RNGx16 + 100";
		// maxDist follows range, so a range stat of 2 allows throws of 100 + 32 = 132 units.
		maxDist = range;

		totalCooldown = 2;

		radius = 24f;
	}
	
	public override void Reset(){
		hit = false;
	}

	public override void CancelAim(){
		if (reticle != null){
			// CancelAim hides the reticle, and AimUpdate shows it again on each call.
			reticle.gameObject.SetActive(false);
			reticle.transform.position = new Vector3(-10000,0,0);
			reticle.GetComponent<radialReticle>().parent = null;
			reticle.GetComponent<radialReticle>().radius = radius;
		}
	}
	

	public override void AimUpdate(){
		if (reticle != null){
			reticle.gameObject.SetActive(true);
		}

		Vector2 mouse = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);

		// The heal radius is passed to the reticle so the circle drawn matches the area that will
		// be healed.
		SetReticle(1,radius);
	
		if (Vector2.Distance(mouse, parent.truePos) > 0){
			
			float adjustedDistance = Vector2.Distance(mouse, parent.truePos);
			if (adjustedDistance > maxDist){
				adjustedDistance = maxDist;
			}
			if (adjustedDistance < minDist){
				adjustedDistance = minDist;
			}
	
			if (reticle != null){
				reticle.transform.position = tools.RoundVector(parent.truePos + (mouse - parent.truePos).normalized * adjustedDistance, -80f);
				reticle.GetComponent<radialReticle>().parent = parent;
				reticle.GetComponent<radialReticle>().radius = radius;
			}
			
			if (reticle != null){
				// check if an obstacle is hit
				Vector2 testTarget = parent.truePos + (mouse - parent.truePos).normalized * adjustedDistance;
				// Clipping uses justObstMask, the same mask the AI checks use.
				RaycastHit2D obstHit = Physics2D.Linecast(parent.truePos, testTarget, abilityPrefabs.inst.justObstMask);
				if (obstHit.collider != null){
					testTarget = obstHit.point;
				}
				reticle.transform.position = tools.RoundVector(testTarget, -80f);
				reticle.GetComponent<radialReticle>().parent = parent;
			}
			
				 
			if (unit.mouseClick && !uiCam.overlapGUI){
				// The target is read back from the reticle, so it already includes the obstacle
				// clip and whatever tools.RoundVector applied.
				targetPos = reticle.transform.position;
				if (reticle != null){
					reticle.transform.position = new Vector3(-10000, 0, 0);
					reticle.GetComponent<radialReticle>().parent = null;
				}
				FinishAiming();
			}
		}
		else if (reticle != null){ //get rid of the data
			reticle.transform.position = new Vector3(-10000, 0, 0);
		}
	}

	public override void StartAbility(){
        float gravity = parent.status.knockUpGravity;
        // Air time is 2v/g for a vertical speed of 250; at a gravity of 250 that is 2 s, so a
        // 100-unit throw travels sideways at 50 units/s.
        float jumpTime = jumpVelocity * 2 / gravity;
        float horzVel = Vector2.Distance(targetPos, parent.truePos) / jumpTime;

		vial = (Object.Instantiate(Resources.Load("vialObj")) as GameObject).GetComponent<SpriteRenderer>();
		vialShadow = vial.transform.Find("vialShadow").GetComponent<SpriteRenderer>();

		vialVelocity = (targetPos - parent.truePos).normalized * horzVel;
		vialYVelocity = jumpVelocity;
		vialPos = parent.truePos;

		// The vial starts 7 units above the ground and counts as landed at height 1, so its flight
		// runs slightly longer than 2v/g.
		vialY = 7;

		soundPlayer.PlaySound(19);
	}

	public override void ActUpdate(){
		vialPos += vialVelocity * unit.fdt();
		// Vertical velocity is updated by gravity before height, so each frame's height step
		// already includes that frame's gravity.
		vialYVelocity -= parent.status.knockUpGravity * unit.fdt();
		vialY += vialYVelocity * unit.fdt();
		// The vial is drawn at its ground point plus its height, while the shadow stays on the
		// ground point; both use y for depth.
		vial.transform.position = tools.RoundVector(vialPos + new Vector2(0,vialY), 0.01f * vialPos.y);
		vialShadow.transform.position = tools.RoundVector(vialPos, 0.01f * vialPos.y);

		if (vialY <= 1){
			GameObject obj = Object.Instantiate(Resources.Load("healSplode")) as GameObject;
			obj.transform.position = vialPos;

			soundPlayer.PlaySound(18);

			// All hitboxes within radius of the landing point are checked, and only the caster's
			// team is healed, including the caster when inside.
			Collider2D[] units = Physics2D.OverlapCircleAll(vialPos, radius, abilityPrefabs.inst.justHitBoxMask);

			bool hitEnemy = false;
			for (int i=0; i<units.Length; i++){
				unit hit = units[i].transform.parent.GetComponent<unit>();
				if (hit != null && hit.team == parent.team){
					hit.HealWithEffect(healAmount);

					// hitEnemy here only makes the heal sound play once.
					if (!hitEnemy){
						hitEnemy = true;
						soundPlayer.PlaySound(26);
					}
				}
			}
			vial.GetComponent<anim2D>().Die();
			parent.FinishActAbility(false);
		}
	}

	public override void AIEvaluateChild(int queuePoint){ // this AI is pretty simple: just tries to get in range of an ally to heal if any
		// Without a commander, the AI does nothing.
		unit tryingToReach = parent.commander != null ? parent.commander.FindHealTarget(parent) : null;
		if (tryingToReach == null){
			return;
		}
		// calculate range
		if (tryingToReach != null && Vector2.Distance(parent.GetCurrentDragPoint(), tryingToReach.GetHome()) < maxDist * 0.9f){
			// The AI throws only when the heal target's home is within 0.9 of maxDist and the line
			// from 6 above the drag point is clear of justObstMask.
			if (Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0,6), tryingToReach.GetHome(), abilityPrefabs.inst.justObstMask).collider == null){
					Vector2 boxSize = new Vector2(8,8);
					// A 16 by 16 box around the thrower must also be clear before the throw
					// commits to the target's home.
					if (Physics2D.OverlapArea(parent.GetCurrentDragPoint() - boxSize, parent.GetCurrentDragPoint() + boxSize, abilityPrefabs.inst.justObstMask) == null){
						parent.aimingPower = this;
						targetPos = tryingToReach.GetHome();
						parent.spendingLeft = 0;
						FinishAiming();
					}
			}
		}
	}

	public override Vector2 AIDesiredPosition(){
		Debug.Log(this.name);
		wantToHeal = null;
		if (parent.commander == null){
			// Vector2.zero is returned when there is no commander or no heal target.
			return Vector2.zero;
		}
		unit healTarget = parent.commander.FindHealTarget(parent);
		if (healTarget != null){
			return healTarget.GetHome();
		}
		return Vector2.zero;
	}
}
