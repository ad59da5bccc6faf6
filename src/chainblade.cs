/*
 * Implements a lunge that dashes the parent unit in the aimed direction. When it strikes an enemy,
 * the unit is hidden and hops from victim to nearby victim, then damages every victim at once.
 * AimUpdate (player) or AIEvaluateChild (AI) sets velocity and calls FinishAiming. StartAbility
 * then sets facing, the sword sprite and the starting speed, and ActUpdate runs every frame. While
 * not chaining, ActUpdate accelerates and moves the unit and calls RayTest; an enemy hit switches
 * it to chain mode, where a timer steps through FindChainTarget results stored in victims. Reset
 * must run before each use because it reallocates victims and clears the chain state.
 */
using UnityEngine;

public class chainblade : ability {

	private bool hitYet;
	private unit hit;

	/// <summary>
	/// Offset from the unit's position to the sword; aim lines and hit rays start here rather than
	/// at the feet.
	/// </summary>
	private Vector2 swordOrigin = new Vector2(0f,6f);

	public Vector2 velocity;

	public int damage = 8;

	/// <summary>
	/// Top lunge speed. The same acceleration ramps speed up during the powered phase and brakes it
	/// afterwards, so with 500 and 9500 full speed is reached in about 0.053 seconds.
	/// </summary>
	private float chargeSpeed = 500f;
	private float acceleration = 9500f;

	/// <summary>
	/// Length of the powered phase; the aim reticle range is chargeSpeed * fullTimer, 500 * 0.15 =
	/// 75 units.
	/// </summary>
	private float fullTimer = 0.15f;

	private float timer;

	private bool pressing;

	private float currentSpeed;

	/// <summary>
	/// Delay between chain hops; after the final hop it is quadrupled to 0.4 seconds before damage
	/// lands.
	/// </summary>
	private float fullChainTimer = 0.1f;
	private bool chaining;
	/// <summary>
	/// Units struck, in hit order. numVictims counts the filled slots, and FindChainTarget skips
	/// listed units, so no unit is struck twice in one use.
	/// </summary>
	private unit[] victims;
	private int numVictims;

	/// <summary>
	/// Direction from the previous victim to the current one; Exit uses it to place the unit past
	/// the last victim and push it onward.
	/// </summary>
	private Vector2 currentChainDirection = Vector2.one;

	private float chainTimer;
	private float chainRange = 48f;
	private float exitVelocity = 95f;
	private float exitUpVelocity = 25f;

	private unit nextVictim;

	private float smokeTimer;

	private float stepTimer;

	public float hitVelocity;

	/// <summary>
	/// Overwritten with numHits in Reset, so SetStats' value of 2 is what caps the chain.
	/// </summary>
	public int maxVictims = 2;

	public chainblade()
	{
		code = 16;
		totalCooldown = 0;

		name = "Chainblade";
		description = "Unit lunges. Upon hit, can chain to another nearby enemy.";
	}

	public override void SetStats (man m)
	{
		totalCooldown = 3;

		numHits = 2;
		// Integer division: strength 5 gives 1 + 2 = 3 damage.
		damage = 1 + m.strength/2;
	}

	public override void Reset ()
	{
		swordOrigin = new Vector2(0f,6f);
		hitYet = false;
		hit = null;

		timer = fullTimer;

		smokeTimer = 0f;

		// Keeps each victim's hit at 1 damage or more.
		if(damage <= 0)
		{
			damage = 1;
		}

		numVictims = 0;
		// Fixed capacity of 45; the chain stops at maxVictims, which stays far below this with the
		// shown stats.
		victims = new unit[45];
		chaining = false;

		nextVictim = null;

		autoRadius = 32f;

		maxVictims = numHits;
	}

	public override void CancelAim ()
	{
		SetReticle(0,0,0);
		if(reticle != null)
		{
			// Moving the reticle far off-screen hides it, and clearing its parent stops it
			// following the unit.
			reticle.transform.position = new Vector3(-10000f,0f,0f);

			reticle.GetComponent<abilityReticle>().parent = null;
		}
	}

	public void SlashEffect(unit victim, Vector2 direction)
	{
		// A burst is placed at the victim's drawBody, or 7 units up if it has none, and parented
		// there so it moves with the victim.
		GameObject hitEffect = Object.Instantiate(abilityPrefabs.inst.midBurst);
		Vector2 effectOrigin = new Vector2(0f,7f);
		if(victim.transform.Find("drawBody") != null)
		{
			effectOrigin = victim.transform.Find("drawBody").transform.localPosition;
		}

		hitEffect.transform.position = tools.RoundVector(victim.truePos + effectOrigin, -50f);

		hitEffect.transform.parent = victim.transform;

		if(victim.transform.Find("drawBody") != null)
		{
			hitEffect.transform.parent = victim.transform.Find("drawBody");
		}
		
		soundPlayer.PlaySound(9);

		Vector2 random = UnityEngine.Random.insideUnitCircle.normalized;

		int total = 10;

		// Ten sparks are laid along one random line through the victim at offsets 2 * (n - 5),
		// from -10 to +8. Their starting frame (10 - n) / 2 runs from 5 down to 0, which staggers
		// the animation along the line.
		for(int n = 0; n < total; n++)
		{
			GameObject effect = Object.Instantiate(abilityPrefabs.inst.parryEx);
			Vector2 origin = new Vector2(0f,7f);
			if(victim.transform.Find("drawBody") != null)
			{
				origin = victim.transform.Find("drawBody").transform.localPosition;
			}
			effect.transform.position = tools.RoundVector(victim.truePos + origin + (random * 2f * (n - 5)), -50f);

			effect.GetComponent<anim2D>().currentFrame = (total - n)/(total/5);
		}
	}

	public override void AimUpdate ()
	{
		Vector2 mousePos = (Vector2)(Camera.main.ScreenToWorldPoint(FInput.mousePosition));

		SetReticle(0,0,0);

		if(Vector2.Distance(mousePos,parent.truePos) > 0f)
		{
			// The reticle shows the full travel distance, measured from the sword origin and cut
			// short at the first obstacle.
			float useRange = chargeSpeed * fullTimer;
			if(reticle != null)
			{
				Vector2 reticleSpot = parent.truePos + swordOrigin + ((mousePos - (parent.truePos + swordOrigin)).normalized * useRange);

				RaycastHit2D hit = Physics2D.Linecast(parent.truePos + swordOrigin, reticleSpot,(int)abilityPrefabs.inst.obstMask);

				if(hit.collider != null)
				{
					reticleSpot = hit.point;
				}

				reticle.transform.position = tools.RoundVector(reticleSpot, -80f);

				reticle.GetComponent<abilityReticle>().parent = parent;
				reticle.GetComponent<abilityReticle>().parentDisp = swordOrigin;
			}

			// A click that is not over the GUI confirms the aim. Velocity runs from the unit's
			// position to the mouse, and the reticle is hidden before FinishAiming.
			if(unit.mouseClick && !uiCam.overlapGUI)
			{
				pressing = true;
			}
			if((unit.mouseClick && !uiCam.overlapGUI) && pressing)
			{
				velocity = (mousePos - parent.truePos).normalized;

				if(reticle != null)
				{
					reticle.transform.position = new Vector3(-10000f,0f,0f);
					reticle.GetComponent<abilityReticle>().parent = null;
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
		if(useAutoTrack)
		{
			unit u = FindInAutoCircle(true,false,false,false);
			if(u != null)
			{
				// Leads the auto-tracked target. Its velocity is estimated from its last position
				// change over the frame time, then scaled by the travel time distance /
				// chargeSpeed. A target 100 away moving 50 per second is led by 50 * 0.2 = 10
				// units.
				Vector2 useSpot = u.truePos + (((u.truePos - u.prevPos) / unit.fdt()) * ((u.truePos - parent.truePos).magnitude / chargeSpeed));

				velocity = (useSpot - parent.truePos).normalized;
			}
		}
		else
		{
			velocity = (clickPos - parent.truePos).normalized;
		}

		
		
		soundPlayer.PlaySound(25);

		// Facing is chosen from the vertical sign of the lunge only.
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

		parent.drawer.SetDisplacement();

		// Stops the drawer's own displacement during the lunge; Finish turns it back on.
		parent.drawer.stopDisplacing = true;

		if(GetParentMan().currentWeapon != null)
		{
			SetSword();
		}

		// A moving unit keeps its walking speed as the starting speed, so it does not restart from
		// zero.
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
			Sprite newSprite;

			// Picks one of four directional sprites by the dominant axis: 0 for right, 2 for left,
			// 1 for up, 3 for down. A diagonal tie counts as vertical.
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
		// Lunge phase: accelerate while the timer is positive, then brake at the same rate once it
		// runs out.
		if(!chaining)
		{
			timer -= unit.fdt();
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

			// RayTest returns true only for an obstacle. An enemy hit returns false but sets
			// chaining, so the next frames take the chain branch instead.
			if(RayTest(parent.truePos + new Vector2(0f,6f)))
			{
				Finish ();
			}
			else
			{
				parent.truePos += velocity * currentSpeed * unit.fdt();

				if(timer <= 0f)
				{
					// From 500, braking at 9500 per second stops the unit in about 0.053 seconds,
					// which ends the ability.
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
			// Chain phase: each time chainTimer runs out, strike the pending victim or, if there
			// is none, resolve the damage.
			chainTimer -= unit.fdt();
			if(chainTimer < 0f)
			{
				if(nextVictim == null || numVictims >= maxVictims)
				{
					// A unit that is still hidden is placed back by Exit before damage resolves.
					if(parent.transform.localScale == Vector3.zero)
					{
						Exit();
					}
					DamageAndFinish();
				}
				else
				{
					victims[numVictims] = nextVictim;

					// victims[numVictims - 1] is always filled here, because RayTest stored the
					// first victim before chaining began.
					currentChainDirection = (victims[numVictims].truePos - victims[numVictims - 1].truePos).normalized;

					SlashEffect(nextVictim, currentChainDirection);

					numVictims ++;

					// The next search is centred on the victim just struck, so the chain can
					// travel up to chainRange per hop.
					unit findNext = FindChainTarget(nextVictim);

					nextVictim = findNext;

					chainTimer = fullChainTimer;

					// On the last hop the unit reappears at once, and the damage waits four times
					// the usual delay.
					if(nextVictim == null || numVictims >= maxVictims)
					{
						chainTimer = (fullChainTimer * 4f);

						Exit();
					}


				}
			}
		}
	}

	public unit FindChainTarget(unit from)
	{
		float found = 100000f;
		unit returnUnit = null;

		// Colliders are expected to be children of their unit, so the unit is read from the
		// collider's parent transform.
		Collider2D[] mightHit = Physics2D.OverlapCircleAll(from.truePos, chainRange, (int)abilityPrefabs.inst.justHitBoxMask);

		for(int n = 0; n < mightHit.Length; n++)
		{	
			unit hit = mightHit[n].transform.parent.GetComponent<unit>();
			// Excludes the parent, its teammates, the unit being searched from and every earlier
			// victim. The nearest one left wins, or null if none is within chainRange.
			if(hit != null && hit != parent && hit.team != parent.team && (hit != from) && !CheckVictimsArray(hit))
			{
				if(returnUnit == null || Vector2.Distance(hit.truePos,from.truePos) < found)
				{
					returnUnit = hit;

					found = Vector2.Distance(hit.truePos,from.truePos);
				}
			}
		}

		return returnUnit;
	}

	public bool CheckVictimsArray(unit u)
	{
		// Scans only the filled slots, so stale entries beyond numVictims are ignored.
		for(int n = 0; n < numVictims; n++)
		{
			if(victims[n] == u)
				return true;
		}

		return false;
	}

	public void Exit()
	{

			// Places the unit 14 units past the last victim along the chain direction, or three
			// quarters of the way to any obstacle closer than that.
			RaycastHit2D obstHit = Physics2D.Raycast(victims[numVictims - 1].truePos,currentChainDirection,14f,(int)abilityPrefabs.inst.obstMask);

			if(obstHit.collider != null)
			{
				parent.truePos = victims[numVictims - 1].truePos + ((obstHit.point - victims[numVictims - 1].truePos) * 0.75f);
			}
			else
			{
				parent.truePos = victims[numVictims - 1].truePos + (currentChainDirection.normalized * 14f);
			}

			// Undoes the zero scale that hid the unit while it was chaining.
			parent.transform.localScale = Vector3.one;
			
			parent.AddKnockBackVelocity(currentChainDirection * exitVelocity);

			// Draw-body height grows by 3 per victim, so two victims give 8 + 6 = 14.
			parent.SetDrawBodyY(8 + (numVictims * 3));

			ResetWeaponSprite();
	}

	public void DamageAndFinish()
	{
		// Damage is held back until the chain ends; each victim is hit once, with a zero knockback
		// vector.
		for(int n = 0; n < numVictims; n++)
		{

			victims[n].Damage(damage,parent,new Vector2());
		}
		soundPlayer.PlaySound(20);
		Finish ();
	}

	private bool RayTest(Vector2 origin)
	{
		// The ray runs from the sword origin along the lunge. Its length is one frame's travel
		// plus 5, so at full speed a unit is not skipped between frames.
		RaycastHit2D[] hitAll = Physics2D.RaycastAll(parent.truePos + swordOrigin,velocity.normalized,currentSpeed * unit.fdt() + 5f,(int)abilityPrefabs.inst.obstHitboxMask);
		if(hitAll.Length > 0)
		{
			for(int n = 0; n < hitAll.Length; n++)
			{
				// Colliders without a parent transform cannot belong to a unit and are skipped.
				if(hitAll[n].collider == null || hitAll[n].collider.transform.parent == null)
				{
					continue;
				}

				unit u = hitAll[n].collider.transform.parent.GetComponent<unit>();

				// The first enemy hit starts the chain. It is stored as victim 0, its neighbour is
				// looked up, and the unit is hidden by scaling it to zero.
				if(u != null && u.team != parent.team)
				{
					soundPlayer.PlaySound(1);
					hitYet = true;
					hit = u;

					victims[0] = u;

					unit target = FindChainTarget(u);

					currentChainDirection = (u.truePos - parent.truePos).normalized;

					SlashEffect(u,u.truePos - parent.truePos);

					numVictims ++;

					chaining = true;

					parent.transform.localScale = Vector3.zero;

					chainTimer = fullChainTimer;

					nextVictim = target;

					// With no second target, the unit reappears at once and damage follows after
					// 0.4 seconds.
					if(nextVictim == null)
					{
						chainTimer = (fullChainTimer * 4f);

						Exit();
					}

					return false;
				}
				else if(u == null)
				{
					hitYet = true;

					parent.AddKnockBackVelocity((-velocity).normalized * 50f);
					parent.AddKnockUpVelocity(70f);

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

		// Re-queries the target at a later queue point to allow for its movement. The offset is
		// round(distance * target speed / (5 * chargeSpeed)), so distance 60 at speed 50 gives
		// 3000 / 2500 = 1.2, which rounds to 1, and queuePoint + 2 is used.
		target = aiTools.TargetForAbility(parent,1 + queuePoint + Mathf.RoundToInt((target - parent.GetCurrentDragPoint()).magnitude*useUnit.moveSpeed / (5f * chargeSpeed)),out useUnit,5f);

		// The AI commits only within 80% of the lunge range (60 units) and with a clear line at
		// sword height.
		if(target != Vector2.zero && Vector2.Distance(parent.GetCurrentDragPoint(),target) < (chargeSpeed * fullTimer * 0.8f))
		{


				RaycastHit2D raycast = Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0f,6f), target, (int)abilityPrefabs.inst.obstMask);

				if(raycast.collider == null)
				{
					Vector2 margins = new Vector2(8f,8f);

					parent.aimingPower = this;
					
					velocity = (target - parent.GetCurrentDragPoint()).normalized;
					
					parent.spendingLeft = 0f;
					
					FinishAiming();
				}

		}

	}

	private void Finish()
	{

		// Restores animation speed and drawer displacement, and puts the equipped weapon's normal
		// sprite back.
		parent.drawer.animScale = 1f;

		parent.FinishActAbility(false);

		parent.drawer.stopDisplacing = false;
		if(GetParentMan().currentWeapon != null)
		{
			parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetWeapon(false,false,GetParentMan().currentWeapon.wepType);
		}

	}
}
