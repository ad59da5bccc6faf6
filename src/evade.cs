/*
 * Arms a guard that dodges the first hit from a unit by dashing in a random direction. AimUpdate
 * ends aiming at once and stores a random unit vector in clickPos. StartAbility shows the aura and
 * starts a countdown of about 15 seconds. If a unit hits the caster while acting is set, OnDamage
 * calls StartMove. From then on, ActUpdate hands each frame to MoveUpdate, which accelerates the
 * dash, brakes it, and ends the ability through Finish. If RayTest meets an obstacle first, the
 * dash stops at once and the unit is knocked back.
 */
using System;
using UnityEngine;

public class evade : ability {
	float timer = 7.0f;
	float moveTimer;
	float fullTimer = 15.0f;
	float moveFullTimer = 0.1f;
	float sweetTimer;
	float sweetFullTimer = 1.0f;
	SpriteRenderer sr;
	bool alreadyFired = false;
	float knockBackVelocity = 50.0f;
	float knockUpVelocity = 20.0f;
	SpriteRenderer aura;
	float chargeSpeed = 300.0f;
	float acceleration = 3500.0f;
	bool acting;
	float currentSpeed;
	bool pressing = false;
	Vector2 velocity;
	bool hitYet = false;
	bool moving = false;
	float smokeTimer;
	float stepTimer;
	public evade() {
		name = "Evade";
		description = "Unit dodges next\nattack, in a random\ndirection.";
	}
	public override void SetStats(man m) {
		guard = true;
		totalCooldown = 1;
		canUseAuto = false;
		canUseAdjusted = false;
		moveTimer = moveFullTimer;
		other_formulae = new string[]{"Move during cast if %SPD >= 5"};
		// Below speed 5 the cast blocks later movement and spends the move; Reset clears
		// noMoveAfterCast again.
		noMoveAfterCast = m.speed < 5;
		expendsMove = noMoveAfterCast;
	}
	/// <summary>
	/// Creates the reticle sprite and the aura only on first use. The reticle is re-parented on
	/// every call, to drawBody when the drawer has one and otherwise to the unit's transform. The
	/// aura keeps the parent it was given when it was created.
	/// </summary>
	public override void Reset() {
		moveTimer = moveFullTimer;
		ignoreForContinue = true;
		acting = false;
		alreadyFired = false;
		pressing = false;
        moving = false;
        hitYet = false;
        guard = true;
		if (sr == null) {
			sr = (UnityEngine.Object.Instantiate(abilityPrefabs.inst.spinReticle)).GetComponent<SpriteRenderer>();
			sr.transform.position = parent.transform.position + new Vector3(0.0f, 8.0f, 0.0f);
		}
		if (parent.drawer.drawBody != null) {
			sr.transform.parent = parent.drawer.drawBody;
		} else {
			sr.transform.parent = parent.transform;
		}
		if (aura == null) {
			aura = (UnityEngine.Object.Instantiate(abilityPrefabs.inst.parryAura)).GetComponent<SpriteRenderer>();
			if (parent.drawer.drawBody != null) {
				aura.transform.parent = parent.drawer.drawBody;
			} else {
				aura.transform.parent = parent.transform;
			}
			aura.transform.localPosition = new Vector3(0.0f, 6.0f, 0.0f);
		}
		sr.GetComponent<Renderer>().enabled = false;
		aura.GetComponent<Renderer>().enabled = false;
		code = 19;
		totalCooldown = 1;
		name = "Evade";
		canUseAuto = false;
		canUseAdjusted = false;
		noMoveAfterCast = false;
		description = "Unit dodges next\nattack, in a random\ndirection.";
	}
	public override void CancelAim() {
		sr.GetComponent<Renderer>().enabled = false;
	}
	/// <summary>
	/// Aiming ends in the same frame it starts, with no click needed. The random generator is
	/// reseeded from the current millisecond (0 to 999), and a random unit vector goes into
	/// clickPos for StartMove.
	/// </summary>
	public override void AimUpdate() {
		sr.GetComponent<Renderer>().enabled = true;
		FinishAiming();
		sr.GetComponent<Renderer>().enabled = false;
		UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
		clickPos = UnityEngine.Random.insideUnitCircle.normalized;
	}
	public void StartMove() {
		// StartMove dashes along the random direction held in clickPos.
		velocity = clickPos;
		velocity = velocity.normalized;
		moveTimer = moveFullTimer;
		soundPlayer.PlaySound(33);
		// A direction with y exactly 0 counts as facing down, and one with x exactly 0 counts as
		// facing left.
		if (velocity.y > 0.0f) {
			parent.facingUp = true;
			parent.drawer.currentState = 1;
		} else {
			parent.facingUp = false;
			parent.drawer.currentState = 0;
		}
		if (velocity.x > 0.0f) {
			parent.facingLeft = false;
		} else {
			parent.facingLeft = true;
		}
		parent.drawer.SetDisplacement();
		parent.drawer.stopDisplacing = true;
		parent.drawer.animScale = 4;
		moving = true;
		parent.drawer.crouched = true;
	}
	public override void StartAbility() {
		acting = true;
		timer = fullTimer;
		sweetTimer = sweetFullTimer;
		aura.GetComponent<Renderer>().enabled = true;
	}
	public override void ActUpdate() {
		// Once a dodge has begun, the guard countdown stops and only the dash runs.
		if (moving) {
			MoveUpdate();
			return;
		}
		timer -= unit.fdt();
		sweetTimer -= unit.dt();
		// With fullTimer at 15, a guard that is never hit ends after about 15 seconds of fdt time,
		// without dodging.
		if (timer < 0.0f) {
			timer = 0.0f;
			acting = false;
			aura.GetComponent<Renderer>().enabled = false;
			parent.FinishActAbility(false);
		}
	}
	public void MoveUpdate() {
		if (hitYet) {
			Finish();
			return;
		}
		moveTimer -= unit.fdt();
		// Speed rises only while moveTimer lasts. At 3500 per second it reaches the cap of 300 in
		// about 0.086 s, inside the 0.1 s window. It then falls at the same rate, so a dash that
		// is not blocked ends roughly 0.19 s after it began.
		if (currentSpeed < chargeSpeed && moveTimer > 0.0f) {
			currentSpeed += unit.fdt() * acceleration;
		}
		if (currentSpeed > chargeSpeed) {
			currentSpeed = chargeSpeed;
		}
		// Above 195 (65% of 300), the run animation plays at scale 2.
		if (currentSpeed > chargeSpeed * 0.65f) {
			parent.drawer.animScale = 2;
		} else {
			parent.drawer.animScale = 1;
		}
		smokeTimer -= unit.fdt();
		if (smokeTimer < 0.0f) {
			GameObject smoke = (UnityEngine.Object.Instantiate(abilityPrefabs.inst.kickSmoke));
			smoke.transform.position = tools.RoundVector(UnityEngine.Random.insideUnitCircle * 5.0f + parent.truePos, parent.truePos.y * 0.01f);
			smokeTimer = 0.05f;
		}
		stepTimer -= unit.fdt();
		if (stepTimer < 0.0f) {
			soundPlayer.PlaySound(16);
			stepTimer = 0.16f;
		}
		// The obstacle test runs before the position update, so the dash halts before it carries
		// the unit into a wall.
		if (RayTest(parent.truePos + new Vector2(0.0f, 6.0f))) {
			Finish();
			return;
		}
		parent.truePos += velocity * currentSpeed * unit.fdt();
		if (moveTimer <= 0.0f) {
			currentSpeed -= unit.fdt() * acceleration;
			if (currentSpeed <= 0.0f) {
				Finish();
			}
		}
	}
	bool RayTest(Vector2 origin) {
		// Casts from the unit's position along the dash, for this frame's travel plus a 5-unit
		// margin. The first obstacle hit sets hitYet, pushes the unit back against the dash by 50
		// and up by 70, and returns true.
		RaycastHit2D[] h = Physics2D.RaycastAll(parent.truePos, velocity.normalized, currentSpeed * unit.fdt() + 5.0f, abilityPrefabs.inst.obstMask);
		if (h.Length > 0) {
			for (int i = 0; i < h.Length; i++) {
				hitYet = true;
				parent.AddKnockBackVelocity((-velocity).normalized * 50.0f);
				parent.AddKnockUpVelocity(70.0f);
				return true;
			}
		}
		return false;
	}
	void Finish() {
		parent.drawer.animScale = 1;
		parent.FinishActAbility(false);
		parent.drawer.stopDisplacing = false;
	}
	/// <summary>
	/// Ends the guard and undoes the crouch that StartMove set.
	/// </summary>
	public override void Stop() {
		timer = 0.0f;
		aura.GetComponent<Renderer>().enabled = false;
		parent.drawer.crouched = false;
	}
	public override unit.DamageReturn OnDamage(int dmg, unit attacker) {
		// Only one hit is dodged, because acting is cleared before the dash starts. Damage with a
		// null attacker is taken even while guarding.
		if (acting) {
			if (attacker == null) {
				return unit.DamageReturn.damaged;
			}
			acting = false;
			aura.GetComponent<Renderer>().enabled = false;
			StartMove();
			return unit.DamageReturn.dodged;
		}
		return unit.DamageReturn.damaged;
	}
}
