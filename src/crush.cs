/*
 * Crush is a leap attack. Aiming picks a landing point up to maxDist away, clipped at the first
 * obstacle, and StartAbility launches the caster with knock-back and knock-up velocities computed
 * to land there. ActUpdate waits while the caster is airborne. On the first frame the caster is no
 * longer knocked up, it damages and knocks back enemies within radius, plays the landing effects
 * and ends the ability. The AI path picks the closest enemy and leaps to its home when that point
 * is in range and the path and surroundings are clear.
 */
using UnityEngine;

public class crush : ability {
    bool hit;
    public Vector2 targetPos;
    float minDist;
	float radius = 20;
	float maxDist = 128;
	float jumpVelocity = 175;
	float knockUpV = 85;
	float knockBackV = 25;

	GameObject aerialParticles;
	int numSmoke = 10;

	public crush(){
		code = 13;
		totalCooldown = 3;

		name = "Crush";
		description = "Unit leaps to \ntarget, hitting all\nenemies withing\nthe blast radius.";
	}

	public override void Reset(){
		hit = false;
		code = 13;
		totalCooldown = 3;

		name = "Crush";

		// Damage equals the parent man's strength and is refreshed on every Reset.
		damage = GetParentMan().strength;
		autoRadius = 64;
		description = "Unit leaps to \ntarget, hitting all\nenemies withing\nthe blast radius.";

		canUseAdjusted = false;
		canUseAuto = false;
	}

	public override void CancelAim(){
		reticle = abilityPrefabs.inst.leapReticle;
		if (reticle != null){
			reticle.transform.position = new Vector3(-10000,0,0);
			reticle.GetComponent<radialReticle>().parent = null;
		}
	}
	

	public override void AimUpdate(){
		Vector2 mouse = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);

		SetReticle(1,0);
	
		if (Vector2.Distance(mouse, parent.truePos) > 0){
			
			float adjustedDistance = Vector2.Distance(mouse, parent.truePos);
			// The leap distance is the mouse distance clamped between minDist and 128.
			if (adjustedDistance > maxDist){
				adjustedDistance = maxDist;
			}
			if (adjustedDistance < minDist){
				adjustedDistance = minDist;
			}
	
			if (reticle != null){
				reticle.transform.position = tools.RoundVector(parent.truePos + (mouse - parent.truePos).normalized * adjustedDistance, -80f);
				reticle.GetComponent<radialReticle>().parent = parent;
			}
			
			if (reticle != null){
				// check if an obstacle is hit
				Vector2 testTarget = parent.truePos + (mouse - parent.truePos).normalized * adjustedDistance;
				// This clipped position replaces the reticle placement just above, pulling it back
				// to the first obstacle on the line from the caster's feet.
				RaycastHit2D obstHit = Physics2D.Linecast(parent.truePos, testTarget, abilityPrefabs.inst.obstMask);
				if (obstHit.collider != null){
					testTarget = obstHit.point;
				}
				reticle.transform.position = tools.RoundVector(testTarget, -80f);
				reticle.GetComponent<radialReticle>().parent = parent;
			}
			
				 
			if (unit.mouseClick && !uiCam.overlapGUI){
				// The leap target is clipped by obstacles like the reticle is, so it stops at a wall.
				targetPos = parent.truePos + (mouse - parent.truePos).normalized * adjustedDistance;
				RaycastHit2D targetObstHit = Physics2D.Linecast(parent.truePos, targetPos, abilityPrefabs.inst.obstMask);
				if (targetObstHit.collider != null){
					targetPos = targetObstHit.point;
				}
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
        // A knock-up with initial speed v under gravity g stays aloft for 2v/g, and dividing the
        // distance by that time gives the horizontal speed that lands on targetPos. With gravity
        // 350 the air time is 1 s, so a 100-unit leap needs 100 units/s.
        float jumpTime = jumpVelocity * 2 / gravity;
        float horzVel = Vector2.Distance(targetPos, parent.truePos) / jumpTime;
        parent.AddKnockBackVelocity((targetPos - parent.truePos).normalized * horzVel);
		parent.AddKnockUpVelocity(jumpVelocity);

		// The particles are parented to the body sprite so they follow the jump; ActUpdate
		// destroys them on landing.
		aerialParticles = Object.Instantiate(Resources.Load("crushAerialParticles")) as GameObject;
		aerialParticles.transform.parent = parent.drawer.drawBody;
		aerialParticles.transform.localPosition = Vector3.zero;

		// numSmoke/2 gives 5 puffs within 6 units (radius * 0.3) of the start, each raised 0 to 12
		// units with z offset by y for depth.
		for (int i=0; i<numSmoke/2; i++){
			GameObject smoke = Object.Instantiate(abilityPrefabs.inst.kickSmoke);
			smoke.transform.position = parent.truePos + Random.insideUnitCircle * radius * 0.3f;
			float height = Random.Range(0f,12f);
			smoke.transform.position = smoke.transform.position + new Vector3(0,height,0.01f * smoke.transform.position.y);
			if (spriteRef.inst != null){
				smoke.transform.parent = spriteRef.GetTransform();
			}
		}

		soundPlayer.PlaySound(19);
	}

	public override void ActUpdate(){
		// Landing is detected by knockedUp clearing, which ends the knock-up given in
		// StartAbility.
		if (!parent.status.knockedUp){
			if (aerialParticles != null){
				GameObject.Destroy(aerialParticles);
			}
			// Every hitbox within 20 units of the landing spot is checked; each collider's parent
			// is expected to carry the unit.
			Collider2D[] units = Physics2D.OverlapCircleAll(parent.truePos, radius, abilityPrefabs.inst.justHitBoxMask);
			bool hitEnemy = false;

			for (int i=0; i<units.Length; i++){
				unit hit = units[i].transform.parent.GetComponent<unit>();
				if (hit != null && hit.team != parent.team){
					hit.Damage(damage, parent, new Vector2(), false);
					hit.AddKnockBackVelocity((hit.truePos - parent.truePos).normalized * knockBackV);
					hit.AddKnockUpVelocity(knockUpV);

					// The hit sound plays once, however many enemies are caught.
					if (!hitEnemy){
						hitEnemy = true;
						soundPlayer.PlaySound(1);
					}
				}
			}

			GameObject obj = Object.Instantiate(Resources.Load("cannonSplode"), parent.truePos, Quaternion.identity) as GameObject;
			camScript.inst.StartRumble(5, 0.7f, 30);
			soundPlayer.PlaySound(18);
			soundPlayer.PlayFromResources("sounds/cannonhit", 1, 1);

			// Halving the remaining horizontal knockback shortens the caster's slide after
			// landing.
			parent.status.knockBackVelocity = parent.status.knockBackVelocity/2;

			parent.FinishActAbility(false);
		}
	}

	public override void AIEvaluateChild(int queuePoint){ // this AI is pretty simple: just tries to get in range of the enemy if any
		unit tryingToReach = aiTools.FindClosestEnemy(parent, 500, false);
		if (tryingToReach == null){
			return;
		}
		// calculate range
		if (tryingToReach != null && Vector2.Distance(parent.GetCurrentDragPoint(), tryingToReach.GetHome()) < maxDist * 0.9f){
			// The AI leaps only when the enemy's home is under 115.2 units away (0.9 of 128) and
			// the line to it from 6 above the drag point is clear of obstacles.
			if (Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0,6), tryingToReach.GetHome(), abilityPrefabs.inst.obstMask).collider == null){
					Vector2 boxSize = new Vector2(8,8);
					// A 16 by 16 box around the drag point must also be free of obstacles before
					// committing.
					if (Physics2D.OverlapArea(parent.GetCurrentDragPoint() - boxSize, parent.GetCurrentDragPoint() + boxSize, abilityPrefabs.inst.obstMask) == null){
						parent.aimingPower = this;
						// The AI lands on the enemy's home point, not on its current position.
						targetPos = tryingToReach.GetHome();
						parent.spendingLeft = 0;
						FinishAiming();
					}
			}
		}
	}
}
