/*
 * Makes a unit leap along an aimed direction, stunning units it passes over. AimUpdate takes the
 * direction from a click. ActRtn then launches the parent with a knock-up and a knock-back under
 * overridden gravity, and it casts ahead every frame while the unit is airborne. An obstacle
 * causes a crash recoil. The routine restores gravity and finishes once the leap or crash ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//"Leaps" refers to leaping skills, where the unit has their position moved via SLIDE. Often, a surrounding entity is affected by the leap as well.

public class takedown : ability {
	private float baseRange = 96F;
	private bool pressing;
	public Vector2 velocity;
	
	public takedown()
	{
	}
	
	public override void Reset()
	{
		this.totalCooldown = 2;
		this.name = "Takedown";
		this.autoRadius = 48F;
		this.description = "Unit leaps in a direction, stunning enemies along the way.";
	}

	public override void SetStats(man m)
	{
		this.noMoveAfterCast = false;
		this.expendsMove = false;
		this.canUseAbilityAfterward = true;
		this.movesUnit = true;
		// Example: range 3 gives 96 + 60 = 156. Damage uses integer division, so strength 1 gives
		// 0, which plays an impact flash instead of dealing damage.
		this.range = this.baseRange + (float)m.range * 20f;
		this.damage = m.strength / 2;
		this.moveTime = 0.6F;
		base.SetStats(m);
	}
	
	public override void CancelAim()
	{
		this.SetReticle(0, 0f, 0);
	}
	
	public override void AimUpdate()
	{
		Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		this.SetReticle(0, 0f, 0);
		if (Vector2.Distance(mousePos, this.parent.truePos) > 0f)
		{
			float reach = this.range;
			if (this.reticle != null)
			{
				Vector2 reticlePos = this.parent.truePos + (mousePos - this.parent.truePos).normalized * reach;
				RaycastHit2D wallHit = Physics2D.Linecast(this.parent.truePos, reticlePos, abilityPrefabs.inst.obstMask);
				if (wallHit.collider != null)
				{
					reticlePos = wallHit.point;
				}
				this.reticle.transform.position = tools.RoundVector(reticlePos, -80f);
				this.reticle.GetComponent<abilityReticle>().parent = this.parent;
				this.reticle.GetComponent<abilityReticle>().parentDisp = Vector2.zero;
			}
			if (unit.mouseClick && !uiCam.overlapGUI)
			{
				this.pressing = true;
			}
			if (unit.mouseClick && !uiCam.overlapGUI && this.pressing)
			{
				this.velocity = (mousePos - this.parent.truePos).normalized;
				movePosition = this.parent.truePos + this.velocity.normalized * (this.range + 10); //Range Checker.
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

	public override System.Collections.IEnumerator ActRtn()
	{
		List<unit> hit = new List<unit>();
		float dist = this.range;
		float grav = 200F;
		parent.status.SetOverrideGravity(grav);
		// Under constant gravity 200, an upward speed of 0.6 * 200 / 2 = 60 returns to the ground
		// after 2 * 60 / 200 = 0.6 s, which matches moveTime.
		float hop = moveTime * grav / 2;
		// Horizontal speed that covers the range in moveTime: 156 / 0.6 = 260.
		float spd = dist / moveTime;
		soundPlayer.PlaySound(19);
		parent.status.AddKnockUpVelocity(hop);
		parent.status.AddKnockBackVelocity(spd * velocity.normalized);
		
		bool hitwall = false;
		
		while (parent.status.knockedUp)
		{
			// Both casts look ahead along the current knock-back direction by this frame's travel
			// plus 3, with radius 4. casted drives the crash test, and uu lists the units crossed.
			RaycastHit2D[] casted = ActCast(parent.truePos, parent.truePos + parent.status.knockBackVector.normalized * ((parent.status.knockBackVelocity * unit.fdt()) + 3), 4, false);
			var uu = UnitCast(parent.truePos, parent.truePos + parent.status.knockBackVector.normalized * ((parent.status.knockBackVelocity * unit.fdt()) + 3), 4, true, false);
			for (int i = 0; i < uu.Count; i++)
			{
				// The caster and units already in hit are skipped, so each unit is stunned once
				// per leap.
				if (uu[i] == parent) continue;
				if (hit.Contains(uu[i])) continue;
				hit.Add(uu[i]);
				uu[i].Stun(parent);
				if (damage > 0) uu[i].Damage(damage, parent, new Vector2());
				else
				{
					soundPlayer.PlayFromResources("sounds/impact");
					uu[i].drawer.HitFlash(2);
				}
				uu[i].AddKnockUpVelocity(15f);
				uu[i].AddKnockBackVelocity(velocity.normalized * 10f);
			}
			if (casted.Length > 0)
			{
				//Obstacle, crash.
				soundPlayer.PlayFromResources("sounds/impact");
				// Crash: forward speed is cancelled and replaced by a 40 recoil and a 30 hop, then
				// the loop breaks.
				parent.SetKnockBackVelocity(Vector2.zero);
				parent.AddKnockBackVelocity(-velocity.normalized * 40f);
				parent.AddKnockUpVelocity(30f);
				hitwall = true;
				break;
			}
			yield return 1;
		}
		
		// A clean landing clears any leftover knock-back, while a crash keeps its recoil.
		if (!hitwall)
		{
			parent.status.SetKnockBackVelocity(Vector2.zero);
		}
		
		parent.status.ResetOverrideGravity();
		this.parent.FinishActAbility(false);
		yield break;
	}
}
