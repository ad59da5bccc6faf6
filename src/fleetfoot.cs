/*
 * Doubles the unit's remaining movement for this turn and hastens its run. While the unit is
 * moving, it dodges incoming hits with a hop. A click during aiming confirms the cast, records the
 * total spending, and doubles spendingLeft. StartAbility then hops, halves the run frame time and
 * doubles moveSpeed, keeping the old frame time in drawerBaseFrameSpeed. ActUpdate drops kick
 * smoke while the unit moves, and OnDamage turns any hit during movement into a dodge. The AI
 * always casts it.
 */
using UnityEngine;

public class fleetfoot : ability {
	int count = 3;
	float timer = 7.0f;
	float fullTimer = 15.0f;
	float sweetTimer;
	float sweetFullTimer = 1.0f;
	SpriteRenderer sr;
	bool alreadyFired = false;
	float knockBackVelocity = 20.0f;
	float knockUpVelocity = 10.0f;
	SpriteRenderer aura;
	bool acting;
	float multiplier = 2.0f;
	float drawerBaseFrameSpeed;
	unit[] alreadyHit;
	int numHit;
	float rad = 16.0f;
	float smokeTimer = 0.0f;
	public fleetfoot() {
		code = 10;
		name = "Fleetfoot";
		noMoveAfterCast = false;
		description = "Unit doubles movement range and dashes aggressively.";
		count = 3;
		expendsMove = false;
		canUseAbilityAfterward = true;
		noMoveDuringCast = false;
	}
	public override void SetStats(man m) {
		totalCooldown = 2;
		guard = true;
		expendsMove = false;
		canUseAuto = false;
		canUseAdjusted = false;
		noMoveAfterCast = false;
		expendsMove = false;
		canUseAbilityAfterward = true;
	}
	public override void Reset() {
		multiplier = 2.0f;
		ignoreForContinue = true;
		acting = false;
		alreadyFired = false;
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
		noMoveAfterCast = false;
		count = 3;
	}
	public override void CancelAim() {
		sr.GetComponent<Renderer>().enabled = false;
	}
	public override void AimUpdate() {
		sr.GetComponent<Renderer>().enabled = true;
		if (unit.mouseClick && !uiCam.overlapGUI) {
			FinishAiming();
			sr.GetComponent<Renderer>().enabled = false;
			// The total is taken from the spendingLeft value before doubling. With 60 already
			// spent and 40 left, overrideTotalSpending becomes 100 and spendingLeft becomes 80.
			parent.overrideTotalSpending = parent.TotalSpending() + parent.spendingLeft;
			parent.spendingLeft = multiplier * parent.spendingLeft;
		}
	}
	/// <summary>
	/// Casts without any test of targets or position.
	/// </summary>
	public override void AIEvaluateChild(int queuePoint) {
		parent.aimingPower = this;
		FinishAiming();
    }
	public override void StartAbility() {
		parent.status.AddKnockUpVelocity(120.0f);
		drawerBaseFrameSpeed = parent.drawer.runFrameTime;
		// Halving the frame time plays the run animation twice as fast, matching the doubled
		// moveSpeed.
		parent.drawer.runFrameTime = parent.drawer.runFrameTime / multiplier;
		parent.moveSpeed = multiplier * parent.moveSpeed;
	}
	public override void ActUpdate() {
		if (parent.moving) {
			smokeTimer -= Time.deltaTime;
			if (smokeTimer < 0.0f) {
				// Adding a random 0.08 to 0.13 s keeps any overshoot, so puffs come at uneven but
				// steady intervals.
				smokeTimer += UnityEngine.Random.Range(0.08f, 0.13f);
				UnityEngine.Object.Instantiate(abilityPrefabs.inst.kickSmoke, tools.RoundVector(parent.truePos, parent.transform.position.z + 0.5f), abilityPrefabs.inst.kickSmoke.transform.rotation);
			}
		}
	}
	public override unit.DamageReturn OnDamage(int dmg, unit u) {
		if (parent.moving) {
			soundPlayer.PlaySound(33);
			parent.AddKnockUpVelocity(160.0f);
			// The bounce follows the last frame's step. A unit that did not move that frame
			// bounces in a random direction instead, with a push of 30 and a hop of 160.
			Vector2 kbV = parent.truePos - parent.prevPos;
			if (kbV == Vector2.zero) {
				kbV = UnityEngine.Random.insideUnitCircle;
			}
			parent.AddKnockBackVelocity(kbV.normalized * 30.0f);
			parent.overrideToDodge = true;
			return unit.DamageReturn.dodged;
		}
		return unit.DamageReturn.damaged;
	}
}
