/*
 * Implements a jump ability. The aim step clamps the mouse distance to maxDist and clips it at the
 * first obstacle to produce targetPos. StartAbility launches the unit with a knock-up and a
 * horizontal knock-back sized to land there, and ActUpdate ends the ability once the unit is no
 * longer knocked up. AIEvaluateChild instead sets targetPos to a nearby enemy's home point.
 */
using UnityEngine;

public class leap : ability {
	private bool hit = false;
	/// <summary>
	/// Sets only the smoke spread: puffs start within radius × 0.3 = 6 units of the unit.
	/// </summary>
	float radius = 20f;

	public Vector2 targetPos;

	float maxDist = 192f;
	/// <summary>
	/// minDist keeps its default of 0 in this code, so the lower clamp leaves distances unchanged.
	/// </summary>
	float minDist;

	float jumpVelocity = 175f;
	float knockUpV = 125f;
	float knockBackV = 25f;

	int numSmoke = 10;

	public leap () {
		code = 21;
		totalCooldown = 2;
		name = "Leap";
		description = "Unit leaps across a great distance.";
	}

	/// <summary>
	/// Damage is read from the parent man's strength at reset, and auto and adjusted aiming are
	/// both switched off.
	/// </summary>
	public override void Reset(){
		hit = false;
		code = 13;
		totalCooldown = 2;
		name = "Leap";
		damage = GetParentMan ().strength;
		autoRadius = 24f;
		canUseAuto = false;
		canUseAdjusted = false;
		guard = true;
		description = "Unit leaps across a great distance.";
		canUseAdjusted = false;
		canUseAuto = false;
	}

	/// <summary>
	/// Hides the leap reticle by moving it far off-screen and detaching it from the unit.
	/// </summary>
	public override void CancelAim(){
		reticle = abilityPrefabs.inst.leapReticle;
		if (reticle != null) {
			reticle.transform.position = new Vector3 (-10000f, 0f, 0f);
			reticle.GetComponent<radialReticle> ().parent = null;
		}
	}	

	public override void AimUpdate(){
		Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint (FInput.mousePosition);
		SetReticle (1, 12f, 10);
		if (Vector2.Distance (mousePos, parent.truePos) > 0f) {
			float d = Vector2.Distance (mousePos, parent.truePos);
			// Example: a mouse 300 units away is clamped to 192.
			if (d > maxDist) {
				d = maxDist;
			}

			if (d < minDist) {
				d = minDist;
			}
			if (reticle != null) {
				reticle.transform.position = tools.RoundVector (parent.truePos + (mousePos - parent.truePos).normalized * d, -80f);
				reticle.GetComponent<radialReticle> ().parent = parent;
				reticle.GetComponent<radialReticle>().radius = 12f;
			}
			if (reticle != null) {
				Vector2 movePoint = parent.truePos + (mousePos - parent.truePos) .normalized * d;

				// The reticle stops at the first obstacle, and targetPos below is clipped the same way.
				RaycastHit2D hit = Physics2D.Linecast (parent.truePos, movePoint, abilityPrefabs.inst.obstMask);
				if (hit.collider != null) {
					movePoint = hit.point;
				}
				reticle.transform.position = tools.RoundVector (movePoint, -80f);
				reticle.GetComponent<radialReticle> ().parent = parent;
			}
			if (unit.mouseClick == true && !uiCam.overlapGUI) {
				// targetPos uses the same clamped distance and the same obstacle cast, so it lands
				// where the reticle was last shown.
				targetPos = parent.truePos + (mousePos - parent.truePos).normalized * d;
				RaycastHit2D wallHit = Physics2D.Linecast (parent.truePos, targetPos, abilityPrefabs.inst.obstMask);
				if (wallHit.collider != null) {
					targetPos = wallHit.point;
				}
				if (reticle != null) {
					reticle.transform.position = new Vector3 (-10000f, 0f, 0f);
					reticle.GetComponent<radialReticle> ().parent = null;
				}

				FinishAiming ();
			}
		} else {
			if (reticle != null) {
				reticle.transform.position = new Vector3 (-10000f, 0f, 0f);
			}
		}
	}

	/// <summary>
	/// Time in the air for a launch of 175 is 2 × 175 / gravity. Dividing the distance by that time
	/// gives the horizontal speed that lands on targetPos; for example, a gravity of 350 gives 1 s,
	/// so a 150-unit jump uses 150 per second.
	/// </summary>
	public override void StartAbility() {
		float grav = parent.status.knockUpGravity;
		float airTime = (jumpVelocity *2f) / grav;

		float v = Vector2.Distance (targetPos, parent.truePos) / airTime;
		parent.AddKnockBackVelocity ((targetPos - parent.truePos).normalized * v);

		parent.AddKnockUpVelocity (jumpVelocity);

		// Five puffs (numSmoke / 2) rise to random heights up to 12, take a depth from y and are
		// parented to spriteRef's transform.
		for (int i = 0; i < numSmoke / 2; i++) {
			GameObject smoke = Object.Instantiate (abilityPrefabs.inst.kickSmoke) as GameObject;
			smoke.transform.position = parent.truePos + Random.insideUnitCircle * radius * 0.3f;
			float h = Random.Range (0f, 12f);
			smoke.transform.position = smoke.transform.position + new Vector3 (0f, h, 0.01f* smoke.transform.position.y);
			smoke.transform.parent = spriteRef.GetTransform ();
		}

		soundPlayer.PlaySound (19);
	}
	public override void ActUpdate () {
		// Landing is detected by knockedUp clearing: the camera rumbles, the remaining slide is
		// halved and a small knock-up of 5 is set before the ability finishes.
		if (!parent.status.knockedUp) {
			camScript.inst.StartRumble(2f, 0.2f, 30f);
			parent.status.knockBackVelocity = parent.status.knockBackVelocity / 2f;
			parent.status.knockUpVelocity = 5f;
			parent.FinishActAbility (false);
		}
	}

	/// <summary>
	/// Requires the closest enemy within 500 to have its home within 0.9 × 192 = 172.8 units, a
	/// clear line from six units above the drag point, and no obstacle in the 16 by 16 box around
	/// the drag point.
	/// </summary>
	public override void AIEvaluateChild(int queuePoint){
		unit u = aiTools.FindClosestEnemy (parent, 500f, false, false, false);

		if(u != null){
			if (Vector2.Distance (parent.GetCurrentDragPoint (), u.GetHome ()) < maxDist * 0.9f) {
				if (Physics2D.Linecast (parent.GetCurrentDragPoint () + new Vector2 (0, 6f), u.GetHome (), abilityPrefabs.inst.obstMask).collider == null) {
					Vector2 boxSize = new Vector2 (8f, 8f);
					if (Physics2D.OverlapArea (parent.GetCurrentDragPoint () - boxSize, parent.GetCurrentDragPoint () + boxSize, abilityPrefabs.inst.obstMask) == null) {
						parent.aimingPower = this;
						targetPos = u.GetHome ();
						parent.spendingLeft = 0f;
						FinishAiming ();
					}
				}
			}
		}
	}
}
