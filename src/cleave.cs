/*
 * Cleave is a short dash attack. Aiming, by mouse in AimUpdate or by AIEvaluateChild, stores a
 * unit direction in velocity. StartAbility may re-aim at a led auto-track target, then sets facing
 * and the charge sword sprite. ActUpdate moves the unit along velocity each frame, ramping speed
 * up toward chargeSpeed while timer runs and down after it. RayTest, run before each step, ends
 * the dash on the first enemy or obstacle struck, and Finish restores the drawer and weapon sprite
 * before handing back through FinishActAbility.
 */
using UnityEngine;

public class cleave : ability {
    bool hitYet;
    unit hit;
    public Vector2 velocity;
    /// <summary>
    /// timer counts down the accelerating phase and Reset refills it from fullTimer, so the nominal
    /// dash length is 300 * 0.15 = 45 units, the value Reset stores in range.
    /// </summary>
    float timer, fullTimer = 0.15f;
    
    /// <summary>
    /// Offset of the sword above the unit's position; the reticle line and the hit rays start here
    /// rather than at the feet.
    /// </summary>
    Vector2 swordOrigin = new Vector2(0,6);

	float chargeSpeed = 300;
	float acceleration = 3500;
	bool pressing;
	float currentSpeed;
	float smokeTimer, stepTimer, hitVelocity;
	/// <summary>
	/// While positive, RayTest ignores every hit; it is set to 0.5 s after a dodge so the dash can
	/// pass through the dodging unit.
	/// </summary>
	float noDamageTimer;

	public cleave(){
		name = "Cleave";
		code = 1;
		totalCooldown = 4;

		description = "Unit stabs in \na direction,\nnegating all guards\nand defense.";
	}

    public override void SetStats(man m){
        numHits = 1;
        totalCooldown = 4;
        damage = 1 + m.strength/2;
    }
	
	public override void Reset(){
		swordOrigin = new Vector2(0,6);
		hitYet = false;
		hit = null;
		timer = fullTimer;
		smokeTimer = 0;
		autoRadius = 32;
		noDamageTimer = 0;

		range = chargeSpeed*fullTimer;
	}

	public override void CancelAim(){
		SetReticle(0,0);
		if (reticle != null){
			reticle.transform.position = new Vector3(-10000,0,0);
			reticle.GetComponent<abilityReticle>().parent = null;
		}
	}
	

	public override void AimUpdate(){
		Vector2 mouse = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);

		SetReticle(0,0);
	
		// Aiming only proceeds when the mouse is off the unit's exact position, since the
		// direction is a normalized offset.
		if (Vector2.Distance(mouse, parent.truePos) > 0){

			float adjustedRange = chargeSpeed * fullTimer;
	
			if (reticle != null){
				// check if an obstacle is hit
				Vector2 aim = parent.truePos + swordOrigin + (mouse - (parent.truePos + swordOrigin)).normalized * adjustedRange;
				// The reticle shows the full 45-unit dash from the sword origin, pulled back to
				// the first obstacle on that line.
				RaycastHit2D obstHit = Physics2D.Linecast(parent.truePos + swordOrigin, aim, abilityPrefabs.inst.obstMask);
				if (obstHit.collider != null){
					aim = obstHit.point;
				}
				reticle.transform.position = tools.RoundVector(aim, -80f);
				reticle.GetComponent<abilityReticle>().parent = parent;
				reticle.GetComponent<abilityReticle>().parentDisp = swordOrigin;
			}
				 
			if (unit.mouseClick && !uiCam.overlapGUI){
				pressing = true;
			}
			if (unit.mouseClick && !uiCam.overlapGUI && pressing){
				// The stored direction runs from the unit's feet to the mouse, not from the sword
				// origin the reticle uses.
				velocity = (mouse - parent.truePos).normalized;
				if (reticle != null){
					reticle.transform.position = new Vector3(-10000, 0, 0);
					reticle.GetComponent<abilityReticle>().parent = null;
				}
				FinishAiming();
				pressing = false;
			}
			else if (unit.mouseClick){
				pressing = false;
			}
		}
		else if (reticle != null){ //get rid of the data
			reticle.transform.position = new Vector3(-10000, 0, 0);
		}
	}

	public override void StartAbility(){
		// decide if an automatic track happens
		if (useAutoTrack){
			unit foundTarget = FindInAutoCircle(true);
			if (foundTarget != null){
				// lead the target
				Vector2 leaded = foundTarget.truePos + (foundTarget.truePos - foundTarget.prevPos)/unit.fdt() * ((foundTarget.truePos - parent.truePos).magnitude/chargeSpeed);
				// (truePos - prevPos)/fdt is the target's velocity, scaled by the time to cover
				// the current distance at chargeSpeed. A target moving 2 units per frame at fdt
				// 1/60 is doing 120 units/s; at 60 units away that time is 0.2 s, so the aim moves
				// 24 units ahead. If no target is found, velocity keeps the value set while
				// aiming.
				velocity = (leaded - parent.truePos).normalized;
			}
		}
		else {
			velocity = (clickPos - parent.truePos).normalized;
		}
		soundPlayer.PlaySound(25);
		// Facing follows the sign of each component; a zero component counts as facing down and
		// left.
		if (velocity.y > 0){
			parent.facingUp = true;
			parent.drawer.currentState = 1;
		}
		else{
			parent.facingUp = false;
			parent.drawer.currentState = 0;
		}
		if (velocity.x > 0){
			parent.facingLeft = false;
		}
		else{
			parent.facingLeft = true;
		}
		parent.drawer.SetDisplacement();
		parent.drawer.stopDisplacing = true;
		parent.drawer.animScale = 4;

		if (GetParentMan().currentWeapon != null){
			SetSword();
		}

		if (parent.moving){
			// A unit that is already moving starts the dash at its walk speed instead of from
			// rest.
			currentSpeed = parent.moveSpeed;
		}
		else{
			currentSpeed = 0;
		}
	}

	void SetSword(){
		parent.drawer.wep.transform.localScale = Vector3.one;
		parent.drawer.dontSetWeapon = true;
		Sprite wep;
		// The sprite follows the dominant axis: index 0 right, 2 left, 1 up, 3 down; when |x|
		// equals |y| the vertical branch is taken.
		if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y)){
			if (velocity.x > 0){
				wep = abilityPrefabs.inst.chargeWeapons[0];
			}
			else{
				wep = abilityPrefabs.inst.chargeWeapons[2];
			}
		}
		else{
			if (velocity.y > 0){
				wep = abilityPrefabs.inst.chargeWeapons[1];
			}
			else{
				wep = abilityPrefabs.inst.chargeWeapons[3];
			}
		}
		parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = wep;
	}

	public override void ActUpdate(){
		// A hit registered by RayTest on the previous frame ends the dash at the start of this
		// one.
		if (hitYet){
			Finish();
			return;
		}

		timer -= unit.fdt();
		// At 3500 units/s², speed climbs from rest to the 300 cap in about 0.086 s, inside the
		// 0.15 s timer.
		if (currentSpeed < chargeSpeed && timer > 0){
			currentSpeed += unit.fdt()*acceleration;
		}
		if (currentSpeed > chargeSpeed){
			currentSpeed = chargeSpeed;
		}
		// The animation switches to the faster scale above 195 units/s, which is 0.65 of
		// chargeSpeed.
		if (currentSpeed > chargeSpeed * 0.65f){
			parent.drawer.animScale = 2;
		}
		else{
			parent.drawer.animScale = 1;
		}

		smokeTimer -= unit.fdt();
		if (smokeTimer < 0){
			GameObject spawned = (GameObject)Object.Instantiate(abilityPrefabs.inst.kickSmoke);
			spawned.transform.position = tools.RoundVector(Random.insideUnitCircle * 5 + parent.truePos, parent.truePos.y * 0.01f);
			smokeTimer = 0.05f;
		}

		stepTimer -= unit.fdt();
		if (stepTimer < 0){
			soundPlayer.PlaySound(16);
			stepTimer = 0.16f;
		}

		// Collision is tested before moving, so a hit stops the unit before it steps past the
		// target.
		if (RayTest(parent.truePos + new Vector2(0, 6))){
			Finish();
			return;
		}
		parent.truePos += velocity * currentSpeed * unit.fdt();

		// Once timer runs out, speed falls at the same rate, so from 300 the unit glides for about
		// another 0.086 s before Finish.
		if (timer <= 0){
			currentSpeed -= unit.fdt() * acceleration;
			if (currentSpeed <= 0){
				Finish();
			}
		}
	}

	bool RayTest(Vector2 origin){

		if (noDamageTimer > 0){
			noDamageTimer -= unit.fdt();
			return false;
		}

		RaycastHit2D[] hits;

		// The ray length is this frame's travel plus 5, so nothing between the current and next
		// position is skipped.
		hits = Physics2D.RaycastAll(parent.truePos + swordOrigin, velocity.normalized, currentSpeed * unit.fdt() + 5, abilityPrefabs.inst.obstHitboxMask);

		if (hits.Length > 0){
			for (int i=0; i<hits.Length; i++){
				// Hitbox colliders are expected to be children of a unit; parentless ones are
				// skipped.
				if (hits[i].collider == null || hits[i].collider.transform.parent == null){
					continue;
				}
				unit hit = hits[i].collider.transform.parent.GetComponent<unit>();
				// With onlyAggro set, every other collider, obstacles included, is ignored.
				if (parent.onlyAggro != null && parent.onlyAggro != hit){
					continue;
				}
				// Same-team units match neither branch and the loop moves on; the first enemy or
				// obstacle decides the result.
				if (hit != null && hit.team != parent.team){
					hit.defenseCleaved = true;
					ability usingPower = hit.usingPower;
					// A target that is guarding has its guard ability ended before the damage is
					// applied.
					if (usingPower != null && usingPower.guard){
						hit.FinishActAbility(false);
					}
					var result = hit.Damage(damage, parent, velocity, true);
					if (result == unit.DamageReturn.damaged){
						abilityPrefabs.SpawnHitEffect(1, hit);
					}
					// Any result except a dodge counts as a hit: the target is pushed 20 away, and
					// the caster recoils 40 back and 70 up.
					if (result != unit.DamageReturn.dodged){
						hitYet = true;
						this.hit = hit;
						// give knockback impulses
						hit.AddKnockBackVelocity((this.hit.truePos - parent.truePos).normalized * 20);
						parent.AddKnockBackVelocity((parent.truePos - this.hit.truePos).normalized * 40);
						parent.AddKnockUpVelocity(70);
					}
					else{
						noDamageTimer = 0.5f;
						return false;
					}
					return true;
				}
				// A collider without a unit is treated as an obstacle; it takes the damage through
				// HitObstacle and the caster bounces 50 back against the dash direction.
				if (hit == null){ // obstacle case
					HitObstacle(hits[i].collider.gameObject, damage);
					hitYet = true;
					parent.AddKnockBackVelocity((-velocity).normalized * 50);
					parent.AddKnockUpVelocity(70);
					return true;
				}
			}
		}

		return false;
	}

	public override void AIEvaluateChild(int queuePoint){ // this AI tries to target a charge attack at an enemy's projected current location
		unit targetUnit;
		Vector2 evaluatedTarget = aiTools.TargetForAbility(parent, queuePoint, out targetUnit, 5);
		if (targetUnit == null){
			return;
		}
		// Re-targets further along the queue by a lookahead that grows with the target's speed and
		// with distance.
		evaluatedTarget = aiTools.TargetForAbility(parent, 1 + queuePoint + Mathf.RoundToInt((evaluatedTarget - parent.GetCurrentDragPoint()).magnitude * targetUnit.moveSpeed/(5*chargeSpeed)), out targetUnit, 5);
		// calculate range
		if (evaluatedTarget != Vector2.zero && Vector2.Distance(parent.GetCurrentDragPoint(), evaluatedTarget) < chargeSpeed * fullTimer * 0.8f){
			// The AI commits only when the projected point is within 36 units (0.8 of the 45-unit
			// dash) and the line from 6 above the drag point is clear. For example, 40 units away
			// with moveSpeed 75 gives a lookahead of round(40*75/1500) = 2, so the point at
			// queuePoint + 3 is used.
			if (Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0,6), evaluatedTarget, abilityPrefabs.inst.obstMask).collider == null){
					parent.aimingPower = this;
					velocity = (evaluatedTarget - parent.GetCurrentDragPoint()).normalized;
					parent.spendingLeft = 0;
					FinishAiming();
			}
		}
	}

	void Finish(){
		// Undoes the drawing state set in StartAbility and swaps the charge sprite back to the
		// normal weapon sprite.
		parent.drawer.animScale = 1;
		parent.FinishActAbility(false);
		parent.drawer.stopDisplacing = false;

		if (GetParentMan().currentWeapon != null){
			parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetWeapon(false, false, GetParentMan().currentWeapon.wepType);
		}
	}
}
