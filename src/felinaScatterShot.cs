/*
 * Drives a bow shot for a unit. The player aims with the mouse, or the AI or auto-track picks a
 * direction, and after a wind-up one arrow is spawned along it. Reset prepares the bow sprite and
 * a wind-up scaled by speed. AimUpdate tracks the mouse and the reticle until a click calls
 * FinishAiming, and StartAbility fixes the direction and starts the timer. ActUpdate then counts
 * down, calls Fire once, waits half a second more and hands control back through FinishActAbility,
 * with the direction field as the hand-off between the aiming paths and Fire.
 */
using System;
using UnityEngine;

public class felinaScatterShot : ability
{
	public override void Reset()
	{
		this.alreadyFired = false;
		// The bow sprite object is fetched once and kept across resets, so later resets only
		// re-parent it and clear its sprite.
		if (this.sr == null)
		{
			this.sr = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
			this.sr.transform.position = this.parent.transform.position + new Vector3(0f, 8f, 0f);
		}
		if (this.parent.drawer.drawBody != null)
		{
			this.sr.transform.parent = this.parent.drawer.drawBody;
		}
		else
		{
			this.sr.transform.parent = this.parent.transform;
		}
		this.sr.sprite = null;
		this.code = 5;
		this.totalCooldown = 2;
		this.autoRadius = 64f;
		this.name = "???   ";
		this.damage = 5;
		// The wind-up shrinks as the parent's speed grows: speed 60 gives 0.7 - 60 * 0.004333333 =
		// 0.44 seconds, and speed 0 gives 0.7.
		this.fullTimer = 0.7f - this.GetParentMan().speed * 0.004333333f;
		this.description = "???";
	}

	public override void CancelAim()
	{
		this.SetReticle(0, 0f, 0);
		if (this.reticle != null)
		{
			this.reticle.transform.position = new Vector3(-10000f, 0f, 0f);
			this.reticle.GetComponent<abilityReticle>().parent = null;
		}
	}

	public override void AimUpdate()
	{
		this.SetWeaponSprite(null);
		Vector2 a = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		this.sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(a - this.parent.truePos), false);
		this.SetReticle(0, 0f, 0);
		if (Vector2.Distance(a, this.parent.truePos) > 0f)
		{
			if (this.reticle != null)
			{
				// The reticle sits 2000 units out along the mouse direction, or at the first
				// obstacle met from the arrow's spawn point. With the mouse at (3,4) from the unit
				// it lands at (1200,1600) before clipping.
				Vector2 reticlePos = this.parent.truePos + (a - this.parent.truePos).normalized * 2000f;
				RaycastHit2D wallHit = Physics2D.Linecast(this.parent.truePos + this.origin, reticlePos, abilityPrefabs.inst.justObstMask);
				if (wallHit.collider != null)
				{
					reticlePos = wallHit.point;
				}
				this.reticle.transform.position = tools.RoundVector(reticlePos, -80f);
				this.reticle.GetComponent<abilityReticle>().parent = this.parent;
				this.reticle.GetComponent<abilityReticle>().parentDisp = this.origin;
			}
			// A click off the GUI sets pressing and so passes the next check in the same frame,
			// which means one click confirms the aim. A click over the GUI clears pressing
			// instead.
			if (unit.mouseClick && !uiCam.overlapGUI)
			{
				this.pressing = true;
			}
			if (unit.mouseClick && !uiCam.overlapGUI && this.pressing)
			{
				this.direction = (a - this.parent.truePos).normalized;
				if (this.reticle != null)
				{
					this.reticle.transform.position = new Vector3(-10000f, 0f, 0f);
					this.reticle.GetComponent<abilityReticle>().parent = null;
				}
				this.ResetWeaponSprite();
				this.FinishAiming();
				this.sr.sprite = null;
				soundPlayer.PlayFromResources("confirm", 1f, 1f);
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
		// The bow's local z flips with whether the mouse is above the unit, and facingUp follows
		// it.
		if (a.y > this.parent.truePos.y)
		{
			this.sr.transform.localPosition = new Vector3(0f, -1f, 1f);
			this.parent.facingUp = true;
			return;
		}
		this.sr.transform.localPosition = new Vector3(0f, -1f, -1f);
		this.parent.facingUp = false;
	}

	public override void ActUpdate()
	{
		// Two phases share timer: first the wind-up set by StartAbility, then a 0.5 second hold
		// after Fire before the ability ends.
		if (!this.alreadyFired)
		{
			this.timer -= unit.fdt();
			if (this.timer < 0f)
			{
				this.Fire();
				this.alreadyFired = true;
				this.timer = 0.5f;
				return;
			}
		}
		else
		{
			this.timer -= unit.fdt();
			if (this.timer < 0f)
			{
				this.sr.sprite = null;
				this.parent.FinishActAbility(false);
				this.ResetWeaponSprite();
			}
		}
	}

	public override void StartAbility()
	{
		if (this.useAutoTrack)
		{
			unit unit = this.FindInAutoCircle(true, false, false, false);
			if (unit != null)
			{
				// Leads the target by estimating its velocity from the last frame's movement and
				// projecting it over the arrow's flight time plus the wind-up. A target 300 away
				// moving 50 per second with a 0.5 second wind-up gives 300/600 + 0.5 = 1 second,
				// so the shot aims 50 units ahead. If no target is found, the earlier direction
				// stays.
				Vector2 a = unit.truePos + (unit.truePos - unit.prevPos) / unit.fdt() * ((unit.truePos - this.parent.truePos).magnitude / this.arrowVelocity + this.fullTimer);
				this.direction = (a - this.parent.truePos).normalized;
			}
		}
		else
		{
			this.direction = (this.clickPos - this.parent.truePos).normalized;
		}
		this.parent.moving = false;
		this.SetWeaponSprite(null);
		this.sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(this.direction), false);
		this.timer = this.fullTimer;
		float bowY = -1f;
		// When the bow hangs straight off an object carrying a unit component rather than a draw
		// body, it is raised to a height of 6.
		if (this.sr.transform.parent.GetComponent<unit>() != null)
		{
			bowY = 6f;
		}
		if (this.direction.y > 0f)
		{
			this.sr.transform.localPosition = new Vector3(0f, bowY, 1f);
			this.parent.facingUp = true;
			return;
		}
		this.sr.transform.localPosition = new Vector3(0f, bowY, -1f);
		this.parent.facingUp = false;
	}

	private void Fire()
	{
		this.alreadyFired = true;
		this.sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(this.direction), true);
		GameObject arrowObject = UnityEngine.Object.Instantiate<GameObject>(abilityPrefabs.inst.arrow);
		// All fields are set before OverrideStart, so the arrow starts from the spawn offset
		// moving at 600 along direction.
		arrowObject.GetComponent<arrow>().velocity = this.direction * this.arrowVelocity;
		arrowObject.GetComponent<arrow>().truePos = this.parent.truePos + this.origin;
		arrowObject.GetComponent<arrow>().team = this.parent.team;
		arrowObject.GetComponent<arrow>().damage = this.damage;
		arrowObject.GetComponent<arrow>().parent = this.parent;
		soundPlayer.PlaySound(22);
		soundPlayer.PlaySound(23);
		arrowObject.GetComponent<arrow>().OverrideStart();
	}

	public override void AIEvaluateChild(int queuePoint)
	{
		unit unit = aiTools.FindClosestEnemy(this.parent, 500f, false, false, false);
		if (unit == null)
		{
			return;
		}
		// The AI fires only when the closest enemy within 500 is nearer than arrowVelocity *
		// arrowTimer (3000) and no obstacle lies between the drag point and that enemy's home
		// position.
		if (unit != null && Vector2.Distance(this.parent.GetCurrentDragPoint(), unit.GetHome()) < this.arrowVelocity * this.arrowTimer && Physics2D.Linecast(this.parent.GetCurrentDragPoint(), unit.GetHome(), abilityPrefabs.inst.justObstMask).collider == null)
		{
			this.parent.aimingPower = this;
			this.direction = (unit.GetHome() - this.parent.GetCurrentDragPoint()).normalized;
			this.parent.spendingLeft = 0f;
			this.FinishAiming();
		}
	}

	private bool pressing;

	private SpriteRenderer sr;

	private bool alreadyFired;

	private float arrowVelocity = 600f;

	private float arrowTimer = 5f;

	public Vector2 direction = Vector2.one;

	private float timer = 1f;

	private float fullTimer = 1f;

	private int damage = 5;

	/// <summary>
	/// Offset above the unit's position where arrows spawn and where the reticle's wall check
	/// begins.
	/// </summary>
	private Vector2 origin = new Vector2(0f, 6f);
}
