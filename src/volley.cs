/*
 * Fires several arrows, one per chosen direction. AimRtn gathers a direction per click until
 * numShots are chosen, while AIEvaluateChild fills every shot with the direction to the closest
 * enemy. ActRtn then walks the directions in order: it turns the bow sprite, waits timeToShoot,
 * and calls Fire. It pauses 0.5 s before finishing. The bow is drawn by a separate sprite object,
 * sr, that Reset creates once and reparents to the draw body.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class volley : ability {
	private bool pressing;
	private float timeToShoot;
	private SpriteRenderer sr;
	private bool alreadyFired;
	private float arrowVelocity = 600f;
	private float arrowTimer = 5f;
	public Vector2 direction = Vector2.one;
	private float timer = 1f;
	private Vector2 origin = new Vector2(0, 6F);
	public int numShots = 1;
	public List<Vector2> directions = new List<Vector2>();
	private int numExtra = 1;
	private float fullAngle = 30F;
	private unit tracking;

	public volley()
	{
		this.code = 5;
		this.totalCooldown = 2;
		this.autoRadius = 64F;
		name = "Volley";
		description = "Unit fires multiple \narrows in assigned\ndirections.";
	}
	
	public override void Reset()
	{
		firesOver = true;
		alreadyFired = false;
		if (this.sr == null)
		{
			// sr is created only on the first Reset, but it is reparented on every Reset.
			this.sr = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
			sr.transform.position = this.parent.transform.position + new Vector3(0f, 8f, 0f);
		}
		if (this.parent.drawer.drawBody != null)
		{
			sr.transform.parent = this.parent.drawer.drawBody;
		}
		else
		{
			sr.transform.parent = this.parent.transform;
		}
		this.sr.sprite = null;
		this.code = 5;
		this.totalCooldown = 2;
		this.autoRadius = 64F;
		name = "Volley";
	}

	public override void SetStats(man m)
	{
		// Example: strength 4, speed 2 gives damage 1 + 1 = 2, 3 shots and timeToShoot 0.2. Speed
		// 0 would give 1 shot, which is raised to 2. Speed 4 or more drops the delay to 0.
		damage = 1 + m.strength / 3;
		numShots = 1 + m.speed;
		if (numShots <= 1)
		{
			numShots = 2;
		}
		numHits = numShots;
		description = "Unit fires multiple \narrows in various directions.";
		canUseAdjusted = false;
		canUseAuto = false;
		range = 32F + m.range * 12F;
		timeToShoot = Mathf.Clamp(0.4F - (m.speed * 0.1F), 0F, 0.4F);
		firesOver = true;
	}
	
	public override void CancelAim()
	{
		this.SetReticle(0, 0f, 0);
		if (this.reticle != null)
		{
			reticle.transform.position = new Vector3(-10000f, 0f, 0f);
			this.reticle.GetComponent<abilityReticle>().parent = null;
		}
	}
	
	public override IEnumerator AimRtn()
	{
		int shotsLeft = this.numShots;
		aimingMessage = "Shots remaining: " + shotsLeft + "/" + this.numShots;
		firesOver = true;
		this.SetReticle(0, 0f, 0);
		directions = new List<Vector2>();
		while (true)
		{
			// The yield comes first, so no click is read in the frame aiming starts.
			yield return 1;
			Vector2 mp = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
			if (Vector2.Distance(mp, this.parent.truePos) > 0f)
			{
				// The reticle follows the mouse direction at full range, with no wall clipping.
				Vector2 dest = this.parent.truePos + (mp - this.parent.truePos).normalized * this.range;
				reticle.GetComponent<abilityReticle>().parent = this.parent;
				reticle.GetComponent<abilityReticle>().desiredPosition = dest;
				if (FullClick())
				{
					clickPos = mp;
					// Each confirmed click stores one normalized direction, and aiming finishes
					// once shotsLeft reaches zero.
					directions.Add((mp - this.parent.truePos).normalized);
					if (this.parent.PlayerIsCommander())
					{
						soundPlayer.PlayFromResources("sounds/confirm");
						tools.CreateFromResources("confirmMoveEffect").transform.position = this.parent.transform.position + new Vector3(0f, 6f, 0f);
					}
					shotsLeft--;
					aimingMessage = "Shots remaining: " + shotsLeft + "/" + this.numShots;
					if (shotsLeft == 0) FinishAiming();
				}
			}
		}
	}
	
	public override IEnumerator ActRtn()
	{
		for (int i = 0; i < this.directions.Count; i++)
		{
			this.direction = this.directions[i];
			this.SetWeaponSprite(null);
			sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), false);
			
			float initDelay = timeToShoot;
			float yp = -1F;
			// The bow sits 6 units up when its parent holds a unit component and at -1 otherwise.
			// Its z is 1 when aiming upward and -1 otherwise.
			if (sr.transform.parent.GetComponent<unit>() != null)
			{
				yp = 6F;
			}
			if (direction.y > 0f)
			{
				sr.transform.localPosition = new Vector3(0f, yp, 1f);
				this.parent.facingUp = true;
			}
			else
			{
				sr.transform.localPosition = new Vector3(0f, yp, -1f);
				this.parent.facingUp = false;
			}
			
			// A delay of 0 fires without yielding, so all shots can leave in the same frame.
			while (initDelay > 0F)
			{
				yield return 1;
				initDelay -= unit.fdt();
			}
			//Shoot...
			this.Fire(direction);
		}
		// Holds the last bow pose for 0.5 s before the sprite is cleared.
		float time = 0.5F;
		while (time > 0f)
		{
			yield return 1;
			time -= unit.fdt();
		}
		this.parent.FinishActAbility(false);
		sr.sprite = null;
		this.ResetWeaponSprite();
		yield break;
	}
	
	private void Fire(Vector2 dir)
	{
		alreadyFired = true;
		sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(dir), true);
		// The arrow starts 6 units above the unit, travels at 600 along dir, and carries the team,
		// damage, owner and tracking target. rangeOut is assigned after OverrideStart.
		GameObject arrow = UnityEngine.Object.Instantiate(Resources.Load("arrow")) as GameObject;
		camScript.inst.StartRumble(2f, 0.2f, 30f);
		arrow.GetComponent<arrow>().velocity = dir * this.arrowVelocity;
		arrow.GetComponent<arrow>().truePos = this.parent.truePos + origin;
		arrow.GetComponent<arrow>().team = this.parent.team;
		arrow.GetComponent<arrow>().damage = this.damage;
		arrow.GetComponent<arrow>().parent = this.parent;
		arrow.GetComponent<arrow>().tracking = this.tracking;
		soundPlayer.PlayFromResources("sounds/bowFire");
		arrow.GetComponent<arrow>().OverrideStart();
		arrow.GetComponent<arrow>().rangeOut = range;
	}

	public override void AIEvaluateChild (int queuePoint)
	{
		// Commits only when the closest enemy within 500 has its home inside range and the line to
		// it from bow height is clear.
		unit e = aiTools.FindClosestEnemy(parent, 500F, false, false, false);
		if (e == null) return;
		if (e != null && Vector2.Distance(parent.GetCurrentDragPoint(), e.GetHome()) < this.range && Physics2D.Linecast(parent.GetCurrentDragPoint() + origin, e.GetHome(), abilityPrefabs.inst.justObstMask).collider == null)
		{
			parent.aimingPower = this;
			this.direction = (e.GetHome() - parent.GetCurrentDragPoint()).normalized;
			directions = new List<Vector2>();
			for (int k = 0; k < this.numShots; k++)
			{
				this.directions.Add(this.direction);
			}
			
			parent.spendingLeft = 0F;
			FinishAiming();
		}
	}
}
