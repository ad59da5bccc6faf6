/*
 * Implements a charge ability. The aim step fixes a direction in velocity, and StartAbility sets a
 * shortened timer, the facing and an optional tracked unit. ActUpdate then speeds the unit along
 * that direction each frame until the timer runs out, and Fire throws a lance projectile; the
 * ability ends on the next update. AIEvaluateChild aims for computer units by leading a target
 * along its queued path and calling FinishAiming directly. velocity holds the aimed direction,
 * while newDirection holds the direction actually travelled each frame, which Fire reuses.
 */
using UnityEngine;

public class interceptor : ability {

	private bool hitYet = false;
	private unit hit;
	private unit tracking;
	public Vector2 velocity;

	public float hitVelocity;

	private bool alreadyFired = false;
	private float timer;
	private bool pressing;
	private float currentSpeed;
	private Vector2 newDirection;
	private float noDamageTimer;
	private bool b;

	Vector2 originalDirection = Vector2.zero;

	float fullTimer = 1f;

	float drawBodyBaseHeight;
	float drawBodyHeight;
	float drawBodyVelocity;
	float drawBodyAcceleration;
	float smokeTimer;
	float stepTimer;
	/// <summary>
	/// Point six units above truePos where the aim casts and RayTest start; the reticle is given
	/// the same offset as parentDisp.
	/// </summary>
	Vector2 swordOrigin = new Vector2 (0f, 6f);

	public interceptor () {
		code = 4;
		totalCooldown = 3;
		name = "Interceptor";
		description = "Unit throws a crippling projectile to stop units in their tracks.";
		firesOver = true;
	}

	/// <summary>
	/// Overrides the constructor's cooldown of 3 with 2, and sets damage equal to the unit's
	/// strength.
	/// </summary>
	public override void SetStats(man m) {
		numHits = 1;
		totalCooldown = 2;
		damage = m.strength;
		firesOver = true;
	}

	float chargeSpeed = 170f;
	float acceleration = 750f;
	float drawBodyBaseVelocity = 90f;
	float hopLength = 0.3f;

	public override void Reset(){
		swordOrigin = new Vector2 (0f, 6f);
		hitYet = false;
		hit = null;
		// With chargeSpeed 170, fullTimer is 50 / 170 ≈ 0.294 s, the time to cover 50 units at
		// full speed; adding the 0.3 s hop makes timer about 0.594 s.
		fullTimer = 50f / chargeSpeed;
		timer = fullTimer + hopLength;
		smokeTimer = 0f;

		autoRadius = 48f;
		range = 200f;
	}
	public override void CancelAim(){
		SetReticle (0, 0f, 0);
	}

	float shotVelocity = 280f;

	public override void AimUpdate(){
		Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint (FInput.mousePosition);
		firesOver = true;
		// The second range starts each frame at 50 and is shortened only when an obstacle is
		// closer than that.
		SetReticle (0, 0f, 0);
		reticle.GetComponent<abilityReticle>().secondRange = 50f;
		if (Vector2.Distance (mousePos, parent.truePos) > 0f) {
			float d = range;
			if (reticle != null) {
				// The candidate end point lies range (200) units from the sword origin toward the
				// mouse.
				Vector2 movePoint = parent.truePos + swordOrigin + (mousePos - (parent.truePos + swordOrigin)) .normalized * d;

				RaycastHit2D hit = Physics2D.Linecast (parent.truePos + swordOrigin, movePoint, abilityPrefabs.inst.obstMask);
				float distObs = 50f;
				float offset = 0f;
				if (hit.collider != null) {
					// distObs is measured from truePos, not from the sword origin. A wall at 30
					// gives an offset of -20, a 180-unit line and a second range of 30.
					distObs = (hit.point - parent.truePos).magnitude;
					if (distObs < 50f) {
						offset = distObs - 50f;
					reticle.GetComponent<abilityReticle>().secondRange = distObs;

					}
				}
				if (offset < 0f) {
					movePoint = parent.truePos + swordOrigin + (mousePos - (parent.truePos + swordOrigin)) .normalized * (d + offset);
				}

				// A second cast against justObstMask then clips the line at the first such
				// obstacle it meets.
				RaycastHit2D hit2 = Physics2D.Linecast (parent.truePos + swordOrigin, movePoint, abilityPrefabs.inst.justObstMask);
				if (hit2.collider != null) {
					movePoint = hit2.point;
				}

				reticle.transform.position = tools.RoundVector (movePoint, -80f);
				reticle.GetComponent<abilityReticle> ().parent = parent;
				reticle.GetComponent<abilityReticle>().parentDisp = swordOrigin;
			}
			// pressing is set and tested in the same frame, so a single click outside the GUI
			// commits the aim; a click over the GUI only clears pressing.
			if (unit.mouseClick == true && !uiCam.overlapGUI) {
				pressing = true;
			}
			if (unit.mouseClick == true && !uiCam.overlapGUI && pressing == true) {
				// The committed direction is taken from truePos, not from the sword origin the
				// reticle used.
				velocity = (mousePos - parent.truePos).normalized;
				FinishAiming ();
				pressing = false;
			} else if (unit.mouseClick == true) {
				pressing = false;
			}
		} else {
			if (reticle != null) {
				reticle.transform.position = new Vector3 (-10000f, 0f, 0f);
			}
		}
	}
	public override void StartAbility(){
		alreadyFired = false;
		b = false;
		fullTimer = 50f / chargeSpeed;
		timer = fullTimer + hopLength;
		// The charge phase gets half of fullTimer plus hopLength, about 0.297 s.
		timer = timer/2f;
		if (useAutoTrack == true) {
			// The nearest valid unit in the auto circle becomes tracking, and velocity and
			// originalDirection point at its current position. If none is found, tracking is null
			// and velocity keeps the aimed value.
			unit autoTrackUnit = FindInAutoCircle (true,false,false,false);
			tracking = autoTrackUnit;
			if (autoTrackUnit != null) {
				Vector2 p;
				if (autoTrackUnit.queuePoints > 2 && autoTrackUnit.currentPoint < autoTrackUnit.queuePoints) {
					p = autoTrackUnit.truePos;
				} else {
					p = autoTrackUnit.truePos;
				}
				velocity = (p - parent.truePos).normalized;
				originalDirection = velocity.normalized;

				if (autoTrackUnit.status.knockedUp && autoTrackUnit.status.knockUpVelocity < 0f) {
					if (autoTrackUnit.GetDrawBody ().localPosition.y < 15f) {
						p = autoTrackUnit.truePos;
					}
				}
			}
		} else {
			velocity = (clickPos - parent.truePos).normalized;
		}
		// Facing follows the sign of each component; a zero y counts as down and a zero x as left.
		if (velocity.y > 0f){
			parent.facingUp = true;
			parent.drawer.currentState = 1;
		} else {
			parent.facingUp = false;
			parent.drawer.currentState = 0;
		}
		if (velocity.x > 0f){
			parent.facingLeft = false;
		} else {
			parent.facingLeft = true;
		}
		parent.drawer.SetDisplacement ();
		parent.drawer.animScale = 4f;
		if (GetParentMan ().currentWeapon != null) {
			SetSword ();
		}
		// The acceleration is chosen so a hop that starts at 90 upward returns to base after
		// hopLength: 90 / 600 = 0.15 s up and 0.15 s down.
		drawBodyBaseHeight = parent.drawer.drawBody.localPosition.y;
		drawBodyHeight = drawBodyBaseHeight;
		drawBodyVelocity = drawBodyBaseVelocity;
		drawBodyAcceleration = - drawBodyVelocity * (2f / hopLength);
		// A unit that is already moving starts the charge at its move speed instead of from rest.
		if (parent.moving == true) {
			currentSpeed = parent.moveSpeed;
		} else {
			currentSpeed = 0f;
		}
	}

	/// <summary>
	/// Picks one of four sprites by the dominant axis of velocity: 0 right, 2 left, 1 up, 3 down.
	/// When |x| equals |y|, the vertical pair is used.
	/// </summary>
	private void SetSword(){
		parent.drawer.wep.transform.localScale = Vector3.one;
		parent.drawer.dontSetWeapon = true;
		Sprite dirtyImage;
		if (Mathf.Abs (velocity.x) > Mathf.Abs (velocity.y)){
			if (velocity.x > 0f){
				dirtyImage = abilityPrefabs.inst.chargeWeapons[0];
			} else {
				dirtyImage = abilityPrefabs.inst.chargeWeapons[2];
			}
		} else {
			if (velocity.y > 0f){
				dirtyImage = abilityPrefabs.inst.chargeWeapons[1];
			} else {
				dirtyImage = abilityPrefabs.inst.chargeWeapons[3];
			}
		}
		parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = dirtyImage;
	}

	public override void ActUpdate(){
		timer -= unit.fdt ();
		if (alreadyFired == false) {
			if (b == false) {
				b = true;
			}
			drawBodyHeight = drawBodyBaseHeight;
			// Speed rises by 750 per second only while timer is positive and is capped at 170.
			// From rest the cap is reached after about 0.23 s, before the 0.297 s charge ends.
			if (currentSpeed < chargeSpeed && timer > 0f) {
				currentSpeed += unit.fdt () * acceleration;
			}

			if (currentSpeed > chargeSpeed) {
				currentSpeed = chargeSpeed;
			}

			// Above 0.65 of charge speed, about 110.5, the animation runs at scale 2.
			if (currentSpeed > chargeSpeed * 0.65f) {
				parent.drawer.animScale = 2f;
			} else {
				parent.drawer.animScale = 1f;
			}
			smokeTimer -= unit.fdt ();

			// These timers give a smoke puff at most every 0.05 s and a step sound at most every
			// 0.16 s.
			if (smokeTimer < 0f) {
				GameObject smoke = Object.Instantiate (abilityPrefabs.inst.kickSmoke) as GameObject;
				smoke.transform.position = tools.RoundVector ((Random.insideUnitCircle * 5f) + parent.truePos, parent.truePos.y * 0.01f);
				smokeTimer = 0.05f;
			}

			stepTimer -= unit.fdt ();
			if (stepTimer < 0f) {
				soundPlayer.PlaySound (16);
				stepTimer = 0.16f;
			}

			newDirection = velocity;

			// Homing follows the tracked unit, but drops it for the rest of the charge once the
			// direction strays more than 45 degrees from originalDirection or AngleOverNinety is
			// true. Movement then continues along velocity.
			if (tracking != null) {
				newDirection = (tracking.truePos - parent.truePos).normalized;
				if (tools.GetAngleRadians(newDirection, originalDirection) > Mathf.PI / 4f || tools.AngleOverNinety(newDirection, originalDirection) == true){
					tracking = null;
					newDirection = velocity;
				}
			}

			parent.truePos += newDirection.normalized * currentSpeed * unit.fdt ();

			// After Fire, timer is already at or below zero and is lowered twice more per frame,
			// so the ability ends on the very next update.
			if (timer <= 0f) {
				Fire ();
			}
		} else {
			timer -= unit.fdt ();
			if (timer <= 0f) {
				parent.FinishActAbility (false);
				ResetWeaponSprite ();
			}
		}
		parent.drawer.drawBodyHeight = drawBodyHeight;
	}

	/// <summary>
	/// Knocks the user forward by 100 along the final direction and up by 45. The lance takes speed
	/// 280 plus the user's damage, team and tracked unit, and its rangeOut of 150 is set after
	/// OverrideStart.
	/// </summary>
	private void Fire(){
		parent.AddKnockUpVelocity (45f);
		parent.AddKnockBackVelocity (newDirection.normalized * 100f);
		soundPlayer.PlaySound (19);
		camScript.inst.doRumble (2f, 0.35f);
		alreadyFired = true;
		GameObject g = Object.Instantiate (Resources.Load ("interceptorLance")) as GameObject;
		g.GetComponent<arrow> ().velocity = newDirection.normalized * shotVelocity;
		g.GetComponent<arrow> ().truePos = parent.truePos;
		g.GetComponent<arrow> ().team = parent.team;
		g.GetComponent<arrow> ().damage = damage;
		g.GetComponent<arrow> ().parent = parent;
		g.GetComponent<arrow> ().tracking = tracking;
		g.GetComponent<arrow> ().OverrideStart ();
		g.GetComponent<arrow> ().rangeOut = 150f;
	}

	/// <summary>
	/// Casts from the sword origin along velocity for this frame's travel plus 5 units and acts on
	/// the first enemy unit or non-unit collider it finds; allied units and colliders without a
	/// parent transform are skipped. A hit that is not dodged bounces the two apart and returns
	/// true. A dodge returns false and blocks further checks for 0.5 s, counted down on later
	/// calls.
	/// </summary>
	bool RayTest(Vector2 origin){
		if (noDamageTimer > 0f) {
			noDamageTimer -= unit.fdt ();
			return false;
		}

		RaycastHit2D[] hits = Physics2D.RaycastAll (parent.truePos + swordOrigin, velocity.normalized, (currentSpeed * unit.fdt ()) + 5f, abilityPrefabs.inst.obstHitboxMask);
		if (hits.Length > 0) {
			for (int i = 0; i < hits.Length; i++) {
				if (hits [i].collider == null || hits [i].collider.transform.parent == null) {
					continue;
				}
				unit h = hits [i].collider.transform.parent.GetComponent<unit> ();
				if (h != null && h.team != parent.team) {
					// With onlyAggro set, every enemy other than that one is passed over.
					if (parent.onlyAggro != null && parent.onlyAggro != h) {
						continue;
					}
					unit.DamageReturn r = h.Damage (damage, parent, new Vector2 (), false);
					if (r == unit.DamageReturn.damaged) {
						abilityPrefabs.SpawnHitEffect (1, h);
					}
					if (r != unit.DamageReturn.dodged) {
						hitYet = true;
						hit = h;
						drawBodyHeight = drawBodyBaseHeight;
						if (h.status != null) {
							hit.AddKnockBackVelocity ((hit.truePos - parent.truePos).normalized * 20f);
						}
						parent.AddKnockBackVelocity ((parent.truePos - hit.truePos).normalized * 40f);
						parent.AddKnockUpVelocity (70f);
					} else {
						noDamageTimer = 0.5f;
						return false;
					}
					return true;
				} else if (h == null) {
					// A collider whose parent has no unit counts as a wall: the user bounces back
					// against velocity by 50 and up by 70.
					hitYet = true;
					parent.AddKnockBackVelocity ((-velocity).normalized * 50f);
					parent.AddKnockUpVelocity (70f);
					drawBodyHeight = drawBodyBaseHeight;
					return true;
				}
			}
		}
		return false;
	}

	public override void AIEvaluateChild(int queuePoint){
		unit u;
		Vector2 p = aiTools.TargetForAbility (parent, queuePoint, out u, 5f, false);
		// The first lookup only confirms that a target exists at this queue point.
		if (u == null) {
			return;
		}
		// Second lookup further along the queue, to lead a moving target: the step offset grows
		// with the target's speed and with the distance the charge must travel.
		p = aiTools.TargetForAbility (parent, 1 + queuePoint + Mathf.RoundToInt ((p - parent.GetCurrentDragPoint()).magnitude * u.moveSpeed / ((5f) * chargeSpeed)), out u, 5f, false);
		// Example of the lead: for a target 100 units from the drag point moving at 85, the offset
		// is round(100 × 85 / 850) = 10, so the point at queuePoint + 11 is used. A zero result
		// means no point. The aim is committed only when the point is within range and the line
		// from six units above the drag point is clear.
		if (p != Vector2.zero && Vector2.Distance (parent.GetCurrentDragPoint (), p) < range) {
			if (Physics2D.Linecast (parent.GetCurrentDragPoint () + new Vector2 (0, 6f), p, abilityPrefabs.inst.obstMask).collider == null) {
					parent.aimingPower = this;
					velocity = (p - parent.GetCurrentDragPoint ()).normalized;
					parent.spendingLeft = 0f;
					FinishAiming ();
			}
		}
	}

	/// <summary>
	/// Moves along velocity at currentSpeed while integrating the body's hop. Once the body drops
	/// below its base height, it spawns two smoke puffs, snaps back to base and calls Finish.
	/// </summary>
	void BounceUpdate(){
		parent.truePos += velocity * currentSpeed * unit.fdt ();
		drawBodyVelocity += drawBodyAcceleration * unit.fdt ();
		drawBodyHeight += drawBodyVelocity * unit.fdt ();
		if (drawBodyHeight < drawBodyBaseHeight) {
			GameObject smoke = Object.Instantiate (abilityPrefabs.inst.kickSmoke) as GameObject;
			smoke.transform.position = tools.RoundVector ((Random.insideUnitCircle * 7f) + parent.truePos, parent.truePos.y * 0.01f);
			smoke = Object.Instantiate (abilityPrefabs.inst.kickSmoke) as GameObject;
			smoke.transform.position = tools.RoundVector ((Random.insideUnitCircle * 7f) + parent.truePos, parent.truePos.y * 0.01f);
			drawBodyHeight = drawBodyBaseHeight;
			Finish ();
		}
		parent.drawer.drawBody.localPosition = tools.RoundVector (new Vector2 (0f, drawBodyHeight), 0f);
	}


	/// <summary>
	/// Restores the animation scale, displacement and weapon sprite after FinishActAbility.
	/// </summary>
	private void Finish(){
		parent.drawer.animScale = 1f;
		parent.FinishActAbility (false);
		parent.drawer.stopDisplacing = false;
		ResetWeaponSprite ();
	}
}
