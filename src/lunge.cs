/*
 * Implements a short stab. AimRtn follows the mouse and stores clickPos on a full click. ActRtn
 * then dashes the unit initialRange units forward, shows an effect, damages enemies along a line
 * of length range and, if anything was hit, throws the user back.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class lunge : ability {
	float initialRange = 8f;

	public lunge () {
		name = "Lunge";
		description = "Unit stabs in a direction, damaging all enemies in a small line.";
	}

	/// <summary>
	/// With a range stat of 3, range is 20 + 24 = 44 and autoRadius 16 + 12 = 28; the formula
	/// strings mirror these expressions.
	/// </summary>
	public override void SetStats(man m) {
		totalCooldown = 1;
		numHits = 1;
		initialRange = 12f;
		damage = 1+m.strength/2;
		dmg_formulae = "%STR/2 + 1";
		range = 20f + ((float)m.range) * 8f;
		rng_formulae = "%RNGx8 + 20";
		autoRadius = 16f + ((float)m.range) * 4f;
		adj_formulae = "%RNGx4 + 16";
	}

	/// <summary>
	/// Runs every frame with no exit of its own. The reticle sits initialRange + range from the
	/// unit toward the mouse and shows initialRange as its second range.
	/// </summary>
	public override IEnumerator AimRtn () {
		SetReticle (0, 0f, 0);
		while (true) {
			yield return 1;
			Vector2 mouse = (Vector2) Camera.main.ScreenToWorldPoint (FInput.mousePosition);
			if (Vector2.Distance (mouse, parent.truePos) > 0f) {
				
				Vector2 origin = parent.truePos + (mouse - parent.truePos).normalized * (initialRange + range);
				reticle.GetComponent<abilityReticle> ().parent = parent;
				reticle.GetComponent<abilityReticle> ().desiredPosition = origin;
				reticle.GetComponent<abilityReticle> ().secondRange = initialRange;
				if (FullClick ()) {
					clickPos = mouse;
					FinishAiming ();
				}
			}
		}
	}

	public override IEnumerator ActRtn() {
		Vector2 pos = clickPos;
		if (useAutoTrack == true) {
			unit autoTrackUnit = FindInAutoCircle (true,false,false,false);
			if (autoTrackUnit != null) {
				pos = autoTrackUnit.truePos;
			}
		}
		soundPlayer.PlaySound (25);
		float speed = 200f;
		Vector2 direction = (pos - (Vector2)parent.truePos).normalized;
		float d = initialRange;
		Debug.Log (d);
		// Each frame moves speed × fdt, clamped to the distance left, after ActCast checks the
		// stretch still ahead; any collider ends the dash with an impact sound. At 200 per second
		// and 1/60 s per step, 12 units take four frames.
		while (d > 0f) {
			Debug.Log (parent.truePos);
			float dd = speed * unit.fdt ();
			if (dd > d) {
				dd = d;
			}
			d -= dd;
			RaycastHit2D[] rhh = ActCast (parent.truePos , parent.truePos + direction * d, 3f, false, true, true) ;
			if (rhh.Length > 0 && rhh [0].collider != null) {
				soundPlayer.PlayFromResources ("sounds/impact", 1f, 1f);
				break;
			}
			parent.truePos = parent.truePos + direction * dd;
			yield return 1;
		}
		GameObject g = tools.CreateFromResources ("LungeEffect");
		g.transform.position = ((Component)parent).transform.position + new Vector3 (0f, 5f, 0f);
		float regRange = 40f;
		// The effect is stretched along x by range / 40, so a 44-unit lunge scales it to 1.1.
		g.transform.localScale = new Vector3 (range / regRange, 1f, 1f);
		g.transform.right = direction;
		float t = 0.15f;
		while (t > 0f) {
			t -= unit.fdt ();
			yield return 1;
		}
		// After a 0.15 s pause, every non-allied unit found along range is damaged and pushed 20
		// along the stab and 5 up.
		List<unit> uu = UnitCast (parent.truePos, parent.truePos + direction * range, 2f, true, false);
		bool hit = false;
		foreach (unit u in uu) {
			if (u.team == parent.team) {
				continue;
			}
			u.Damage (damage, parent, direction, false);
			u.AddKnockBackVelocity (direction * 20f);
			u.AddKnockUpVelocity (5f);
			hit = true;
		}
		t = 0.15f;
		while (t > 0f) {
			t -= unit.fdt ();
			yield return 1;
		}
		// If anything was hit, the user bounces back 64 and up 120 after a second 0.15 s pause.
		if (hit == true) {
			Vector2 dir = -direction;
			dir = dir.normalized;
			parent.status.AddKnockBackVelocity (dir * 64f);
			parent.status.AddKnockUpVelocity (120f);
		}
		ResetWeaponSprite ();
		parent.FinishActAbility (false);
		yield break;
	}

	/// <summary>
	/// Checks that a target exists at queuePoint, then aims at the next queue point without lead.
	/// The aim is committed only if that point is within range and ClearShot allows a path 6 wide.
	/// </summary>
	public override void AIEvaluateChild(int queuePoint){

		unit u;
		Vector2 targ = aiTools.TargetForAbility (parent,queuePoint, out u, 5f, false);
		if (u == null) {
			return;
		}
		targ = aiTools.TargetForAbility (parent, 1 + queuePoint, out u, 5f, false);
		if (targ != Vector2.zero && Vector2.Distance (parent.GetCurrentDragPoint (), targ) < range) {
			if (ClearShot (parent.GetCurrentDragPoint (), targ, 6f, true, true)) {
					parent.aimingPower = this;
					clickPos = targ;
					parent.spendingLeft = 0f;
					FinishAiming ();
			}
		}
	}
}
