/*
 * Breathes a sweeping cone of fire that damages units at fixed intervals. StartAbility fixes the
 * aim, either by leading the nearest target under auto-track or from clickPos. It then launches
 * the caster upward with heavy override gravity, keeping the previous gravity in g. ActUpdate
 * waits until the unit is no longer knocked up, then calls ActualStart and restores g. ActualStart
 * turns the aim back by half the sweep and starts a reused particle object. For one second, each
 * frame turns the flame and hit-tests along it every 0.3 s, and Finish then stops the particles.
 * The AI casts only at a predicted target within reach and in clear line.
 */
using System;
using UnityEngine;

public class flamethrower : ability {
	int damage = 1;
	bool hitYet = false;
	unit hit = null;
	public Vector2 velocity;
	float timer = 0.0f;
	float fullTimer = 0.15f;
	bool pressing = false;
	Vector2 swordOrigin = new Vector2(0.0f,6.0f);
	float currentSpeed = 0.0f;
	float chargeSpeed = 300.0f;
	float acceleration = 3500.0f;
	float smokeTimer = 0.0f;
	float originY = 15.0f;
	float stepTimer = 0.0f;
	float hitVelocity = 0.0f;
	float noDamageTimer = 0.0f;
	float flameTimer = 0.0f;
	float hitTimer = 0.0f;
	float range = 90.0f;
	float radius = 7.0f;
	float angle = 20.0f;
	float initialJump = 200.0f;
	GameObject fireObj;
	float g;
	bool started = false;
	float rumbleTimer = 0.0f;
	float rotateRange = 30.0f;
	public flamethrower() {
		name = "Flamethrower";
		code = 1;
        totalCooldown = 3;
		description = "Unit breaths fire in a direction.";
    }
	/// <summary>
	/// Replaces the constructor's cooldown of 3 with 1.
	/// </summary>
	public override void SetStats(man m) {
		numHits = 1;
		totalCooldown = 1;
	}
	/// <summary>
	/// started is cleared by StartAbility rather than here.
	/// </summary>
	public override void Reset() {
		swordOrigin = new Vector2(0.0f,6.0f);
		hitYet = false;
		hit = null;
		timer = fullTimer;
		smokeTimer = 0.0f;
		autoRadius = 32.0f;
		noDamageTimer = 0.0f;
	}
	public override void CancelAim() {
		SetReticle(0);
		if (reticle != null) {
			reticle.transform.position = new Vector3(-10000, 0, 0);
			reticle.GetComponent<abilityReticle>().parent = null;
		}
	}
	public override void AimUpdate() {
		Vector2 worldPoint = (Vector2)(Camera.main.ScreenToWorldPoint(FInput.mousePosition));
		SetReticle(0);
		if (Vector2.Distance(worldPoint, parent.truePos) > 0.0f) {
			// The reticle sits 300 × 0.15 = 45 units out from the mouth, or at the first obstacle
			// on that line.
			float distance = chargeSpeed * fullTimer;
			if (reticle != null) {
                Vector2 dest = parent.truePos + swordOrigin + (worldPoint - (parent.truePos + swordOrigin)).normalized * distance;
                RaycastHit2D h = Physics2D.Linecast(parent.truePos + swordOrigin, dest, abilityPrefabs.inst.obstMask);
                if (h.collider != null) {
                    dest = h.point;
                }
				reticle.transform.position = tools.RoundVector(dest, -80.0f);
				reticle.GetComponent<abilityReticle>().parent = parent;
				reticle.GetComponent<abilityReticle>().parentDisp = swordOrigin;
			}
        	if (unit.mouseClick && !uiCam.overlapGUI) {
				pressing = true;
			}
			// The same click sets pressing and passes this test, so a click off the GUI confirms
			// the aim at once.
			if (unit.mouseClick && !uiCam.overlapGUI && pressing) {
				velocity = (worldPoint - parent.truePos).normalized;
				if (reticle != null) {
					reticle.transform.position = new Vector3(-10000, 0, 0);
					reticle.GetComponent<abilityReticle>().parent = null;
				}
				FinishAiming();
				pressing = false;
			} else if (unit.mouseClick) {
				pressing = false;
			}
		} else {
			if (reticle != null) {
				reticle.transform.position = new Vector3(-10000, 0, 0);
			}
		}
	}
	/// <summary>
	/// The flame's mouth, 15 units above the unit's position.
	/// </summary>
	Vector2 truePos() {
		return parent.truePos + new Vector2(0.0f, originY);
	}
	public override void StartAbility() {
		if (useAutoTrack) {
			unit closest = FindInAutoCircle(true, false, false);
			if (closest != null) {
				// The lead time is distance divided by 300. A target 150 units away is led by 0.5
				// s of its last-frame velocity.
				Vector2 pred = closest.truePos + (closest.truePos - closest.prevPos) / unit.fdt() * ((closest.truePos - truePos()).magnitude/chargeSpeed);
				velocity = (pred - truePos()).normalized;
			}
		} else {
			velocity = (clickPos - parent.truePos).normalized;
		}
        parent.AddKnockUpVelocity(initialJump);
        camScript.inst.StartRumble(5.0f, 0.5f, 30.0f);
        soundPlayer.PlayFromResources("sounds/lowjump", 1.0f, 1.0f);
		// g keeps the current override gravity so ActUpdate can restore it once the hop ends.
		g = parent.status.GetOverrideGravity();
		parent.status.SetOverrideGravity(1000.0f);
        camScript.inst.StartRumble(2.0f, 0.2f, 30.0f);
		started = false;
	}
	void ActualStart() {
		flameTimer = 1.0f;
		hitTimer = 0.3f;
		if (fireObj == null) {
			fireObj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("flamethrowerFire"), parent.transform.position, Quaternion.identity);
		}
		
		// The sweep starts 15 degrees back (half of rotateRange, which is 30). Turning at 45
		// degrees per second over the 1 s flame, it ends 30 degrees the other way.
		velocity = velocity.Rotate(-rotateRange / 2.0f);
		fireObj.transform.position = parent.truePos + new Vector2(0.0f, originY);
		fireObj.transform.parent = parent.transform;
		fireObj.transform.forward = velocity.normalized;
		foreach (ParticleSystem p in fireObj.GetComponentsInChildren<ParticleSystem>()) {
			p.Clear();
		}
		fireObj.gameObject.SetActive(true);
		foreach (ParticleSystem p in fireObj.GetComponentsInChildren<ParticleSystem>()) {
			p.Play();
		}
        camScript.inst.StartRumble(3.0f, 0.3f, 30.0f);
	}
	public override void ActUpdate() {
		// Until the hop lands, nothing else runs, so the fire starts only once knockedUp clears.
		if (!started) {
			if (parent.status.knockedUp) {
				return;
			}
			ActualStart();
			parent.status.SetOverrideGravity(g);
			started = true;
		}
        camScript.inst.StartRumble(9.0f, 1f, 30.0f);
        soundPlayer.PlaySound(39);
		velocity = velocity.Rotate(unit.fdt() * 90.0f/2.0f);
		fireObj.transform.forward = velocity.normalized;
		flameTimer -= unit.fdt();
		hitTimer -= unit.fdt();
		rumbleTimer -= unit.fdt();
		if (rumbleTimer < 0.0f) {
			camScript.inst.StartRumble(1.25f, 0.6f, 30.0f);
        	soundPlayer.PlaySound(39);
			rumbleTimer = 0.04f;
		}
		// Adding 0.3 carries any overshoot forward. With hitTimer starting at 0.3, about three
		// ticks of 1 damage land, near 0.3, 0.6 and 0.9 s.
		if (hitTimer <= 0.0f) {
			hitTimer += 0.3f;
			// A circle of radius 7 starts 7 units past the mouth and sweeps 83 more, so its centre
			// reaches 90 units out. Each collider's parent unit is damaged, except the caster.
			RaycastHit2D[] hits = Physics2D.CircleCastAll(parent.truePos + new Vector2(0.0f, originY) + velocity.normalized * radius, radius, velocity, range - radius, abilityPrefabs.inst.justHitBoxMask);
			foreach (RaycastHit2D rch in hits) {
				unit u = rch.collider.transform.parent.GetComponent<unit>();
				if (u != null && u != parent) {
					u.Damage(damage, parent, new Vector2(), false);
				}
			}
		}
		if (flameTimer <= 0.0f) {
			Finish();
			return;
		}
	}
	public override void AIEvaluateChild(int queuePoint)
    {
		unit target;
		Vector2 dest = aiTools.TargetForAbility(parent, queuePoint, out target, 5.0f, false);
		if (target == null) {
			return;
		}
		// Re-queries further along the target's queue. For example, moveSpeed 3 at 60 units gives
		// 300 × 3 / (5 × 60) = 3, so it looks at queuePoint + 4.
		dest = aiTools.TargetForAbility(parent, 1 + queuePoint + Mathf.RoundToInt((chargeSpeed * target.moveSpeed)/(5.0f * (dest - parent.GetCurrentDragPoint()).magnitude)), out target, 5.0f, false);
        // The target must be within 72 units (80% of 90) with no obstacle between the mouth and
        // the target.
        if (dest != Vector2.zero && Vector2.Distance(parent.GetCurrentDragPoint(), dest) < range * 0.8f) {
            if (Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0.0f, originY), dest, abilityPrefabs.inst.obstMask).collider == null) {
                Vector2 offset = new Vector2(8.0f, 8.0f);
                parent.aimingPower = this;
				velocity = (dest - (parent.GetCurrentDragPoint() + new Vector2(0.0f, originY))).normalized;
                parent.spendingLeft = 0;
                FinishAiming();
            }
        }
	}
	/// <summary>
	/// fireObj stays parented to the unit, and ActualStart clears and replays it on the next cast.
	/// </summary>
	void Finish() {
		foreach (ParticleSystem p in fireObj.GetComponentsInChildren<ParticleSystem>()) {
			p.Stop();
		}
		parent.FinishActAbility(false);
	}
}
