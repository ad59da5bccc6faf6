/*
 * Two-phase charge: the unit hops in place for hopLength, then runs in one direction for fullTimer
 * seconds, speeding up to chargeSpeed and slowing down afterwards. The direction comes from player
 * aiming, from the AI's estimate of where the target will be, or from an auto-tracked target it
 * may steer toward within a 45-degree cone. On each charge frame, RayTest casts ahead of the sword
 * origin for enemies or obstacles. A hit deals damage, pushes both sides apart and switches
 * ActUpdate to BounceUpdate, which ends with Finish. timer, currentSpeed and the draw-body height
 * fields are shared by StartAbility, ActUpdate, RayTest and BounceUpdate.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class idleCharge : ability
{
    bool hitYet = false;

    unit hit;

    /// <summary>
    /// Offset of the sword from the unit's position, used for the aim line and the hit ray.
    /// </summary>
    Vector2 swordOrigin = new Vector2(0, 6);

    /// <summary>
    /// A top speed of 100 over a fullTimer of 1 second gives the reach of 100 units used for range,
    /// the aim reticle and the AI distance check.
    /// </summary>
    float chargeSpeed = 100;

    /// <summary>
    /// Rate at which speed is gained and lost, per second; from rest the unit reaches top speed in
    /// 100/550 ≈ 0.18 seconds.
    /// </summary>
    float acceleration = 550;

    float fullTimer = 1;

    Vector2 originalDirection = Vector2.zero;

    public idleCharge()
    {
        code = 1;
        totalCooldown = 1;
        name = "Charge";
        description = "Unit hops, then \ncharges in a line.";

        noMoveAfterCast = false;
    }

    /// <summary>
    /// Auto-tracked target the charge steers toward, until it falls outside the cone around
    /// originalDirection.
    /// </summary>
    unit tracking;

    public override void Reset()
    {
        swordOrigin = new Vector2(0, 6);
        code = 1;
        totalCooldown = 1;
        name = "Charge";

        hitYet = false;
        hit = null;
        // timer counts down from 1.3. The hop phase lasts while timer is at or above fullTimer,
        // roughly the first 0.3 seconds, and the charge covers the rest.
        timer = fullTimer + hopLength;
        smokeTimer = 0;
        autoRadius = 48;
        range = chargeSpeed * fullTimer;
        noMoveAfterCast = false;
        damage = GetParentMan().strength;
        description = "Unit hops, then \ncharges in a line.";
    }

    public override void CancelAim()
    {
        SetReticle(0, 0);
    }

    public override void AimUpdate()
    {
        Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        SetReticle(0, 0);
        if (Vector2.Distance(mousePos, parent.truePos) > 0f)
        {
            float distV = chargeSpeed * fullTimer;

            if (reticle != null)
            {
                // The reticle always sits at full reach from the sword origin, cut short at the
                // first obstacle on obstMask.
                Vector2 pos = parent.truePos + swordOrigin + (mousePos - (parent.truePos + swordOrigin)).normalized * distV;
                RaycastHit2D hitRay = Physics2D.Linecast(parent.truePos + swordOrigin, pos, abilityPrefabs.inst.obstMask);
                if(hitRay.collider != null)
                {
                    pos = hitRay.point;
                }
                reticle.transform.position = tools.RoundVector(pos, -80);
                reticle.GetComponent<abilityReticle>().parent = parent;
                reticle.GetComponent<abilityReticle>().parentDisp = swordOrigin;
            }
            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;
            }
            // velocity holds only a unit direction, not a speed. It is measured from truePos,
            // while the reticle is measured from the sword origin.
            if (unit.mouseClick && !uiCam.overlapGUI && pressing)
            {
                velocity = (mousePos - parent.truePos).normalized;
                FinishAiming();
                pressing = false;
            }
            else if (unit.mouseClick)
            {
                pressing = false;
            }
        }
        else
        {
            if (reticle != null)
            {
                reticle.transform.position = new Vector3(-10000, 0, 0);
            }
        }
    }

    public Vector2 velocity;

    public float hitVelocity;

    float timer;

    bool pressing;

    float currentSpeed;

    /// <summary>
    /// After a dodge, RayTest skips hit checks until this runs out.
    /// </summary>
    float noDamageTimer = 0;

    float drawBodyBaseHeight;
    float drawBodyBaseVelocity = 90;
    float drawBodyHeight;
    float drawBodyVelocity;
    float drawBodyAcceleration;

    float hopLength = 0.3f;

    float smokeTimer;
    float stepTimer;

    bool b = false;

    public override void StartAbility()
    {
        b = false;
        if (useAutoTrack)
        {
            unit closest = FindInAutoCircle();
            tracking = closest;
            if(closest != null)
            {
                Vector2 closestP;
                if(closest.queuePoints > 2 && closest.currentPoint < closest.queuePoints)
                {
                    closestP = closest.truePos;
                }
                else
                {
                    closestP = closest.truePos;
                }
                velocity = (closestP - (Vector2)parent.truePos).normalized;
                originalDirection = velocity.normalized;
                if (closest.status.knockedUp && closest.status.knockUpVelocity < 0f)
                {
                    if(closest.GetDrawBody().localPosition.y < 15)
                    {
                        closestP = closest.truePos;
                    }
                    
                }
            }
        }
        else
        {
            velocity = (clickPos - (Vector2)parent.truePos).normalized;
        }
        // A y of exactly 0 counts as facing down, and an x of exactly 0 as facing left.
        if (velocity.y > 0.0f)
        {
            parent.facingUp = true;
            parent.drawer.currentState = 1;
        }
        else
        {
            parent.facingUp = false;
            parent.drawer.currentState = 0;
        }
        if (velocity.x > 0.0f)
        {
            parent.facingLeft = false;
        }
        else
        {
            parent.facingLeft = true;
        }
        parent.drawer.SetDisplacement();
        parent.drawer.animScale = 4;
        if (GetParentMan().currentWeapon != null)
        {
            SetSword();
        }
        drawBodyBaseHeight = parent.drawer.drawBody.localPosition.y;
        drawBodyHeight = drawBodyBaseHeight;
        drawBodyVelocity = drawBodyBaseVelocity;
        // With a base velocity of 90 and a hopLength of 0.3, the acceleration is -600. The body
        // then rises for 0.15 seconds to 6.75 units and falls back to base height at 0.3 seconds,
        // when the hop phase ends.
        drawBodyAcceleration = -drawBodyVelocity * (2 / hopLength);

        // A unit that is already moving starts the charge at its move speed instead of from rest.
        if (parent.moving)
        {
            currentSpeed = parent.moveSpeed;
        }
        else
        {
            currentSpeed = 0;
        }
    }

    void SetSword()
    {
        parent.drawer.wep.transform.localScale = Vector3.one;
        parent.drawer.dontSetWeapon = true;
        Sprite wepS;
        // The larger axis of the direction picks the sprite: index 0 for right, 2 for left, 1 for
        // up, 3 for down. Equal magnitudes fall to the vertical pair.
        if(Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y))
        {
            if(velocity.x > 0)
            {
                wepS = abilityPrefabs.inst.chargeWeapons[0];
            }
            else
            {
                wepS = abilityPrefabs.inst.chargeWeapons[2];
            }
        }
        else
        {
            if(velocity.y > 0)
            {
                wepS = abilityPrefabs.inst.chargeWeapons[1];
            }
            else
            {
                wepS = abilityPrefabs.inst.chargeWeapons[3];
            }
        }
        parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = wepS;
    }


    public override void ActUpdate()
    {
        if (hitYet)
        {
            BounceUpdate();
        }
        else
        {

            timer -= unit.fdt();
            if (timer < fullTimer)
            {
                if (!b)
                {
                    b = true;
                }
                //set bounce body height to nothing AFTER timer runs out.
                drawBodyHeight = drawBodyBaseHeight;
                // Speed builds only while charge time remains and is capped at chargeSpeed just
                // below.
                if (currentSpeed < chargeSpeed && timer > 0)
                {
                    currentSpeed += unit.fdt() * acceleration;
                }
                if (currentSpeed > chargeSpeed)
                {
                    currentSpeed = chargeSpeed;
                }

                // The walk animation runs at double speed once currentSpeed is above 65% of
                // chargeSpeed, which is 65 units per second.
                if (currentSpeed > chargeSpeed * 0.65f)
                {
                    parent.drawer.animScale = 2;
                }
                else
                {
                    parent.drawer.animScale = 1;
                }
                // Smoke spawns every 0.05 seconds and a step sound plays every 0.16 seconds while
                // charging.
                smokeTimer -= unit.fdt();
                if (smokeTimer < 0)
                {
                    GameObject clone = (GameObject)GameObject.Instantiate(abilityPrefabs.inst.kickSmoke);
                    clone.transform.position = tools.RoundVector(UnityEngine.Random.insideUnitCircle * 5 + parent.truePos, parent.truePos.y * 0.01f);
                    smokeTimer = 0.05f;
                }
                stepTimer -= unit.fdt();
                if(stepTimer < 0)
                {
                    soundPlayer.PlaySound(16);
                    stepTimer = 0.16f;
                }
                // A true result means the ray found an enemy or obstacle, so the charge stops
                // right away.
                if (RayTest(parent.truePos + new Vector2(0, 6)))
                {
                    Finish();
                    return;
                }
                else
                {
                    Vector2 firstTry = velocity;
                    if(tracking != null)
                    {
                        firstTry = (tracking.truePos - parent.truePos).normalized;

                        // Once the direction to the target is more than 45 degrees off the
                        // starting direction, tracking is dropped for the rest of this charge. The
                        // unit then keeps going straight along velocity.
                        if (tools.GetAngleRadians(firstTry, originalDirection) > Mathf.PI/4f || tools.AngleOverNinety(firstTry, originalDirection))
                        {
                            tracking = null;
                            firstTry = velocity;
                        }
                        
                    }
                    // Steering changes only the movement; RayTest still casts along velocity.
                    parent.truePos += firstTry.normalized * currentSpeed * unit.fdt();
                }
                // After the timer runs out, the unit slows at 550 per second. From 100 units per
                // second it stops about 0.18 seconds later, so movement goes slightly past the
                // 1.3-second mark.
                if (timer <= 0)
                {
                    currentSpeed -= unit.fdt() * acceleration;
                    if (currentSpeed <= 0)
                    {
                        Finish();
                    }
                }
            }
            else
            {
                // During the hop, the body height is stepped by the velocity and acceleration set
                // in StartAbility.
                drawBodyVelocity += drawBodyAcceleration * unit.fdt();
                drawBodyHeight += drawBodyVelocity * unit.fdt();
            }
            parent.drawer.drawBodyHeight = drawBodyHeight;
        }

    }

    /// <summary>
    /// Returns true when the charge must stop: an enemy was struck without dodging, or a collider
    /// that has no unit was met.
    /// </summary>
    bool RayTest(Vector2 origin)
    {
        // The grace timer only counts down on frames when RayTest is called, which means charge
        // frames.
        if(noDamageTimer > 0f)
        {
            noDamageTimer -= unit.fdt();
            return false;
        }
        // The ray covers this frame's travel plus 5 units, so contact is found before the unit
        // moves past it. At 100 units per second and 1/60-second frames, the ray is about 6.7
        // units long.
        RaycastHit2D[] hits = Physics2D.RaycastAll(parent.truePos + swordOrigin, velocity.normalized, currentSpeed * unit.fdt() + 5, abilityPrefabs.inst.obstHitboxMask);
        if (hits.Length > 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                // Colliders without a parent transform are ignored.
                if (hits[i].collider != null && hits[i].collider.transform.parent != null)
                {
                    unit hit = hits[i].collider.transform.parent.GetComponent<unit>();
                    if(hit != null  && hit.team != parent.team)
                    {

                        // If the unit is locked onto one aggro target, any other enemy in the ray
                        // is passed over.
                        if (parent.onlyAggro != null && parent.onlyAggro != hit)
                        {
                            continue;
                        }
                        unit.DamageReturn r = hit.Damage(damage, parent);
                        if (r == unit.DamageReturn.damaged)
                        {
                            abilityPrefabs.SpawnHitEffect(1, hit);
                        }
                        // Any result other than a dodge counts as a hit. The target is pushed 20
                        // away, and the caster is knocked 40 back and 70 up, which starts the
                        // bounce.
                        if (r != unit.DamageReturn.dodged)
                        {
                            hitYet = true;
                            this.hit = hit;
                            drawBodyHeight = drawBodyBaseHeight;
                            drawBodyVelocity = drawBodyBaseVelocity;
                            if(hit.status != null)
                            {
                                hit.AddKnockBackVelocity((hit.truePos - this.parent.truePos).normalized * 20);
                            }

                            parent.AddKnockBackVelocity((parent.truePos - hit.truePos).normalized * 40);
                            parent.AddKnockUpVelocity(70);
                        }
                        else
                        {
                            // A dodge lets the charge carry on, and hit checks are skipped for the
                            // next 0.5 seconds of charging.
                            noDamageTimer = 0.5f;
                            return false;
                        }

                        return true;
                    }
                    else if(hit == null)
                    {
                        // A collider whose parent has no unit counts as an obstacle, and the unit
                        // bounces back 50 against the charge direction. Same-team units match
                        // neither branch and are skipped.
                        hitYet = true;
                        parent.AddKnockBackVelocity((-velocity).normalized * 50);
                        parent.AddKnockUpVelocity(70);
                        drawBodyHeight = drawBodyBaseHeight;
                        drawBodyVelocity = drawBodyBaseVelocity;
                        return true;
                    }
                }
            }
            
        }
        return false;
    }

    public override void AIEvaluateChild(int queuePoint)
    {
        unit target;
        // The first query finds a target at the current queue point; it is used only to estimate
        // how far ahead to aim.
        Vector2 targetB = aiTools.TargetForAbility(parent, queuePoint, out target, 5, false);
        if (target == null)
        {
            return;
        }
        // The lead adds 1 plus distance × target speed / 500 queue points. Example: 80 units away
        // at speed 50 gives 80*50/500 = 8, so the target is taken at queuePoint + 9.
        targetB = aiTools.TargetForAbility(parent, 1 + queuePoint + Mathf.RoundToInt((targetB - parent.GetCurrentDragPoint()).magnitude * target.moveSpeed / (5 * chargeSpeed)), out target, 5f, false);
        // A zero vector from the query is treated as no target found.
        if (targetB != Vector2.zero)
        {
            if (Vector2.Distance(parent.GetCurrentDragPoint(), targetB) < chargeSpeed * fullTimer)
            {
                if (Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0, 6), targetB, abilityPrefabs.inst.obstMask).collider == null)
                {
                    Vector2 oBS = new Vector2(8, 8);
                    parent.aimingPower = this;
                    velocity = (targetB - parent.GetCurrentDragPoint()).normalized;
                    parent.spendingLeft = 0;
                    FinishAiming();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Keeps sliding at the current speed along velocity while the body follows the hop arc again.
    /// When the body drops below base height, it spawns two smoke puffs and finishes.
    /// </summary>
    void BounceUpdate()
    {
        parent.truePos += velocity * currentSpeed * unit.fdt();
        drawBodyVelocity += drawBodyAcceleration * unit.fdt();
        drawBodyHeight += drawBodyVelocity * unit.fdt();
        if (drawBodyHeight < drawBodyBaseHeight)
        {
            GameObject clone = (GameObject)GameObject.Instantiate(abilityPrefabs.inst.kickSmoke);
            clone.transform.position = tools.RoundVector(UnityEngine.Random.insideUnitCircle * 7 + parent.truePos, parent.truePos.y * 0.01f);
            clone = (GameObject)GameObject.Instantiate(abilityPrefabs.inst.kickSmoke);
            clone.transform.position = tools.RoundVector(UnityEngine.Random.insideUnitCircle * 7 + parent.truePos, parent.truePos.y * 0.01f);
            drawBodyHeight = drawBodyBaseHeight;
            Finish();
        }

        // Here the draw body is positioned directly, whereas the charge phase passes its height
        // through parent.drawer.drawBodyHeight.
        parent.drawer.drawBody.localPosition = tools.RoundVector(new Vector2(0, drawBodyHeight), 0);
    }

    /// <summary>
    /// Common exit for all paths: it resets the animation speed, ends the action, lets the drawer
    /// move the unit's sprite again and restores the weapon sprite.
    /// </summary>
    void Finish()
    {
        parent.drawer.animScale = 1;
        parent.FinishActAbility(false);
        parent.drawer.stopDisplacing = false;
        ResetWeaponSprite();
    }
}
