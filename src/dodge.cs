/*
 * Implements a guard that dodges the next hit from an attacker. While aiming, a reticle shows a
 * dash of up to 30 units toward the mouse, stopped short at the first obstacle. StartAbility
 * starts a 15-unit timer and shows the aura, and ActUpdate counts the timer down until the act
 * ends. A hit that lands before then is dodged in OnDamage, which throws the unit up and toward
 * clickPos and ends the act. StartMove, RayTest and Finish set up, test and end a dash, and the
 * moving flag sends ActUpdate into MoveUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dodge : ability
{
	
	private float timer = 7;
	private float fullTimer = 15;
	private float sweetTimer = 0;
	private float sweetFullTimer = 1;
	private float knockBackVelocity = 50;
	private float knockUpVelocity = 20;
	
	private SpriteRenderer sr;
	private bool alreadyFired = false;
	private SpriteRenderer aura;
	private bool acting = false;
	private float currentSpeed;
	private float moveTimer;
	/// <summary>
	/// The dash length shown by the reticle is chargeSpeed times this, which is 300 × 0.1 = 30
	/// units.
	/// </summary>
	private float moveFullTimer = 0.1f;
	private float chargeSpeed = 300;
	private bool pressing = false;
	private Vector2 velocity;
	private bool hitYet;
	private float acceleration = 3500;
	private bool moving = false;
	
	private float smokeTimer = 0;
	private float stepTimer = 0;

	public dodge()
	{
		name = "Dodge";
		description = "Unit evades next\nattack, in a direction.";
	}

	public override void SetStats(man m)
	{
		guard = true;
		totalCooldown = 2;

		canUseAuto = false;
		canUseAdjusted = false;
		moveTimer = moveFullTimer;
		other_formulae = new string[1]{"Move during cast if %SPD >= 5"};
		noMoveAfterCast = m.speed < 5;
		// Slow units (speed below 5) can neither move after the cast nor keep their move. Faster
		// units keep both.
		expendsMove = noMoveAfterCast;
	}

	public override void Reset()
	{
		ignoreForContinue = true;
		acting = false;
		alreadyFired = false;
		pressing = false;
		moving = false;
		hitYet = false;
		if(sr == null)
		{
			sr = GameObject.Instantiate(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
			sr.transform.position = parent.transform.position + new Vector3(0,8f,0);
		}
		
		if(parent.drawer.drawBody != null)
		{
			sr.transform.parent = parent.drawer.drawBody;
		}
		else
		{
			sr.transform.parent = parent.transform;
		}
		if(aura == null)
		{
			aura = GameObject.Instantiate(abilityPrefabs.inst.parryAura).GetComponent<SpriteRenderer>();
			if(parent.drawer.drawBody != null)
			{
				aura.transform.parent = parent.drawer.drawBody;
			}
			else
			{
				aura.transform.parent = parent.transform;
			}
			aura.transform.localPosition = new Vector3(0,6f,0);
		}
		sr.GetComponent<Renderer>().enabled = false;
		aura.GetComponent<Renderer>().enabled = false;
		// Clears the queued flag on every reset.
		queued = false;
	}
	
	public override void CancelAim()
	{
		sr.GetComponent<Renderer>().enabled = false;
		SetReticle(0, 0f, 0);
	}

	public override void AimUpdate()
	{
		sr.GetComponent<Renderer>().enabled = true;
		if(unit.mouseClick && !uiCam.overlapGUI)
		{
			FinishAiming();
			sr.GetComponent<Renderer>().enabled = false;
		}
		Vector2 clickPos = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		
		SetReticle(0, 0f, 0);
		
		// The reticle is placed only when the mouse is not exactly on the unit, because a zero
		// offset cannot be normalized.
		if(Vector2.Distance(clickPos, parent.truePos) > 0)
		{
			float dist = chargeSpeed * moveFullTimer;
			if(reticle != null)
			{
				Vector2 target = parent.truePos + (clickPos - parent.truePos).normalized * dist;
				// The dash preview stops where the path first meets an obstacle on obstMask.
				RaycastHit2D hit = Physics2D.Linecast(parent.truePos, target, abilityPrefabs.inst.obstMask);
				if(hit.collider != null)
				{
					target = hit.point;
				}
				reticle.transform.position = tools.RoundVector(target, -80f);
				reticle.GetComponent<abilityReticle>().parent = parent;
			}
				
			if(unit.mouseClick && !uiCam.overlapGUI)
			{
				pressing = true;
			}
		}
	}

	/// <summary>
	/// Faces the unit along the dash. Up-facing uses state 1 and down-facing state 0, and an
	/// exactly zero x counts as left. It then freezes drawer displacement, speeds the animation by
	/// 4 and crouches the unit. Setting moving makes ActUpdate hand each frame to MoveUpdate.
	/// </summary>
	public void StartMove()
	{
		velocity = (clickPos - parent.truePos).normalized;
		moveTimer = moveFullTimer;
		soundPlayer.PlaySound(33);
		if(velocity.y > 0)
		{
			
			parent.facingUp = true;
			parent.drawer.currentState = 1;
		}
		else
		{
			parent.facingUp = false;
			parent.drawer.currentState = 0;
		}
		if(velocity.x > 0)
		{
			parent.facingLeft = false;
		}
		else
		{
			parent.facingLeft = true;
		}
		
		parent.drawer.SetDisplacement();
		parent.drawer.stopDisplacing = true;
		parent.drawer.animScale = 4f;
		moving = true;
		parent.drawer.crouched = true;
	}
	
	public override void StartAbility()
	{
		acting = true;
		timer = fullTimer;
		sweetTimer = sweetFullTimer;
		aura.GetComponent<Renderer>().enabled = true;
	}

	public override void ActUpdate()
	{
		if(moving)
		{
			MoveUpdate();
			return;
		}
		else
		{
			timer -= unit.fdt();
			// The sweet timer counts with unit.dt(), while the main timer uses unit.fdt().
			sweetTimer -= unit.dt();
			
			if(timer < 0)
			{
				timer = 0;
				acting = false;
				aura.GetComponent<Renderer>().enabled = false;
				parent.FinishActAbility(false);
			}
		}
	}
	
	public override IEnumerator ActRtn()
	{
		yield break;
	}
	
	public void MoveUpdate()
	{
		
	}

	/// <summary>
	/// Casts one step ahead (this frame's travel plus 5). On the first obstacle it marks hitYet,
	/// bounces the unit back at 50 against its velocity and up at 70, and returns true.
	/// </summary>
	private bool RayTest(Vector2 origin)
	{
		RaycastHit2D[] hits = Physics2D.RaycastAll(parent.truePos, velocity.normalized, currentSpeed * unit.fdt() + 5f, abilityPrefabs.inst.obstMask);
		if(hits.Length > 0)
		{
			foreach(RaycastHit2D hit in hits)
			{
				hitYet = true;
				parent.AddKnockBackVelocity((-velocity).normalized * 50f);
				parent.AddKnockUpVelocity(70f);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Puts back the animation scale and displacement that StartMove changed, and ends the act.
	/// </summary>
	private void Finish()
	{
		
		parent.drawer.animScale = 1f;
		parent.FinishActAbility(false);
		parent.drawer.stopDisplacing = false;
	}

	/// <summary>
	/// Also undoes the crouch from StartMove.
	/// </summary>
	public override void Stop()
	{
		timer = 0;
		aura.GetComponent<Renderer>().enabled = false;
		parent.drawer.crouched = false;
	}
	
	public override unit.DamageReturn OnDamage(int dmg, unit attacker)
	{
		if(acting)
		{
			if(attacker == null)
			{
				return unit.DamageReturn.damaged;
			}
			acting = false;
			aura.GetComponent<Renderer>().enabled = false;
			soundPlayer.PlaySound(33);

			// The dodge throws the unit up by 100 and 60 toward clickPos, and then ends the act at
			// once.
			parent.AddKnockUpVelocity(100f);
			parent.AddKnockBackVelocity((clickPos - parent.truePos).normalized * 60f);
			parent.FinishActAbility(false);

			return unit.DamageReturn.dodged;
		}
		return unit.DamageReturn.damaged;
	}
}
