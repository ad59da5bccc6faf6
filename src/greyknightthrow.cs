/*
 * Runs an axe throw in two parts. During a wind-up animation, enemies close to the body are
 * struck. From animation frame 32 an axe object flies along velocity until a wall or a 1.5 second
 * limit stops it, and there it sticks and spawns an explosion. StartAbility or AIEvaluateChild
 * choose the direction, StartAbility starts the animation, and ActUpdate handles both parts each
 * tick. The body and the axe share one hit list, so each enemy is damaged at most once per throw,
 * and the ability ends only when the axe has landed and the animation has stopped.
 */
using System;
using UnityEngine;

public class greyknightthrow : ability
{
	public override void Reset()
	{
		this.code = 22;
		this.totalCooldown = 1;
		this.name = "Unknown";
		this.description = "? ? ?";
		this.damage = 2;
		this.autoRadius = 512f;
		// 200 * 3 gives a range of 600, and AIEvaluateChild accepts targets under half of it, 300.
		this.range = this.chargeSpeed * this.fullTimer;
		// Clearing the axe and the landed flag lets the next use throw a new axe.
		this.axe = null;
		this.axeHit = false;
	}

	public override void AIEvaluateChild(int queuePoint)
	{
		unit target;
		Vector2 targetPos = aiTools.TargetForAbility(this.parent, queuePoint, out target, 5f, false);
		if (target == null)
		{
			return;
		}
		// At chargeSpeed 200, a target 100 away with moveSpeed 50 gives 100 * 50 / 1000 = 5, so
		// queue point queuePoint + 6 is asked for.
		targetPos = aiTools.TargetForAbility(this.parent, 1 + queuePoint + Mathf.RoundToInt((targetPos - this.parent.GetCurrentDragPoint()).magnitude * target.moveSpeed / (5f * this.chargeSpeed)), out target, 5f, false);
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
		// The flight limit restarts each use, and at 200 units per second the axe covers at most
		// about 300 units.
		this.timeToCollide = 1.5f;
		unit unit = this.FindInAutoCircle(true, false, false, false);
		if (unit != null)
		{
			Vector2 b;
			// A target 400 units away at chargeSpeed 200 gives a lead of 2 seconds along its path
			// or last-frame velocity.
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
		this.alreadyHit = new unit[100];
		this.parent.GetComponent<unitDrawer>().drawBody.localScale = Vector3.zero;
		// The body animation comes from mobAttacks[1]; the thrown axe is mobAttacks[2].
		this.spinner = UnityEngine.Object.Instantiate<GameObject>(abilityPrefabs.inst.mobAttacks[1]);
		this.spinner.transform.parent = this.parent.transform;
		this.spinner.transform.localPosition = new Vector3(0f, 7f, 0f);
		this.a2 = this.spinner.GetComponent<anim2D>();
		this.timer = 0f;
		this.damageTimer = 1f;
	}

	public override void ActUpdate()
	{
		this.damageTimer -= unit.dt();
		if (this.axe == null && this.spinner != null)
		{
			// From frame 32 the axe is spawned once, 7 units up and 4 units along the throw
			// direction from the body, and it is registered with the parent's behavior.
			if (this.a2.currentFrame >= 32)
			{
				this.axe = UnityEngine.Object.Instantiate<GameObject>(abilityPrefabs.inst.mobAttacks[2]).transform;
				this.axePos = this.parent.truePos + new Vector2(0f, 7f) + this.velocity.normalized * 4f;
				this.parent.behavior.ImportantObject(this.axe.gameObject);
			}
			else if (this.damageTimer <= 0f)
			{
				// Before the axe exists, enemies within 16 of the body are struck, and each hit
				// makes damage wait 0.7 seconds.
				Collider2D[] hits = Physics2D.OverlapCircleAll(this.parent.truePos, 16f, abilityPrefabs.inst.justHitBoxMask);
				for (int i = 0; i < hits.Length; i++)
				{
					unit victim = hits[i].transform.parent.GetComponent<unit>();
					if (victim.team != this.parent.team && this.damageTimer <= 0f && !this.AlreadyHitUnit(victim))
					{
						victim.Damage(this.damage, this.parent, default(Vector2), false);
						this.damageTimer = 0.7f;
						this.AddHit(victim);
						victim.AddKnockUpVelocity(this.knockUp);
						// Knockback is pushed away from the knight's body.
						victim.AddKnockBackVelocity((victim.truePos - this.parent.truePos).normalized * this.knockBack);
					}
				}
			}
		}
		if (this.axe != null && !this.axeHit)
		{
			this.timeToCollide -= unit.fdt();
			// The ray reaches one frame of travel plus 8 units, so the axe stops short of entering
			// a wall.
			RaycastHit2D wallAhead = Physics2D.Raycast(this.axe.position, this.velocity.normalized, this.chargeSpeed * unit.fdt() + 8f, abilityPrefabs.inst.obstMask);
			if (this.timeToCollide >= 0f && wallAhead.collider == null)
			{
				this.axePos += this.velocity.normalized * this.chargeSpeed * unit.fdt();
				camScript.inst.SetRumbleVectorRand(1f);
				Collider2D[] hits = Physics2D.OverlapCircleAll(this.axePos, 16f, abilityPrefabs.inst.justHitBoxMask);
				for (int i = 0; i < hits.Length; i++)
				{
					unit victim = hits[i].transform.parent.GetComponent<unit>();
					if (victim.team != this.parent.team && this.damageTimer <= 0f && !this.AlreadyHitUnit(victim))
					{
						// Axe hits pass the offset from the axe as the direction and push victims
						// away from the axe rather than the body. The wait drops to 0.3 seconds.
						victim.Damage(this.damage, this.parent, victim.truePos - this.axePos, true);
						this.damageTimer = 0.3f;
						this.AddHit(victim);
						victim.AddKnockUpVelocity(this.knockUp);
						victim.AddKnockBackVelocity((victim.truePos - this.axePos).normalized * this.knockBack);
					}
				}
			}
			else
			{
				// On a timeout no wall was hit, so the stop point is the axe itself. The 4 unit
				// pull-back below then normalizes a zero vector and leaves the axe in place.
				// Against a wall, the axe ends 4 units short of the hit point.
				Vector2 point = wallAhead.point;
				if (wallAhead.collider == null)
				{
					point = this.axePos;
				}
				this.axeHit = true;
				this.axe.GetComponent<anim2D>().animating = false;
				this.axe.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("axeInGround");
				SpriteRenderer spriteRenderer = new GameObject("outline").AddComponent<SpriteRenderer>();
				spriteRenderer.sprite = Resources.Load<Sprite>("axeInGroundOutline");
				spriteRenderer.transform.parent = this.axe;
				spriteRenderer.transform.localPosition = Vector3.zero;
				spriteRenderer.transform.localScale = Vector3.one;
				// The outline child matches the axe's position and scale and is drawn on layer 13.
				spriteRenderer.gameObject.layer = 13;
				camScript.inst.SetRumbleVectorRand(0f);
				camScript.inst.StartRumble(4f, 0.4f, 30f);
				this.axe.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("axeInGround");
				this.axe.GetComponentInChildren<ParticleSystem>().Stop();
				this.axePos = point + (this.axePos - point).normalized * 4f;
				GameObject explosion = UnityEngine.Object.Instantiate<GameObject>(abilityPrefabs.inst.leapExplosion);
				explosion.transform.position = tools.RoundVector(this.axePos, 0f);
			}
		}
		if (this.axe != null)
		{
			// Each tick the axe is placed at its rounded position, with z set to 0.01 times its y.
			this.axe.position = tools.RoundVector(this.axePos, 0.01f * this.axePos.y);
		}
		// The body reappears once the animation stops, even while the axe is still in flight.
		if (this.a2 == null || !this.a2.animating)
		{
			this.parent.GetComponent<unitDrawer>().drawBody.localScale = Vector3.one;
			this.parent.facingUp = false;
			this.parent.facingLeft = true;
		}
		// Finishing needs both a landed axe and a stopped animation.
		if (this.axeHit && (this.a2 == null || !this.a2.animating))
		{
			this.parent.FinishActAbility(false);
		}
		// Frame sounds are skipped while the axe is in flight. Before it spawns and after it lands
		// they play on every even frame from 15 to 34, and otherwise on frames divisible by 4.
		if (this.axe != null && !this.axeHit)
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

	public Vector2 velocity;

	private GameObject spinner;

	private Transform axe;

	private anim2D a2;

	private float damageTimer;

	private float timer;

	public float chargeSpeed = 200f;

	private float fullTimer = 3f;

	private float radius = 20f;

	private float knockUp = 50f;

	private float knockBack = 75f;

	private float timeToCollide = 1.5f;

	private int damage = 2;

	private bool axeHit;

	private int lastFrame;

	private Vector2 axePos;

	/// <summary>
	/// Shared by the wind-up and the axe, and reset on each use in StartAbility with room for 100
	/// units.
	/// </summary>
	private unit[] alreadyHit;

	private int numHit;
}
