/*
 * Runs a spinning charge: the unit's body is hidden and a spinner animation plays in its place
 * while the unit slides along velocity, bouncing off walls and enemies. StartAbility or
 * AIEvaluateChild set the direction, and StartAbility then spawns the animation and clears the hit
 * list. Every tick, ActUpdate reads the animation's current frame to drive speed, damage, sound
 * and the end of the ability. The hit list and damageTimer are shared state that limit who is
 * struck and how often.
 */
using System;
using UnityEngine;

public class greyknightspin : ability
{
	public override void Reset()
	{
		// The field is static, so it counts Reset calls across every instance.
		greyknightspin.i++;
		this.code = 23;
		this.totalCooldown = 3;
		this.name = "Unknown";
		this.description = "? ? ?";
		this.damage = 2;
		this.autoRadius = 512f;
		// 100 * 3 gives a range of 300.
		this.range = this.chargeSpeed * this.fullTimer;
	}

	public override void AIEvaluateChild(int queuePoint)
	{
		unit target;
		Vector2 targetPos = aiTools.TargetForAbility(this.parent, queuePoint, out target, 5f, false);
		if (target == null)
		{
			return;
		}
		// Asks again for the target's position a few queue steps later: the steps it covers
		// at its move speed while the charge travels the distance.
		targetPos = aiTools.TargetForAbility(this.parent, 1 + queuePoint + Mathf.RoundToInt((targetPos - this.parent.GetCurrentDragPoint()).magnitude * target.moveSpeed / (5f * this.chargeSpeed)), out target, 5f, false);
		// The charge is taken only if the predicted spot is under half the range away (150) and a
		// line from 6 units above the drag point reaches it without an obstacle. For the step
		// count, a target 100 away with moveSpeed 50 gives 100 * 50 / 500 = 10, so queue point
		// queuePoint + 11 is asked for.
		if (targetPos != Vector2.zero && Vector2.Distance(this.parent.GetCurrentDragPoint(), targetPos) < this.chargeSpeed * this.fullTimer / 2f && Physics2D.Linecast(this.parent.GetCurrentDragPoint() + new Vector2(0f, 6f), targetPos, abilityPrefabs.inst.obstMask).collider == null)
		{
			this.parent.aimingPower = this;
			this.velocity = (targetPos - this.parent.GetCurrentDragPoint()).normalized;
			this.parent.spendingLeft = 0f;
			this.FinishAiming();
		}
	}

	public override void StartAbility()
	{
		unit unit = this.FindInAutoCircle(true, false, false, false);
		if (unit != null)
		{
			Vector2 b;
			// A target walking a queued path of more than two points is led toward its next queue
			// point at its move speed. Otherwise its last-frame velocity is used. The lead time is
			// distance over chargeSpeed, so 200 units gives 2 seconds and a moveSpeed of 30 leads
			// by 60.
			if (unit.queuePoints > 2 && unit.currentPoint < unit.queuePoints)
			{
				b = unit.truePos + (unit.queue[unit.currentPoint].position - unit.truePos).normalized * unit.moveSpeed * ((unit.truePos - this.parent.truePos).magnitude / this.chargeSpeed);
			}
			else
			{
				b = unit.truePos + (unit.truePos - unit.prevPos) / unit.fdt() * ((unit.truePos - this.parent.truePos).magnitude / this.chargeSpeed);
			}
			this.velocity = (b - this.parent.truePos).normalized;
		}
		this.numHit = 0;
		// Room for 100 struck units per charge, and the fresh array drops the previous use's hits.
		this.alreadyHit = new unit[100];
		this.parent.GetComponent<unitDrawer>().drawBody.localScale = Vector3.zero;
		this.spinner = UnityEngine.Object.Instantiate<GameObject>(abilityPrefabs.inst.mobAttacks[0]);
		this.spinner.transform.parent = this.parent.transform;
		this.spinner.transform.localPosition = new Vector3(0f, 7f, 0f);
		this.a2 = this.spinner.GetComponent<anim2D>();
		this.timer = 0f;
		// The first hit can land only after one second of spinning.
		this.damageTimer = 1f;
	}

	public override void ActUpdate()
	{
		this.damageTimer -= unit.fdt();
		// Progress comes from the animation frame: with 50 frames, frame 10 gives 11/51, about
		// 0.22.
		float progress = (float)(this.a2.currentFrame + 1) / (float)(this.a2.frames.Length + 1);
		Vector2 moveVelocity = this.velocity.normalized * this.chargeSpeed;
		if (progress > 0.2f && progress < 0.8f)
		{
			if (this.ps == null)
			{
				this.ps = (UnityEngine.Object.Instantiate(Resources.Load("bigStampedeSmoke")) as GameObject).GetComponent<ParticleSystem>();
				this.ps.transform.parent = this.parent.GetDrawBody();
				if (this.ps.transform.parent == null)
				{
					this.ps.transform.parent = this.parent.transform;
				}
				this.ps.transform.localPosition = new Vector3(0f, -8f, 0f);
			}
			else if (!this.ps.isPlaying)
			{
				this.ps.Play();
			}
			camScript.inst.SetRumbleVectorRand(1f);
			// Speed ramps from 0 at progress 0.2 to full at 0.4, with 0.3 giving half. It stays
			// full until 0.7, then falls from half at 0.7 to 0 at 0.8.
			if (progress >= 0.2f && progress <= 0.4f)
			{
				float rampIn = (progress - 0.2f) * 5f;
				moveVelocity *= rampIn;
			}
			else if (progress > 0.7f && progress <= 0.8f)
			{
				float rampOut = -(progress - 0.8f) * 5f;
				moveVelocity *= rampOut;
			}
		}
		else
		{
			moveVelocity = Vector2.zero;
			if (this.ps != null)
			{
				this.ps.Stop();
			}
		}
		this.parent.truePos += moveVelocity * unit.fdt();
		// Looks two frames of travel ahead, and a wall there bounces the direction about its
		// normal.
		RaycastHit2D wallAhead = Physics2D.Raycast(this.parent.truePos, this.velocity.normalized, this.chargeSpeed * unit.fdt() * 2f, abilityPrefabs.inst.obstMask);
		if (wallAhead.collider != null)
		{
			this.velocity = Vector3.Reflect(this.velocity.normalized, wallAhead.normal);
			camScript.inst.StartRumble(4f, 0.2f, 30f);
		}
		else if (Physics2D.OverlapCircle(this.parent.truePos, this.radius / 3f, abilityPrefabs.inst.obstMask) != null)
		{
			// When the unit already overlaps an obstacle within a third of the radius, a line to
			// the obstacle's centre supplies the normal to bounce from.
			Collider2D obstacle = Physics2D.OverlapCircle(this.parent.truePos, this.radius / 3f, abilityPrefabs.inst.obstMask).GetComponent<Collider2D>();
			RaycastHit2D obstacleHit = Physics2D.Linecast(this.parent.truePos, obstacle.transform.position, abilityPrefabs.inst.obstMask);
			if (obstacleHit.collider != null)
			{
				this.velocity = Vector3.Reflect(this.velocity.normalized, obstacleHit.normal);
				camScript.inst.StartRumble(4f, 0.2f, 30f);
			}
		}
		else if (this.damageTimer <= 0f)
		{
			// At most one enemy is struck per pass, because the loop stops after a hit and also at
			// the first enemy already hit. Damage then waits 0.3 seconds. Each hitbox's parent
			// must carry a unit component.
			foreach (Collider2D collider2D in Physics2D.OverlapCircleAll(this.parent.truePos, this.radius, abilityPrefabs.inst.justHitBoxMask))
			{
				if (collider2D.transform.parent.GetComponent<unit>().team != this.parent.team)
				{
					unit victim = collider2D.transform.parent.GetComponent<unit>();
					if (this.AlreadyHitUnit(victim))
					{
						break;
					}
					unit.DamageReturn damageReturn = victim.Damage(this.damage, this.parent, default(Vector2), false);
					this.damageTimer = 0.3f;
					victim.AddKnockUpVelocity(this.knockUp);
					victim.AddKnockBackVelocity((victim.truePos - this.parent.truePos).normalized * this.knockBack);
					this.AddHit(victim);
					// A dodged hit leaves the course unchanged; any other result bounces the
					// charge away from the victim.
					if (damageReturn != unit.DamageReturn.dodged)
					{
						this.velocity = Vector3.Reflect(this.velocity.normalized, (victim.truePos - this.parent.truePos).normalized);
					}
					break;
				}
			}
		}
		// Reaching the last animation frame ends the ability, restoring the body's scale and
		// facing and removing the smoke.
		if (this.a2 == null || this.a2.currentFrame == this.a2.frames.Length - 1)
		{
			this.parent.GetComponent<unitDrawer>().drawBody.localScale = Vector3.one;
			this.parent.facingUp = false;
			this.parent.facingLeft = true;
			this.parent.FinishActAbility(false);
			if (this.ps != null)
			{
				UnityEngine.Object.Destroy(this.ps.gameObject);
			}
			camScript.inst.SetRumbleVectorRand(0f);
			return;
		}
		// Sounds play only for frames 5 to 40, once per frame change through lastFrame. From 15 to
		// 34 they play on every even frame, and elsewhere on frames divisible by 4 (8, 12, 36,
		// 40).
		if (this.a2 == null || this.a2.currentFrame > 40 || this.a2.currentFrame < 5)
		{
			return;
		}
		if (this.a2.currentFrame != this.lastFrame)
		{
			this.lastFrame = this.a2.currentFrame;
			if (this.a2.currentFrame > 14 && this.a2.currentFrame < 35)
			{
				if (this.a2.currentFrame % 2 == 0)
				{
					soundPlayer.PlayFromResources("sounds/greyknightspin", 1f, 1f);
					return;
				}
			}
			else if (this.a2.currentFrame % 4 == 0)
			{
				soundPlayer.PlayFromResources("sounds/greyknightspin", 1f, 1f);
			}
		}
	}

	private bool AlreadyHitUnit(unit u)
	{
		// A linear scan over the first numHit entries, so slots past numHit never count.
		for (int i = 0; i < this.numHit; i++)
		{
			if (u == this.alreadyHit[i])
			{
				return true;
			}
		}
		return false;
	}

	private void AddHit(unit u)
	{
		this.alreadyHit[this.numHit] = u;
		this.numHit++;
	}

	public static int i;

	public Vector2 velocity;

	private GameObject spinner;

	private anim2D a2;

	private float damageTimer;

	private float timer;

	public float chargeSpeed = 100f;

	private float fullTimer = 3f;

	private float radius = 16f;

	private float knockUp = 100f;

	private float knockBack = 105f;

	private int damage = 2;

	private ParticleSystem ps;

	private int lastFrame;

	private unit[] alreadyHit;

	private int numHit;
}
