/*
 * Gives a unit a stealthed dash: aiming spends nothing but multiplies the unit's remaining
 * movement budget, and starting the ability speeds up its run animation and move speed by the same
 * multiplier, stealths it and ends the act at once. The unit then moves under these boosted
 * values. While it is moving, ActUpdate leaves a smoke trail and OnDamage turns every hit into a
 * dodge. Reset must run before aiming, since it creates the reticle and aura that CancelAim and
 * AimUpdate use.
 */
using UnityEngine;

public class direfoot : ability
{
	
	private float timer = 7;
	private float fullTimer = 15;
	private float sweetTimer = 0;
	private float sweetFullTimer = 1;
	private float knockBackVelocity = 20;
	private float knockUpVelocity = 10;

	private SpriteRenderer sr;
	private bool alreadyFired = false;
	private SpriteRenderer aura;
	private bool acting = false;
	private int count = 3;
	private float multiplier = 2f;
	
	/// <summary>
	/// Holds the run frame time from before StartAbility divides it by multiplier.
	/// </summary>
	private float drawerBaseFrameSpeed;

	private unit[] alreadyHit;
	private int numHit = 0;
	private float rad = 16;

	private float smokeTimer = 0.0f;
	
	/// <summary>
	/// count is set to 3 here and again in Reset.
	/// </summary>
	public direfoot()
	{
		code = 10;
		name = "Direfoot";
		noMoveAfterCast = false;
		description = "Unit stealths, then doubles movement range and dashes aggressively.";
		count = 3;
		expendsMove = false;
		canUseAbilityAfterward = true;
	}

	public override void SetStats(man m)
	{
		totalCooldown = 2;
		guard = true;
		expendsMove = false;

		canUseAuto = false;
		canUseAdjusted = false;

		noMoveAfterCast = false;
		expendsMove = false;
		canUseAbilityAfterward = true;
		unstealths = false;
	}

	/// <summary>
	/// Creates the reticle and aura only the first time, so later resets reuse them. Each reset
	/// moves the reticle onto the current draw body, or onto the unit's transform if it has none,
	/// and hides both.
	/// </summary>
	public override void Reset()
	{
		multiplier = 2f;
		ignoreForContinue = true;
		acting = false;
		alreadyFired = false;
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
		noMoveAfterCast = false;
		count = 3;
	}
	
	public override void CancelAim()
	{
		sr.GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// On a click that is not over the GUI, the unmodified total (already spent plus what is left)
	/// is kept in overrideTotalSpending, then spendingLeft is scaled: 40 left with multiplier 2
	/// becomes 80.
	/// </summary>
	public override void AimUpdate()
	{
		sr.GetComponent<Renderer>().enabled = true;
		if(unit.mouseClick && !uiCam.overlapGUI)
		{
			FinishAiming();
			sr.GetComponent<Renderer>().enabled = false;
			
			parent.overrideTotalSpending = parent.TotalSpending() + parent.spendingLeft;
			parent.spendingLeft = multiplier * parent.spendingLeft;
			
		}
	}

	public override void AIEvaluateChild(int queuePoint)
	{
		parent.aimingPower = this;
		FinishAiming();
	}
	
	/// <summary>
	/// All changes are applied in one frame and the act ends at once, so the speed and stealth
	/// carry into the later movement. Example: runFrameTime 0.1 becomes 0.05 and moveSpeed 60
	/// becomes 120.
	/// </summary>
	public override void StartAbility()
	{
		parent.status.AddKnockUpVelocity(120f);
		drawerBaseFrameSpeed = parent.drawer.runFrameTime;
		parent.drawer.runFrameTime = parent.drawer.runFrameTime / multiplier;
		parent.moveSpeed = multiplier * parent.moveSpeed;
		GameObject newObj = (GameObject)GameObject.Instantiate(Resources.Load("sneakSmoke"));
		newObj.transform.position = (parent.drawer.drawBody != null ? parent.drawer.drawBody.position : parent.transform.position) + new Vector3(0f,4f,0f);
		soundPlayer.PlayFromResources("sounds/sneak", 1f, 1f);
		parent.stealthed = true;
		// Adds two turns to any stealth time already counting.
		parent.turnsToUnstealth += 2;
		parent.FinishActAbility(false);
	}

	public override void ActUpdate()
	{
		if(parent.moving)
		{
			smokeTimer -= Time.deltaTime;
			if(smokeTimer < 0)
			{
				// Adding to the timer keeps the overshoot, so puffs come every 0.08 to 0.13
				// seconds however long the frames are.
				smokeTimer += UnityEngine.Random.Range(0.08f, 0.13f);
				Object.Instantiate(abilityPrefabs.inst.kickSmoke, tools.RoundVector(parent.truePos, parent.transform.position.z + 0.5f), abilityPrefabs.inst.kickSmoke.transform.rotation);
			}
		}
	}

	/// <summary>
	/// Only a moving unit dodges, and it does so every time. It is thrown up by 160 and pushed 30
	/// along its last step. A still unit takes the damage as usual.
	/// </summary>
	public override unit.DamageReturn OnDamage(int dmg, unit u)
	{
		if(parent.moving)
		{
			soundPlayer.PlaySound(33);
			parent.AddKnockUpVelocity(40f * 4f);
			Vector2 direction = parent.truePos - parent.prevPos;
			if(direction == Vector2.zero)
			{
				// A zero step cannot be normalized, so a random direction is used.
				direction = UnityEngine.Random.insideUnitCircle;
			}
			parent.AddKnockBackVelocity(direction.normalized * 30f);
			parent.overrideToDodge = true;
			return unit.DamageReturn.dodged;
		}
		return unit.DamageReturn.damaged;
	}
}
