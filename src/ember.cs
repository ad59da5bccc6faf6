/*
 * Throws a flask along an arc to a chosen point. There it spawns a burning damage circle and deals
 * initial damage to every unit hitbox within the radius. AimUpdate clamps the target to maxDist
 * and stops it at obstacles, and a click stores it in targetPos. StartAbility works out a launch
 * speed that brings the flask back to launch height at the target, using the unit's own knock-up
 * gravity. ActUpdate steps the flight each frame and resolves the landing. The AI path can fill
 * targetPos directly with the closest enemy that is in range and in line of sight.
 */
using UnityEngine;

public class ember : ability
{
	private float radius = 32;
	
	private bool hit = false;
	public Vector2 targetPos;
	private float maxDist = 128f;
	/// <summary>
	/// Never assigned, so it stays 0 and the lower clamp in AimUpdate has no effect.
	/// </summary>
	private float minDist;
	private float jumpVelocity = 200f;
	private Vector2 vialVelocity;
	private float vialY;
	private float vialYVelocity;
	private SpriteRenderer vial;
	private SpriteRenderer vialShadow;
	private Vector2 vialPos;

	private float knockUpV = 35f;
	private float knockBackV = 25f;
	private int numSmoke = 10;
	private int healAmount = 12;
	private int initialDamage = 2;
	private int damageOverTime = 2;

	private unit wantToHeal = null;

	public ember()
	{
		code = 13;
		totalCooldown = 2;
		radius = 24;
		name = "Ember";
		description = "Unit throws an\noil flask\nto a location,\nburning all units\nwithin a circle.";
	}

	

	/// <summary>
	/// Reset sets the cooldown to 3 and healAmount to 5, replacing the constructor's 2 and the
	/// field's 12.
	/// </summary>
	public override void Reset()
	{
		firesOver = true;
		hit = false;
		code = 13;
		totalCooldown = 3;
		radius = 24;
		name = "Ember";
		healAmount = 5;

		autoRadius = 64f;

		canUseAdjusted = false;
		canUseAuto = false;

		isHeal = false;

		description = "Unit throws an\noil flask\nto a location,\nburning all units\nwithin a circle.";
	}
	
	public override void SetStats(man m)
	{
		damage = 3;
	}

	public override void CancelAim()
	{
		if(reticle != null)
		{
			reticle.gameObject.SetActive(false);
			reticle.transform.position = new Vector3(-10000,0,0);
			reticle.GetComponent<radialReticle>().parent = null;
			reticle.GetComponent<radialReticle>().radius = radius;
		}
	}
	
	public override void AimUpdate()
	{
		if(reticle != null)
		{
			reticle.gameObject.SetActive(true);
		}
		Vector2 clickPos = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		
		SetReticle(1, radius, 0);
		
		// If the mouse is exactly on the unit there is no direction, so the reticle is parked
		// off-screen at x -10000.
		if(Vector2.Distance(clickPos, parent.truePos) > 0)
		{
			float dist = Vector2.Distance(clickPos, parent.truePos);
			
			if(dist > maxDist)
				dist = maxDist;
			
			if(dist < minDist)
				dist = minDist;
		
			if(reticle != null)
			{
				reticle.transform.position = tools.RoundVector(parent.truePos + (clickPos - parent.truePos).normalized * dist, -80f);
				reticle.GetComponent<radialReticle>().parent = parent;
				reticle.GetComponent<radialReticle>().radius = radius;
			}
			
			// This second placement replaces the first. The throw is stopped at the first obstacle
			// on justObstMask.
			if(reticle != null)
			{
				Vector2 target = parent.truePos + (clickPos - parent.truePos).normalized * dist;
				RaycastHit2D hit = Physics2D.Linecast(parent.truePos, target, abilityPrefabs.inst.justObstMask);
				if(hit.collider != null)
				{
					target = hit.point;
				}
				reticle.transform.position = tools.RoundVector(target, -80f);
				reticle.GetComponent<radialReticle>().parent = parent;
			}
		
			if(unit.mouseClick && !uiCam.overlapGUI)
			{
				// The target comes from the reticle's own position, so it includes the obstacle
				// clipping and rounding done above.
				targetPos = reticle.transform.position;
				if(reticle != null)
				{
					reticle.transform.position = new Vector3(-10000,0,0);
					reticle.GetComponent<radialReticle>().parent = null;
				}
				FinishAiming();
			}
		}
		else
		{
			if(reticle != null)
			{
				reticle.transform.position = new Vector3(-10000,0,0);
			}
		}
	}

	/// <summary>
	/// The flight time is the time for vertical speed jumpVelocity to return to the launch height:
	/// 2 × 200 / gravity. With gravity 400 this is 1 s, and a 100-unit throw then moves forward at
	/// 100 per second. The flask starts at height 7 and lands at 1 or lower, so it lands a little
	/// past the computed time.
	/// </summary>
	public override void StartAbility()
	{
		float gravity = parent.status.knockUpGravity;
		float jumpDuration = jumpVelocity * 2 / gravity;
		float distance = Vector2.Distance(targetPos, parent.truePos);
		float forwardSpeed = distance / jumpDuration;
		vial = ((GameObject)Object.Instantiate(Resources.Load("vialObj"))).GetComponent<SpriteRenderer>();
		vialShadow = vial.transform.Find("vialShadow").GetComponent<SpriteRenderer>();
		vialVelocity = (targetPos - parent.truePos).normalized * forwardSpeed;
		vialYVelocity = jumpVelocity;
		vialPos = parent.truePos;
		vialY = 7f;
		soundPlayer.PlaySound(19);
	}

	public override void ActUpdate()
	{
		// Velocity is updated before height, so each frame uses the new vertical speed. The z
		// value of 0.01 × y rises as the flask moves up the screen.
		vialPos += vialVelocity * unit.fdt();
		vialYVelocity -= parent.status.knockUpGravity * unit.fdt();
		vialY += vialYVelocity * unit.fdt();

		vial.transform.position = tools.RoundVector(vialPos + new Vector2(0,vialY), 0.01f * vialPos.y);
		vialShadow.transform.position = tools.RoundVector(vialPos, 0.01f * vialPos.y);

		if(vialY <= 1f)
		{
			GameObject newObj = (GameObject)GameObject.Instantiate(Resources.Load("chemistEmber"));
			
			newObj.GetComponent<damageCircle>().damage = damage;
			
			newObj.transform.position = vialPos;
			
			newObj.GetComponent<damageCircle>().parent = parent;
			
			// Each hitbox found within radius (24 after Reset) damages the unit on its parent
			// transform by initialDamage. The burn circle spawned above carries damage, which is 3
			// from SetStats. The hit sound plays at most once per landing.
			Collider2D [] hitColliders = Physics2D.OverlapCircleAll(vialPos, radius, abilityPrefabs.inst.justHitBoxMask);
			bool playedSound = false;
			for(int i = 0; i < hitColliders.Length; i++)
			{
				unit target = hitColliders[i].transform.parent.GetComponent<unit>();
				if(target != null)
				{
					target.Damage(initialDamage, parent);
					if(!playedSound)
					{
						playedSound = true;
						soundPlayer.PlaySound(1);
					}
				}
			}
			vial.GetComponent<anim2D>().Die();
			parent.FinishActAbility(false);
		}
	}

	public override void AIEvaluateChild(int queuePoint)
	{
		unit target = aiTools.FindClosestEnemy(parent);
		// The AI takes the closest enemy only if it is within 90% of maxDist (115.2) of the
		// current drag point. There must also be a clear line from 6 units above that point and no
		// obstacle in the 16 × 16 box around it.
		if(target != null && Vector2.Distance(parent.GetCurrentDragPoint(), target.GetHome()) < maxDist * 0.9f)
		{
			if(Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0f, 6f), target.GetHome(), abilityPrefabs.inst.justObstMask).collider == null)
			{
				Vector2 size = new Vector2(8f, 8f);
				if(Physics2D.OverlapArea(parent.GetCurrentDragPoint() - size, parent.GetCurrentDragPoint() + size, abilityPrefabs.inst.justObstMask) == null)
				{
					parent.aimingPower = this;
					targetPos = target.GetHome();
					// Setting spendingLeft to 0 means the AI makes no more movement once it
					// throws.
					parent.spendingLeft = 0;
					FinishAiming();
				}
			}
		}
	}

	/// <summary>
	/// Aims the AI at the home of the commander's heal target. It returns Vector2.zero when there
	/// is no commander or no target.
	/// </summary>
	public override Vector2 AIDesiredPosition()
	{
		Debug.Log(name);
		wantToHeal = null;
		if(parent.commander == null)
		{
			return Vector2.zero;
		}
		unit u = parent.commander.FindHealTarget(parent);
		if(u != null)
		{
			return u.GetHome();
		}
		return Vector2.zero;
	}
}
