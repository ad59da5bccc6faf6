/*
 * Runs a single-arrow bow attack, from aiming through firing. While aiming, the bow sprite follows
 * the cursor, and a reticle sits at full range along that line, pulled back to the first obstacle.
 * A click stores the firing direction. StartAbility may instead aim at a unit found in the auto
 * circle, then starts a wind-up timer. ActUpdate counts that timer down, calls Fire once, then
 * holds for half a second before finishing. Fire passes direction, team, damage, tracking target
 * and range to a spawned arrow. The AI path aims only at the closest enemy that is within range
 * and has a clear line.
 */
using UnityEngine;

public class shoot : ability {
    float timer = 1f;
    float fullTimer = 1f;
    Vector2 origin = new Vector2(0, 6);

    SpriteRenderer sr;
    bool pressing;
    bool alreadyFired;
    public Vector2 direction = Vector2.one;
    float arrowVelocity = 600f;
    float arrowTimer = 5;
    unit tracking;

    public shoot () {
        
        name = "Shoot";
        description = "Unit fires an \narrow in one\ndirection.";
        canUseAuto = false;
    }

    public override void SetStats(man m) {
        numHits = 1;
        totalCooldown = 2;
        canUseAuto = false;
        // Wind-up shrinks with speed: speed 30 gives 0.7 - 0.13 = 0.57 seconds before the arrow
        // leaves.
        fullTimer = 0.7f-m.speed*(.13f/30f);
        // For example, strength 4 gives 3 damage.
        damage = 1 + m.strength/2;
        dmg_formulae = "%STR/2 + 1";
        // A range stat of 2 gives 140 world units of reach and an auto-target radius of 32.
        range = 100f + m.range*20f;
        rng_formulae = "%RNG*20 + 100";
        autoRadius = 24 + m.range*4;
        adj_formulae = "%RNGx4+24";
        firesOver = true;
    }

    public override void Reset () {
        firesOver = true;
        alreadyFired = false;
        if (sr == null) {
            sr = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0, 8f, 0);
        }
        if (parent.drawer.drawBody != null) {
            sr.transform.parent = parent.drawer.drawBody;
        } else {
            sr.transform.parent = parent.transform;
        }
        // The bow stays hidden until AimUpdate or StartAbility assigns a sprite.
        sr.sprite = null;
    }

    public override void CancelAim () {
        SetReticle(0, 0);
        if (reticle != null) {
            reticle.transform.position = new Vector3(-10000, 0, 0);
            reticle.GetComponent<abilityReticle>().parent = null;
        }
    }

    public override void AimUpdate () {
        SetWeaponSprite(null);
        Vector2 mPos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(mPos-parent.truePos), false);
        
        SetReticle (0, 0);
        // With the cursor exactly on the unit there is no direction, so the reticle is parked
        // off-screen instead.
        if (Vector2.Distance(mPos, parent.truePos) > 0) {
            float range = this.range;

            reticle.GetComponent<abilityReticle>().mainRange = range;

        
            if (reticle != null) {
                Vector2 dir;
                // The endpoint is measured from the unit, but the obstacle linecast starts at the
                // bow origin, which is 6 units up.
                dir = parent.truePos + (mPos-parent.truePos).normalized*range;
            
                RaycastHit2D rHit = Physics2D.Linecast(parent.truePos + origin, dir, abilityPrefabs.inst.justObstMask);
                if (rHit.collider != null) {
                    dir = rHit.point;
                }
                reticle.transform.position = tools.RoundVector(dir, -80f);
                reticle.GetComponent<abilityReticle>().parent = parent;
                reticle.GetComponent<abilityReticle>().parentDisp = origin;
            }
        
            // A click that is not over the GUI sets pressing and passes the next check in the same
            // frame. A click over the GUI only clears pressing.
            if (unit.mouseClick && !uiCam.overlapGUI) {
                pressing = true;
            }
        
            if (unit.mouseClick && !uiCam.overlapGUI && pressing) {
                // Direction is taken from the unit's position, not the raised bow origin, so
                // arrows fly parallel to the cursor line.
                direction = (mPos-parent.truePos).normalized;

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

        // The z of 1 or -1 places the bow behind or in front of the body, depending on whether the
        // cursor is above the unit.
        if (mPos.y > parent.truePos.y) {
            sr.transform.localPosition = new Vector3(0, -1, 1f);
            parent.facingUp = true;
        } else {
            sr.transform.localPosition = new Vector3(0, -1, -1f);
            parent.facingUp = false;
        }
    }

    /// <summary>
    /// Two phases share one timer: the wind-up ends in Fire, then a 0.5-second follow-through ends
    /// the action and restores the weapon sprite.
    /// </summary>
    public override void ActUpdate () {
        if (!alreadyFired) {
            timer -= unit.fdt();
            if (timer < 0) {
                Fire();
                alreadyFired = true;
                timer = 0.5f;
            }
        } else {
            timer -= unit.fdt();
            if (timer < 0) {
                sr.sprite = null;
                parent.FinishActAbility();
                ResetWeaponSprite();
            }
        }
    }

    // goes here all the shit that plays on right-click of your ability.
    public override void StartAbility () {
        alreadyFired = false;

        if (useAutoTrack) {
            // The found unit is kept in tracking even when null, and Fire hands it to the arrow.
            unit u = FindInAutoCircle();
            tracking = u;
            if (u != null) {
                Vector2 target;
                if (u.queuePoints > 2 && u.currentPoint < u.queuePoints) {
                    target = u.truePos;
                } else {
                    target = u.truePos;
                }

                direction = (target - parent.truePos).normalized;
            }
        } else {
            direction = (clickPos-parent.truePos).normalized;
        }

        parent.moving = false;
        SetWeaponSprite(null);
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), false);

        timer = fullTimer;

        // The vertical offset is 6 when the sprite hangs straight off the unit's transform and -1
        // when it hangs off drawBody.
        float f = -1;
        if (sr.transform.parent.GetComponent<unit>() != null) {
            f = 6;
        }

        if (direction.y > 0) {
            sr.transform.localPosition = new Vector3(0, f, 1f);
            parent.facingUp = true;
        } else {
            sr.transform.localPosition = new Vector3(0, f, -1f);
            parent.facingUp = false;
        }
    }

    // internal, not an override. it's for actually firing your shit.
    void Fire () {
        alreadyFired = true;

        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), true);

        GameObject arrow = Object.Instantiate(Resources.Load("arrow")) as GameObject;
        // Speed is 600 per unit of time along the normalized direction, and the arrow spawns at
        // the bow origin, not at the unit's feet.
        arrow.GetComponent<arrow>().velocity = direction*arrowVelocity;
        arrow.GetComponent<arrow>().truePos = parent.truePos + origin;
        arrow.GetComponent<arrow>().team = parent.team;
        arrow.GetComponent<arrow>().damage = damage;
        arrow.GetComponent<arrow>().parent = parent;
        arrow.GetComponent<arrow>().tracking = tracking;

        soundPlayer.PlayFromResources("sounds/bowFire", 1, 1);
        arrow.GetComponent<arrow>().OverrideStart();
        // rangeOut is assigned after OverrideStart, so anything OverrideStart reads from it still
        // sees the arrow's own value.
        arrow.GetComponent<arrow>().rangeOut = range;
    }

    public override void AIEvaluateChild(int queuePoint) {
        // The search radius is 500, but the target is only used if it is within this ability's
        // range of the planned drag point.
        unit targ = aiTools.FindClosestEnemy(parent, 500, false, false, false);
        if (targ == null) {return;}
        if (targ != null && Vector2.Distance(parent.GetCurrentDragPoint(), targ.GetHome()) < this.range) {
            // The target is accepted only if no obstacle lies between the bow origin at the drag
            // point and the target's home position.
            if (Physics2D.Linecast(parent.GetCurrentDragPoint() + origin, targ.GetHome(), abilityPrefabs.inst.justObstMask).collider == null) {
                parent.aimingPower = this;
                direction = (targ.GetHome()-parent.GetCurrentDragPoint()).normalized;
                // spendingLeft is zeroed once the shot is committed.
                parent.spendingLeft = 0;
                FinishAiming();
            }
        }
    }
}
