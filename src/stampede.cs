/*
 * Makes a unit hop, then charge in a straight line, knocking aside enemies it passes and stopping
 * when it meets an obstacle. The direction is set by a mouse click in AimUpdate, by the
 * auto-target lead in StartAbility, or by AIEvaluateChild. ActUpdate then runs each frame on the
 * shared timer: while the timer is above fullTimer the draw body follows a hop arc. After that the
 * unit accelerates, moves and sweeps ahead with RayTest. Finish is reached through a wall hit,
 * through BounceUpdate, or when speed decays to zero after the timer expires.
 */
using UnityEngine;

//An ability with an analogous map object. 
public class stampede : ability {
	private float fullTimer = 2F;
	private bool hitYet;
	private unit hit;
	public Vector2 velocity;
	private float timer;
	private Vector2 swordOrigin = new Vector2(0, 6F);
	private bool pressing;
	private float chargeSpeed = 150F;
	private float acceleration = 550F;
	private float currentSpeed;
	private float noDamageTimer;
	private GameObject particles;
	private float drawBodyBaseHeight;
	private float drawBodyHeight;
	private float drawBodyVelocity;
	private float drawBodyAcceleration;
	private float smokeTimer;
	private float stepTimer;
	private float drawBodyBaseVelocity = 90F;
	private float hopLength = 0.3F;
	private bool b;
	public float hitVelocity;
	/// <summary>
	/// Enemies already struck this charge, with up to 100 slots; numHit counts the filled slots so
	/// each enemy is damaged once.
	/// </summary>
	private unit[] hitAlready;
	private int numHit;

	public stampede()
	{
	}

	public override void Reset()
	{
		this.swordOrigin = new Vector2(0f, 6f);
		this.code = 16;
		this.totalCooldown = 3;
		this.name = "Stampede";
		this.hitYet = false;
		this.hit = null;
		// The timer counts down through the hop first: with 2 + 0.3 = 2.3, the first 0.3 s are the
		// hop and the remaining 2 s are the charge.
		this.timer = this.fullTimer + this.hopLength;
		this.smokeTimer = 0f;
		this.autoRadius = 48f;
		this.damage = 2;
		this.description = "Unit hops, then \ncharges in a line.";
	}

	public override void SetStats(man m)
	{
		this.totalCooldown = 3;
		this.name = "Stampede";
		this.hitYet = false;
		this.hit = null;
		this.timer = this.fullTimer + this.hopLength;
		this.smokeTimer = 0f;
		this.autoRadius = 48f;
		// Example: range 2 and speed 3 give 50 + 36 + 110 = 196. chargeSpeed is then 196 / 2 = 98
		// units per second, so a full-speed charge over fullTimer covers the range.
		this.range = (float)m.range * 25f + (float)m.speed * 12 + 110;
		this.rng_formulae = "%RNGx25 + %SPDx12+110";
		this.chargeSpeed = this.range / this.fullTimer;
		this.damage = 1 + m.strength;

		this.description = "Unit charges, knocking any enemies out of its way.";
	}

	public override void CancelAim()
	{
		this.SetReticle(0, 0f, 0);
	}

	public override void AimUpdate()
	{
		Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		this.SetReticle(0, 0f, 0);
		// A zero distance would normalize a zero vector, so in that case the reticle is parked far
		// off-screen instead.
		if (Vector2.Distance(mousePos, this.parent.truePos) > 0f)
		{
			float chargeDistance = this.chargeSpeed * this.fullTimer;
			if (this.reticle != null)
			{
				// The reticle sits chargeDistance from the sword origin toward the mouse and is
				// pulled back to the first obstacle on that line.
				Vector2 reticlePos = this.parent.truePos + this.swordOrigin + (mousePos - (this.parent.truePos + this.swordOrigin)).normalized * chargeDistance;
				RaycastHit2D wallHit = Physics2D.Linecast(this.parent.truePos + this.swordOrigin, reticlePos, abilityPrefabs.inst.obstMask);
				if (wallHit.collider != null)
				{
					reticlePos = wallHit.point;
				}
				this.reticle.transform.position = tools.RoundVector(reticlePos, -80f);
				this.reticle.GetComponent<abilityReticle>().parent = this.parent;
				this.reticle.GetComponent<abilityReticle>().parentDisp = this.swordOrigin;
			}
			// Both checks see the same click, so a click outside the GUI confirms the aim in the
			// same frame. A click over the GUI only clears pressing.
			if (unit.mouseClick && !uiCam.overlapGUI)
			{
				this.pressing = true;
			}
			if (unit.mouseClick && !uiCam.overlapGUI && this.pressing)
			{
				this.velocity = (mousePos - this.parent.truePos).normalized;
				this.FinishAiming();
				this.pressing = false;
			}
			else if (unit.mouseClick)
			{
				this.pressing = false;
			}
		}
		else if (this.reticle != null)
		{
			this.reticle.transform.position = new Vector3(-10000f, 0f, 0f);
		}
	}

	public override void StartAbility()
	{
		this.b = false;
		this.numHit = 0;
		this.hitAlready = new unit[100];
		if (this.useAutoTrack)
		{
			unit unit = this.FindInAutoCircle(true, false, false, false);
			if (unit != null)
			{
				Vector2 aimPoint;
				// Leads the target by the time the charge needs to reach it. With more than 2
				// queued points left, the lead follows the direction to its next queue point at
				// moveSpeed. Otherwise it extrapolates last frame's displacement per second.
				// Example: a target 98 units away at chargeSpeed 98 is led by 1 s.
				if (unit.queuePoints > 2 && unit.currentPoint < unit.queuePoints)
				{
					aimPoint = unit.truePos + (unit.queue[unit.currentPoint].position - unit.truePos).normalized * unit.moveSpeed * ((unit.truePos - this.parent.truePos).magnitude / this.chargeSpeed);
				}
				else
				{
					aimPoint = unit.truePos + (unit.truePos - unit.prevPos) / unit.fdt() * ((unit.truePos - this.parent.truePos).magnitude / this.chargeSpeed);
				}
				this.velocity = (aimPoint - this.parent.truePos).normalized;
			}
		}
		else
		{
			this.velocity = (this.clickPos - this.parent.truePos).normalized;
		}
		// A zero y component counts as facing down, and a zero x component counts as facing left.
		if (this.velocity.y > 0f)
		{
			this.parent.facingUp = true;
			this.parent.drawer.currentState = 1;
		}
		else
		{
			this.parent.facingUp = false;
			this.parent.drawer.currentState = 0;
		}
		if (this.velocity.x > 0f)
		{
			this.parent.facingLeft = false;
		}
		else
		{
			this.parent.facingLeft = true;
		}
		this.parent.drawer.SetDisplacement();
		this.parent.drawer.animScale = 4f;
		this.drawBodyBaseHeight = this.parent.drawer.drawBody.localPosition.y;
		this.drawBodyHeight = this.drawBodyBaseHeight;
		this.drawBodyVelocity = this.drawBodyBaseVelocity;
		// Choosing -v * 2 / hopLength makes the arc symmetric. With 90 and 0.3 the acceleration is
		// -600, so the upward speed reaches zero at 0.15 s and the height is back at base near 0.3
		// s.
		this.drawBodyAcceleration = -this.drawBodyVelocity * (2F / this.hopLength);
		// A unit that was already moving starts the charge at its walking speed instead of from
		// rest.
		if (this.parent.moving)
		{
			this.currentSpeed = this.parent.moveSpeed;
		}
		else
		{
			this.currentSpeed = 0f;
		}
	}

	private void SetSword() //Not used.
	{
		Sprite ui;
	}

	public override void ActUpdate()
	{
		// hitYet is set only by an obstacle hit in RayTest, and after that every frame ends the
		// ability through BounceUpdate.
		if (this.hitYet)
		{
			//Hit yet.
			if (this.particles != null)
			{
				this.particles.GetComponent<ParticleSystem>().Pause();
			}
			this.BounceUpdate();
			return;
		}
		else
		{
			this.timer -= unit.fdt();
			// Once the timer drops below fullTimer the hop is over, so the height is pinned to
			// base and the charge runs.
			if (this.timer < this.fullTimer)
			{
				if (this.particles == null && !this.hitYet)
				{
					// The smoke is parented to the draw body so it follows the unit, and it is
					// created only once per charge.
					this.particles = (UnityEngine.Object.Instantiate(Resources.Load("stampedeSmoke")) as GameObject);
					this.particles.transform.parent = this.parent.drawer.drawBody;
					this.particles.transform.position = this.parent.transform.position;
				}
				if (!this.b)
				{
					this.b = true;
				}
				this.drawBodyHeight = this.drawBodyBaseHeight;
				// Speed rises at 550 per second squared only while charge time remains, and is
				// clamped to chargeSpeed.
				if (this.currentSpeed < this.chargeSpeed && this.timer > 0f)
				{
					this.currentSpeed += unit.fdt() * this.acceleration;
				}
				if (this.currentSpeed > this.chargeSpeed)
				{
					this.currentSpeed = this.chargeSpeed;
				}
				if (this.currentSpeed > this.chargeSpeed * 0.65f)
				{
					this.parent.drawer.animScale = 2f;
				}
				else
				{
					this.parent.drawer.animScale = 1f;
				}
				this.smokeTimer -= unit.fdt();
				// A smoke puff appears every 0.05 s within 5 units of the unit, and a footstep
				// sound with a rumble plays every 0.08 s.
				if (this.smokeTimer < 0f)
				{
					GameObject smoke = UnityEngine.Object.Instantiate<GameObject>(abilityPrefabs.inst.kickSmoke);
					smoke.transform.position = tools.RoundVector(UnityEngine.Random.insideUnitCircle * 5f + this.parent.truePos, this.parent.truePos.y * 0.01f);
					this.smokeTimer = 0.05f;
				}
				this.stepTimer -= unit.fdt();
				if (this.stepTimer < 0f)
				{
					camScript.inst.StartRumble(1f, 0.1f, 30f);
					soundPlayer.PlaySound(39);
					this.stepTimer = 0.08f;
				}
				// The sweep runs before the position update, so an obstacle ahead ends the charge
				// before the unit moves into it.
				if (this.RayTest(this.parent.truePos + new Vector2(0f, 6f)))
				{
					this.Finish();
					return;
				}
				this.parent.truePos += this.velocity * this.currentSpeed * unit.fdt();
				// After the timer expires the unit decelerates at the same rate. From 98, speed
				// reaches zero in about 0.18 s.
				if (this.timer <= 0f)
				{
					this.currentSpeed -= unit.fdt() * this.acceleration;
					if (this.currentSpeed <= 0f)
					{
						this.Finish();
					}
				}
			}
			else
			{
				// Hop phase: Euler integration of the draw body's vertical velocity and height.
				this.drawBodyVelocity += this.drawBodyAcceleration * unit.fdt();
				this.drawBodyHeight += this.drawBodyVelocity * unit.fdt();
			}
		}
		// The hitYet path returns early and never reaches this write.
		this.parent.drawer.drawBodyHeight = this.drawBodyHeight;
	}

	private bool AlreadyHit(unit u)
	{
		for (int i = 0; i < this.numHit; i++)
		{
			if (u == this.hitAlready[i])
			{
				return true;
			}
		}
		return false;
	}

	private bool RayTest(Vector2 origin)
	{
		// While noDamageTimer is positive the sweep is skipped and the timer counts down instead.
		if (this.noDamageTimer > 0f)
		{
			this.noDamageTimer -= unit.fdt();
			return false;
		}
		// Sweeps a 5-unit circle from the sword origin along the charge direction, covering this
		// frame's travel plus 5 units.
		RaycastHit2D[] hits = Physics2D.CircleCastAll(this.parent.truePos + this.swordOrigin, 5f, this.velocity.normalized, this.currentSpeed * unit.fdt() + 5f, abilityPrefabs.inst.obstHitboxMask);
		if (hits.Length > 0)
		{
			for (int i = 0; i < hits.Length; i++)
			{
				unit unit = null;
				// A collider whose parent carries a unit is treated as that unit's hitbox. A
				// collider without such a parent counts as an obstacle.
				if (hits[i].collider.transform.parent != null)
				{
					unit = hits[i].collider.transform.parent.GetComponent<unit>();
				}
				// Allies and enemies already struck neither take damage nor stop the charge. A new
				// enemy is damaged, recorded, pushed in a random direction up to 80, and knocked
				// up by 90.
				if (unit != null && unit.team != this.parent.team && !this.AlreadyHit(unit))
				{
					unit.DamageReturn damageReturn = unit.Damage(this.damage, this.parent, new Vector2());
					this.hitAlready[this.numHit] = unit;
					this.numHit++;
					if (damageReturn == unit.DamageReturn.damaged)
					{
						abilityPrefabs.SpawnHitEffect(1, unit);
					}
					Vector2 insideUnitCircle = UnityEngine.Random.insideUnitCircle;
					unit.AddKnockBackVelocity(insideUnitCircle * 80f);
					unit.AddKnockUpVelocity(90f);
				}
				else if (unit == null)
				{
					// An obstacle stops the charge: the unit recoils 50 back and 70 up, and true
					// tells ActUpdate to finish.
					this.hitYet = true;
					camScript.inst.StartRumble(1f, 0.2f, 30f);
					this.parent.AddKnockBackVelocity(-this.velocity.normalized * 50f);
					this.parent.AddKnockUpVelocity(70f);
					this.drawBodyHeight = this.drawBodyBaseHeight;
					return true;
				}
			}
		}
		return false;
	}

	public override void AIEvaluateChild(int queuePoint)
	{
		unit unit;
		// First finds a target, then queries again at a later queue point estimated from travel
		// time. Example: distance 100, target moveSpeed 60 and chargeSpeed 98 give round(100 * 60
		// / 490) = 12 extra points.
		Vector2 targetPos = aiTools.TargetForAbility(this.parent, queuePoint, out unit, 5f, false);
		if (unit == null)
		{
			return;
		}
		targetPos = aiTools.TargetForAbility(this.parent, 1 + queuePoint + Mathf.RoundToInt((targetPos - this.parent.GetCurrentDragPoint()).magnitude * unit.moveSpeed / (5f * this.chargeSpeed)), out unit, 5f, false);
		// The AI commits only to a nonzero target within charge distance that has no obstacle on
		// the line from sword height.
		if (targetPos != Vector2.zero && Vector2.Distance(this.parent.GetCurrentDragPoint(), targetPos) < this.chargeSpeed * this.fullTimer && Physics2D.Linecast(this.parent.GetCurrentDragPoint() + new Vector2(0f, 6f), targetPos, abilityPrefabs.inst.obstMask).collider == null)
		{
			this.parent.aimingPower = this;
			this.velocity = (targetPos - this.parent.GetCurrentDragPoint()).normalized;
			this.parent.spendingLeft = 0f;
			this.FinishAiming();
		}
	}

	private void BounceUpdate()
	{
		//Prevents bounce.
		this.Finish();
	}

	/// <summary>
	/// Shared exit for wall hits, BounceUpdate and the end of deceleration: it stops the smoke,
	/// restores the animation speed and ends the act.
	/// </summary>
	private void Finish()
	{
		if (this.particles != null)
		{			this.particles.GetComponent<ParticleSystem>().Pause();
		}
		this.parent.drawer.animScale = 1f;
		this.parent.FinishActAbility(false);
		this.parent.drawer.stopDisplacing = false;
		this.ResetWeaponSprite();
	}
}
