/*
 * Fires a single piercing arrow after a wind-up that shortens as the caster's speed rises. While
 * aiming, the held weapon is swapped for a bow that turns toward the mouse, and a reticle marks
 * where the line of fire meets an obstacle. A click fixes the direction. StartAbility chooses the
 * direction, either by leading the nearest enemy under auto-track or from clickPos, and starts the
 * wind-up. ActUpdate then fires through Fire, waits 0.5 s, and restores the weapon. The AI casts
 * straight at the closest enemy within 500 units when nothing blocks the line.
 */
using UnityEngine;

public class felinaAnnihilate : ability {
	bool pressing = false;
	SpriteRenderer sr;
	public Vector2 direction = Vector2.one;
	float timer = 1.0f;
	float fullTimer = 1.0f;
	bool alreadyFired = false;
	float arrowVelocity = 1600.0f;
	float arrowTimer = 5.0f;
	int damage = 15;
	Vector2 origin = new Vector2(0.0f,6.0f);
	public felinaAnnihilate() {
	}
	/// <summary>
	/// Loads the bow sprite object once and re-parents it on each call. Damage is set to 5,
	/// replacing the field's 15, and Fire hands that value to each arrow.
	/// </summary>
	public override void Reset() {
		alreadyFired = false;
		if (sr == null) {
			sr = (spriteRef.GetSpriteObject("felinaAnnihilateSR")).GetComponent<SpriteRenderer>();
			sr.transform.position = parent.transform.position + new Vector3(0.0f, 8.0f, 0.0f);
		}
		if (parent.drawer.drawBody != null) {
			sr.transform.parent = parent.drawer.drawBody;
		} else {
			sr.transform.parent = parent.transform;
		}
		sr.sprite = null;
		code = 17;
		totalCooldown = 3;
		autoRadius = 48.0f;
		name = "Piercer";
		damage = 5;
		// Speed shortens the wind-up by its fraction; the wind-up never drops below 0.
		fullTimer = Mathf.Max(0.0f, 0.7f - GetParentMan().speed * 0.004333333f);
		description = "Unit fires an\narrow that\npierces enemies.";
		noMoveAfterCast = false;
		overrideNoMove = true;
	}
	public override void CancelAim()
    {
        // Moving the reticle to x = -10000 takes it out of view. Clearing its parent stops it from
        // following the unit.
        SetReticle(0);
        if (reticle != null) {
            reticle.transform.position = new Vector3(-10000, 0, 0);
            reticle.GetComponent<abilityReticle>().parent = null;
        }
    }
    /// <summary>
    /// Each aiming frame hides the held weapon and turns the bow toward the mouse. The reticle goes
    /// 2000 units out along that line, or to the first obstacle on justObstMask.
    /// </summary>
    public override void AimUpdate()
    {
		SetWeaponSprite(null);
		parent.mobStats.hasWeapon = false;
		Vector2 worldPoint = (Vector2)(Camera.main.ScreenToWorldPoint(FInput.mousePosition));
		sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(worldPoint - parent.truePos), false);
		sr.transform.localScale = Vector3.one * 4.0f;
		SetReticle(0);
		if (Vector2.Distance(worldPoint, parent.truePos) > 0.0f) {
			float dist = 2000.0f;
			if (reticle != null) {
                Vector2 dest = parent.truePos + (worldPoint - parent.truePos).normalized * dist;
                RaycastHit2D h = Physics2D.Linecast(parent.truePos + origin, dest, abilityPrefabs.inst.justObstMask);
                if (h.collider != null) {
                    dest = h.point;
                }
				reticle.transform.position = tools.RoundVector(dest, -80.0f);
				reticle.GetComponent<abilityReticle>().parent = parent;
				reticle.GetComponent<abilityReticle>().parentDisp = origin;
			}
        	// Both checks see the same click. A click off the GUI therefore sets pressing and
        	// finishes aiming in the same frame, while a click over the GUI only clears pressing.
        	if (unit.mouseClick && !uiCam.overlapGUI) {
				pressing = true;
			}
			if (unit.mouseClick && !uiCam.overlapGUI && pressing) {
				direction = (worldPoint - parent.truePos).normalized;
				if (reticle != null) {
					reticle.transform.position = new Vector3(-10000, 0, 0);
					reticle.GetComponent<abilityReticle>().parent = null;
				}
				ResetWeaponSprite();
				FinishAiming();
				sr.sprite = null;
				pressing = false;
			} else if (unit.mouseClick) {
				pressing = false;
			}
		} else {
			if (reticle != null) {
				reticle.transform.position = new Vector3(-10000, 0, 0);
			}
		}
		// The bow's z of +1 or -1 puts it behind the body when aiming upward and in front when
		// aiming downward.
		if (worldPoint.y > parent.truePos.y) {
			sr.transform.localPosition = new Vector3(0.0f, 6.0f, 1.0f);
			parent.facingUp = true;
		} else {
			sr.transform.localPosition = new Vector3(0.0f, 6.0f, -1.0f);
			parent.facingUp = false;
		}
	}
	public override void ActUpdate() {
		// One timer serves two phases: first the wind-up before Fire, then a 0.5 s hold before the
		// ability finishes and the weapon returns.
		if (!alreadyFired) {
			timer -= unit.fdt();
			if (timer < 0.0f) {
				Fire();
				alreadyFired = true;
				timer = 0.5f;
			}
		} else {
			timer -= unit.fdt();
			if (timer < 0.0f) {
				sr.sprite = null;
				parent.FinishActAbility(false);
				ResetWeaponSprite();
				parent.mobStats.hasWeapon = true;
			}
		}
	}
	public override void StartAbility() {
		if (useAutoTrack) {
			unit closest = FindInAutoCircle(true, false, false);
			if (closest != null) {
				// Leads the target by its last-frame velocity times flight time plus wind-up. For
				// example, a target 320 units away takes 0.2 s at 1600, and with a 0.5 s wind-up
				// the aim is 0.7 s ahead. With no target found, direction keeps its previous
				// value.
				Vector2 pred = closest.truePos + (closest.truePos - closest.prevPos) / unit.fdt() * ((closest.truePos - parent.truePos).magnitude/arrowVelocity + fullTimer);
				direction = (pred - parent.truePos).normalized;
			}
		} else {
			direction = (clickPos - parent.truePos).normalized;
		}
		parent.moving = false;
		SetWeaponSprite(null);
		parent.mobStats.hasWeapon = false;
		sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), false);
		sr.transform.localScale = Vector3.one * 4.0f;
		// With speed 60 the wind-up is 0.7 - 0.26 = 0.44 s, and at speed 162 or more it is 0.
		timer = fullTimer;
		float offset = -1.0f;
		// The bow sits 6 units up when its parent transform carries a unit component, and at -1
		// otherwise.
		if (sr.transform.parent.GetComponent<unit>() != null) {
			offset = 6.0f;
		}
		if (direction.y > 0.0f) {
			sr.transform.localPosition = new Vector3(0.0f, offset, 1.0f);
			parent.facingUp = true;
		} else {
			sr.transform.localPosition = new Vector3(0.0f, offset, -1.0f);
			parent.facingUp = false;
		}
	}
	/// <summary>
	/// Shows the bow sprite that GetBow returns with its flag set, then launches the arrow at 1600
	/// units per second from 6 units above the unit's feet.
	/// </summary>
	void Fire() {
		alreadyFired = true;
		sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), true);
		GameObject a = UnityEngine.Object.Instantiate(abilityPrefabs.inst.marksmanArrow);
		a.GetComponent<arrow>().velocity = direction * arrowVelocity;
		a.GetComponent<arrow>().truePos = parent.truePos + origin;
		a.GetComponent<arrow>().team = parent.team;
		a.GetComponent<arrow>().damage = damage;
		a.GetComponent<arrow>().parent = parent;
		a.GetComponent<arrow>().OverrideStart();
		soundPlayer.PlaySound(29);
		soundPlayer.PlaySound(30);
	}
	public override void AIEvaluateChild(int queuePoint)
    {
        unit target = aiTools.FindClosestEnemy(parent, 500.0f);
        if (target != null) {
            // arrowVelocity times arrowTimer is 8000, so any enemy found in the 500-unit search
            // passes this test. The shot is taken only with a clear line on justObstMask, and
            // spendingLeft is set to 0.
            if (Vector2.Distance(parent.GetCurrentDragPoint(), target.GetHome()) < arrowVelocity * arrowTimer) {
                if (Physics2D.Linecast(parent.GetCurrentDragPoint(), target.GetHome(), abilityPrefabs.inst.justObstMask).collider == null) {
                    parent.aimingPower = this;
                    direction = (target.GetHome() - parent.GetCurrentDragPoint()).normalized;
                    parent.spendingLeft = 0.0f;
                    FinishAiming();
                }
            }
        }
    }
}
