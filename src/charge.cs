/*
 * Implements a hop-then-charge. The unit first bounces its drawn body up for hopLength seconds,
 * then runs in a line and strikes the first enemy or wall in its path. AimUpdate or
 * AIEvaluateChild sets velocity; StartAbility sets facing, the sword sprite, hop parameters and
 * the starting speed. ActUpdate then drives the hop, the charge and RayTest's hit detection every
 * frame. SetStats derives the range and sets chargeSpeed so that fullTimer seconds at top speed
 * cover it. A hit that is not dodged ends the ability through Finish.
 */
using UnityEngine;

public class charge : ability {

	private bool hitYet;
	private unit hit;
	private unit tracking;

	private Vector2 swordOrigin = new Vector2(0f,6f);

	public Vector2 velocity;

	/// <summary>
	/// Aim direction captured at start; tracking is dropped once the path to the target turns too
	/// far from it.
	/// </summary>
	private Vector2 originalDirection = Vector2.zero;

	private float chargeSpeed = 100f;
	private float acceleration = 550f;

	/// <summary>
	/// Charge duration. Reset adds hopLength to it, so the first 0.3 seconds of the timer are the
	/// hop.
	/// </summary>
	private float fullTimer = 0.8f;
	private float timer;

	private bool pressing;

	private float currentSpeed;

	/// <summary>
	/// After a dodge, hit tests pause for 0.25 seconds so the unit can run past.
	/// </summary>
	private float noDamageTimer;

	private bool startedCharging;

	private float drawBodyBaseHeight;
	private float drawBodyHeight;
	private float drawBodyVelocity;
	private float drawBodyAcceleration;
	
	/// <summary>
	/// The hop's deceleration is set to -v * 2 / hopLength, which is -600 for these values. Upward
	/// speed reaches zero at 0.15 seconds and the body is back near base height at 0.3 seconds,
	/// peaking about 6.75 units up.
	/// </summary>
	private float drawBodyBaseVelocity = 90f;
	private float hopLength = 0.3f;

	private float smokeTimer;

	private float stepTimer;

	public float hitVelocity;

	public charge()
	{
		name = "Charge";
		description = "Unit hops, then \ncharges in a line.";
	}

	public override void SetStats (man m)
	{
		numHits = 1;

		totalCooldown = 1;

		damage = 1 + m.strength/2;
		dmg_formulae = "%STR/2 + 1";

		// Range 2 and speed 3 give 30 + 21 + 100 = 151, so chargeSpeed is 151 / 0.8 = 188.75.
		range = (m.range * 15f) + (m.speed*7) + 100f;
		rng_formulae = "%RNGx15 + %SPDx7+100";

		autoRadius = 28f + m.range*6;
		adj_formulae = "%RNGx6 + 28";

		chargeSpeed = range/fullTimer;
	}

	public override void Reset ()
	{
		swordOrigin = new Vector2(0f,6f);
		hitYet = false;
		hit = null;

		timer = fullTimer + hopLength;

		smokeTimer = 0f;
	}

	public override void CancelAim ()
	{
		SetReticle(0,0,0);
		if(reticle != null)
		{
		}
	}

	public static Vector2 DoAimCast(Vector2 home, Vector2 mousePosition, float range)
	{
		// Returns the point at full range toward the mouse, or the first obstacle point if one is
		// nearer.
		RaycastHit2D hit = Physics2D.Linecast(home, home + (mousePosition - home).normalized * range, (int)abilityPrefabs.inst.obstMask);
		if(hit.collider != null)
		{
			return hit.point;
		}
		else
		{
			return home + (mousePosition - home).normalized * range;
		}
	}

	public override void AimUpdate ()
	{
		Vector2 mousePos = (Vector2)(Camera.main.ScreenToWorldPoint(FInput.mousePosition));

		SetReticle(0,0,0);

		if(Vector2.Distance(mousePos,parent.truePos) > 0f)
		{
			float useRange = chargeSpeed * fullTimer;

			if(reticle != null)
			{
				Vector2 reticleSpot = charge.DoAimCast(parent.truePos, mousePos, useRange);

				reticle.transform.position = tools.RoundVector(reticleSpot, -80f);

				reticle.GetComponent<abilityReticle>().parent = parent;
				reticle.GetComponent<abilityReticle>().parentDisp = swordOrigin;
			}

			if(unit.mouseClick && !uiCam.overlapGUI)
			{
				pressing = true;
			}
			// A click not over the GUI confirms the aim, taking the direction from the unit's
			// position to the mouse.
			if((unit.mouseClick && !uiCam.overlapGUI) && pressing)
			{
				velocity = (mousePos - parent.truePos).normalized;

				if(reticle != null)
				{
				}
				FinishAiming();
				pressing = false;
			}
			else if(unit.mouseClick)
			{
				pressing = false;
			}
		}
		else 
		{
			if(reticle != null)
			{
				reticle.transform.position = new Vector3(-10000f,0f,0f);
			}
		}
	}

	public override void StartAbility ()
	{
		startedCharging = false;
		if(useAutoTrack)
		{
			unit u = FindInAutoCircle(true,false,false,false);
			// The tracked unit is kept so that ActUpdate can steer toward it during the charge.
			tracking = u;
			if(u != null)
			{
				Vector2 useSpot;

				if(u.queuePoints > 2 && u.currentPoint < u.queuePoints)
				{
					useSpot = u.truePos;
				}
				else
				{
					useSpot = u.truePos;
				}
				velocity = (useSpot - parent.truePos).normalized;

				originalDirection = velocity.normalized;

				// hop at nearest time for descending targets
				
				if(u.status.knockedUp)
				{
					if(u.status.knockUpVelocity < 0f)
					{
						if(u.GetDrawBody().localPosition.y < 15f)
						{
							useSpot = u.truePos;
						}
					}
				}

			}
		}
		else
		{
			velocity = (clickPos - parent.truePos).normalized;
		}



		if(velocity.y > 0f)
		{
			parent.facingUp = true;
			parent.drawer.currentState = 1;
		}

		else
		{
			parent.facingUp = false;
			parent.drawer.currentState = 0;
		}

		// Left or right facing follows the sign of the horizontal direction; zero counts as left.
		if(velocity.x > 0f)
		{
			parent.facingLeft = false;
		}
		else
		{
			parent.facingLeft = true;
		}

		parent.drawer.SetDisplacement();
		
		// Fast animation during the hop; ActUpdate lowers it once the charge starts.
		parent.drawer.animScale = 4f;

		SetSword();

		// The hop runs in draw-body space from this base height, so the unit's world position
		// stays put during the hop.
		drawBodyBaseHeight = parent.drawer.drawBody.localPosition.y;
		drawBodyHeight = drawBodyBaseHeight;
		drawBodyVelocity = drawBodyBaseVelocity;
		drawBodyAcceleration = -drawBodyVelocity * (2f/hopLength);

		if(parent.moving)
		{
			currentSpeed = parent.moveSpeed;
		}
		else
		{
			currentSpeed = 0f;
		}
	}

	private void SetSword()
	{
		parent.drawer.wep.transform.localScale = Vector3.one;

		// set dontSetWeapon to TRUE and set to velocity-directional weapon when animating

		parent.drawer.dontSetWeapon = true;
		Sprite newSprite;
		
		if(Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y))
		{
			if(velocity.x > 0f)
			{
				newSprite = abilityPrefabs.inst.chargeWeapons[0];
			}
			else
			{
				newSprite = abilityPrefabs.inst.chargeWeapons[2];
			}
		}
		else
		{
			if(velocity.y > 0f)
			{
				newSprite = abilityPrefabs.inst.chargeWeapons[1];
				
			}
			else
			{
				newSprite = abilityPrefabs.inst.chargeWeapons[3];
			}
		}
		
		parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = newSprite;
	}

	public override void ActUpdate ()
	{
		// Any hit ends the ability on the next update.
		if(hitYet)
		{
			BounceUpdate();
			return;

		}

		timer -= unit.fdt();

		// The timer began at fullTimer + hopLength, so this branch opens once the hop is over.
		if(timer < fullTimer)
		{
			if(!startedCharging)
			{
				startedCharging = true;
			}

			// Pins the body back to its base height for the whole charge.
			drawBodyHeight = drawBodyBaseHeight;
			if(currentSpeed < chargeSpeed && timer > 0f)
			{
				currentSpeed += unit.fdt() * acceleration;
			}
			if(currentSpeed > chargeSpeed)
			{
				currentSpeed = chargeSpeed;
			}
			
			if(currentSpeed > currentSpeed * 0.65f)
			{
				parent.drawer.animScale = 2f;
			}
			else
			{
				parent.drawer.animScale = 1f;
			}
			
			smokeTimer -= unit.fdt();
			if(smokeTimer < 0f)
			{
				GameObject smokey = Object.Instantiate(abilityPrefabs.inst.kickSmoke);

				smokey.transform.position = tools.RoundVector((UnityEngine.Random.insideUnitCircle * 5f) + parent.truePos,parent.truePos.y*0.01f);
				
				smokeTimer = 0.05f;
			}
			
			stepTimer -= unit.fdt();
			
			if(stepTimer < 0f)
			{
				soundPlayer.PlaySound(16);
				stepTimer = 0.16f;
			}
			
			if(RayTest(parent.truePos + new Vector2(0f,6f)))
			{
				Debug.Log ("this");
				parent.drawer.ResetWeapon();
				   
				Finish ();
			}
			else
			{
				// in case of re-target
				Vector2 movementDir = velocity;

				// Steers toward the tracked unit until the angle from the original direction
				// passes 45 degrees or the over-ninety check trips. After that it follows the
				// aimed velocity for the rest of the charge.
				if (tracking != null)
				{

					movementDir = tracking.truePos - parent.truePos;

					if (tools.GetAngleRadians(movementDir.normalized,originalDirection.normalized) > Mathf.PI / 4f || tools.AngleOverNinety(movementDir.normalized,originalDirection.normalized))
					{
						tracking = null;
						movementDir = velocity;


					}

				}


				parent.truePos += movementDir.normalized * currentSpeed * unit.fdt();
				
				if(timer <= 0f)
				{
					currentSpeed -= unit.fdt() * acceleration;
					if(currentSpeed <= 0f)
					{
						Finish();
					}
				}
			}
		}
		else
		{
			// hop up
			drawBodyVelocity += drawBodyAcceleration * unit.fdt();

			drawBodyHeight += drawBodyVelocity * unit.fdt();
		}

		// Written every frame, so the drawer shows the hop arc and then the flat charge.
		parent.drawer.drawBodyHeight = drawBodyHeight;
	}

	private bool RayTest(Vector2 origin)
	{
		if(noDamageTimer > 0f)
		{
			noDamageTimer -= unit.fdt();
			return false;
		}

		// A radius-1 circle is swept along velocity for one frame's travel plus 7.5, which catches
		// targets slightly off the centre line.
		RaycastHit2D[] hitAll = Physics2D.CircleCastAll(parent.truePos,1f,velocity.normalized,currentSpeed * unit.fdt() + 7.5f,(int)abilityPrefabs.inst.obstHitboxMask);
		if(hitAll.Length > 0)
		{
			for(int n = 0; n < hitAll.Length; n++)
			{
				if(hitAll[n].collider == null)
				{
					continue;
				}

				unit u = null;

				if(hitAll[n].collider.transform.parent != null)
				{
					u = hitAll[n].collider.transform.parent.GetComponent<unit>();
				}
				if(u != null && u.team != parent.team)
				{

					// A unit limited to one aggro target ignores every other enemy.
					if(parent.onlyAggro != null && parent.onlyAggro != u)
					{
						continue;
					}
					// Damage lands at once on contact; the hit effect shows only when the result
					// is damaged.
					unit.DamageReturn returned = u.Damage(damage,parent,new Vector2());
					if(returned == unit.DamageReturn.damaged)
					{
						abilityPrefabs.SpawnHitEffect(1,u);
					}
					// On a hit that is not dodged, the target is knocked away and the charger
					// knocked back and up.
					if(returned != unit.DamageReturn.dodged)
					{
						hitYet = true;
						hit = u;
						drawBodyHeight = drawBodyBaseHeight;
						if(u.status != null)
						{
							u.AddKnockBackVelocity((hit.truePos - parent.truePos).normalized * 30f);
							u.AddKnockUpVelocity(35f);
						}
						
						parent.AddKnockBackVelocity((parent.truePos - hit.truePos).normalized * 50f);
						parent.AddKnockUpVelocity(80f);
					}
					else
					{
						// After a dodge the charge carries on, and hit tests are skipped for the
						// next 0.25 seconds.
						noDamageTimer = 0.25f;
						return false;
					}
					
					return true;
				}
				else if(u == null)
				{
					hitYet = true;
					soundPlayer.PlayFromResources("sounds/impact");

					parent.AddKnockBackVelocity((-velocity).normalized * 50f);
					parent.AddKnockUpVelocity(70f);
					drawBodyHeight = drawBodyBaseHeight;

					return true;
				}
			}	
		}
		return false;
	}

	public override void AIEvaluateChild (int queuePoint)
	{
		
	
		unit useUnit;

		Vector2 target = aiTools.TargetForAbility(parent,queuePoint,out useUnit,5f);

		if(useUnit == null)
		{
			return;
		}
		// Re-queries the target at a later queue point scaled by travel time, as in the lunge's
		// AI.
		target = aiTools.TargetForAbility(parent,1 + queuePoint + Mathf.RoundToInt((target - parent.GetCurrentDragPoint()).magnitude*useUnit.moveSpeed / (5f * chargeSpeed)),out useUnit,5f);

		// Unlike the lunge, the AI here accepts the full range of chargeSpeed * fullTimer and
		// checks the path with ClearShot.
		if(target != Vector2.zero && Vector2.Distance(parent.GetCurrentDragPoint(),target) < (chargeSpeed * fullTimer))
		{

			Vector2 targetLine = (target - parent.GetCurrentDragPoint()) + new Vector2(0f,6f);

			if (ClearShot(parent.GetCurrentDragPoint(),target,6f))
				{
					Vector2 margins = new Vector2(8f,8f);

					parent.aimingPower = this;
					
					velocity = (target - parent.GetCurrentDragPoint()).normalized;
					
					parent.spendingLeft = 0f;
					
					FinishAiming();
				}

		}

	}

	private void BounceUpdate()
	{
		// The ability ends straight away on a hit, with no bounce animation of its own.
		Finish();
	}

	private void Finish()
	{
		// Restores the drawer's weapon, animation speed and displacement, and the weapon sprite
		// that SetSword replaced.
		parent.drawer.ResetWeapon();
			
		parent.drawer.animScale = 1f;

		parent.FinishActAbility(false);

		parent.drawer.stopDisplacing = false;

		ResetWeaponSprite();

	}

}
