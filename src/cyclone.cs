/*
 * Runs a charging spin attack in two phases. StartAbility fixes a direction, either toward the
 * click or toward a predicted spot for an auto-tracked target, and sets up a short hop. ActUpdate
 * then plays that hop and, once the timer drops below fullTimer, swaps the body for a tornado
 * sprite. The tornado accelerates to chargeSpeed, bounces off obstacles and units, damages enemies
 * it touches and finally slows to a stop before Finish hands control back to the unit. The timer,
 * currentSpeed and velocity fields carry this state between frames, and Reset must run before each
 * use so the timer starts at fullTimer plus hopLength.
 */
using UnityEngine;

public class cyclone : ability
{

    bool hitYet;
    unit hit;
    public Vector2 velocity;
    float timer;
    bool pressing;

    /// <summary>
    /// Length of the spinning phase in seconds; with chargeSpeed 100 it also sets the reach, 100 *
    /// 1.7 = 170 units.
    /// </summary>
    float fullTimer = 1.7f;
    Vector2 swordOrigin = new Vector2(0,6);
    float currentSpeed;
    float chargeSpeed = 100;
    /// <summary>
    /// Units per second gained while spinning up and lost while spinning down, so reaching
    /// chargeSpeed from rest takes about 100 / 550 ≈ 0.18 s.
    /// </summary>
    float acceleration = 550;

    float noDamageTimer;

    float drawBodyBaseHeight;
    float drawBodyHeight;
    float drawBodyVelocity;
    float drawBodyAcceleration;
    /// <summary>
    /// Initial upward speed of the hop, paired with an acceleration chosen so the body lands back
    /// at its base height after hopLength.
    /// </summary>
    float drawBodyBaseVelocity = 90;
    float hopLength = .3f;
    float smokeTimer;
    float stepTimer;
    /// <summary>
    /// Set once the tornado sprite has been spawned, so it is created only on the first spinning
    /// frame.
    /// </summary>
    bool b;

    public float hitVelocity;

    SpriteRenderer spinAnim;

    float damageTimer;
    float spinRadius = 16;
    float knockUp = 50;
    float knockBack = 75;

    public cyclone()
    {
        code = 1;
        totalCooldown = 3;
        name = "Cyclone";
        description = "Unit spins in\na direction,\nand bounces off\nobstacles.";
    }
    public override void SetStats(man m)
    {
        totalCooldown = 4;
        // With a strength of 4 this gives 1 + 2 = 3 damage per hit.
        damage = 1 + m.strength / 2;
        canUseAuto = false;
        canUseAdjusted = false;
        numHits = -1;
    }
    unit[] alreadyHit;
    int numHit;
    public override void Reset()
    {
        swordOrigin = new Vector2(0, 6);
        hitYet = false;
        hit = null;

        // The timer starts 0.3 s above fullTimer; ActUpdate treats everything above fullTimer as
        // the hop and the rest as the spin.
        timer = fullTimer+hopLength;
        smokeTimer = 0;
        autoRadius = 48;
        // Reported range matches the reticle reach used in AimUpdate.
        range = chargeSpeed*fullTimer;
    }

    public override void CancelAim()
    {
        SetReticle(0, 0, 0);
    }

    public override void AimUpdate()
    {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        SetReticle(0, 0, 0);
        if (Vector2.Distance(mousePos, parent.truePos) > 0)
        {
            float fullRange = chargeSpeed*fullTimer;

            if (reticle != null)
            {
                // Aims from the sword origin rather than the unit's feet, reaching the full 170
                // units toward the mouse.
                Vector2 clayput = parent.truePos + (swordOrigin) + (mousePos - (parent.truePos+(swordOrigin))).normalized * fullRange;

                    // If an obstacle lies on that line, the reticle is pulled back to the first
                    // contact point.
                    RaycastHit2D hit = Physics2D.Linecast(parent.truePos + (swordOrigin), clayput, abilityPrefabs.inst.obstMask);
                    if (hit.collider != null)
                    {
                        clayput = hit.point;
                    }

                    reticle.transform.position = tools.RoundVector(clayput, -80);
                    reticle.GetComponent<abilityReticle>().parent = parent;
                    reticle.GetComponent<abilityReticle>().parentDisp = (swordOrigin);
            }
            

            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;
            }

            // A click outside the GUI sets pressing just above, so the same frame commits the
            // direction and ends aiming.
            if (unit.mouseClick && !uiCam.overlapGUI && pressing)
            {
                velocity = (mousePos - parent.truePos).normalized;
                FinishAiming();
                pressing = false;
            }
            else
            {
                if (unit.mouseClick)
                {
                    pressing = false;
                }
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

    public override void StartAbility()
    {
        alreadyHit = new unit[150];

        b = false;
        if (useAutoTrack)
        {
            unit u = FindInAutoCircle(true, false, false, false);
            if (u != null)
            {
                // Lead time is the straight-line travel time at full spin speed, e.g. a target 50
                // units away gives 0.5 s.
                float time = (u.truePos - parent.truePos).magnitude / chargeSpeed;
                Vector2 guessPoint;

                // A target walking a path with more than two points is projected toward its next
                // queued point at its own move speed.
                if (u.queuePoints > 2 && u.currentPoint < u.queuePoints)
                {
                    guessPoint = u.truePos + (u.queue[u.currentPoint].position - u.truePos).normalized * u.moveSpeed * time;
                }
                else
                {
                    // Otherwise the last frame's displacement divided by the frame time gives a
                    // velocity to extrapolate from.
                    guessPoint = u.truePos + ((u.truePos - u.prevPos) / unit.fdt()) * time;
                }

                velocity = (guessPoint - parent.truePos).normalized;
            }
        }
        else
        {
            velocity = (clickPos - parent.truePos).normalized;
        }

        if (velocity.y > 0)
        {
            parent.facingUp = true;
            parent.drawer.currentState = 1;
        }
        else
        {
            parent.facingUp = false;
            parent.drawer.currentState = 0;

        }
        // A purely vertical direction (x of 0) counts as facing left.
        if (velocity.x > 0)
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
        // With a base speed of 90 and a hop of 0.3 s this is -600, and 90 * 0.3 - 600 * 0.3² / 2 =
        // 0, so the hop ends at its starting height.
        drawBodyAcceleration = -drawBodyVelocity * (2 / hopLength);

        // A unit already walking starts the spin at its walking speed instead of from rest.
        if(parent.moving)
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
    }

    public override void ActUpdate()
    {
        damageTimer -= unit.fdt();
        timer -= unit.fdt();
        // Above fullTimer only the hop integration in the else branch runs; this branch is the
        // spin itself.
        if (timer < fullTimer)
        {
            if (!b)
            {
                spinAnim = (Object.Instantiate(Resources.Load("yellowTornado")) as GameObject).GetComponent<SpriteRenderer>();
                spinAnim.transform.parent = parent.transform;
                spinAnim.transform.localPosition = new Vector3(0, 7, -1);

                parent.visibleOverride = false;
                
                // The body is scaled to zero so only the tornado shows; it is restored once the
                // timer runs out.
                parent.GetComponent<unitDrawer>().drawBody.transform.localScale = Vector3.zero;

                b = true;
            }

            drawBodyHeight = drawBodyBaseHeight;

            // Speed only grows while the timer is positive; after that the block below reduces it.
            if (currentSpeed < chargeSpeed && timer > 0)
            {
                currentSpeed += unit.fdt() * acceleration;
            }
            if (currentSpeed > chargeSpeed)
            {
                currentSpeed = chargeSpeed;
            }
            if (currentSpeed > currentSpeed*.65f)
            {
                parent.drawer.animScale = 2f;
            }
            else
            {
                parent.drawer.animScale = 1f;
            }

            smokeTimer -= unit.fdt();
            if (smokeTimer < 0)
            {
                GameObject go = Object.Instantiate(abilityPrefabs.inst.kickSmoke);
                go.transform.position = tools.RoundVector(Random.insideUnitCircle * 5 + parent.truePos, parent.truePos.y * .01f);
                smokeTimer = .05f;
            }

            stepTimer -= unit.fdt();
            if(stepTimer < 0)
            {
                soundPlayer.PlayFromResources("sounds/spinner", 1, 1);
                stepTimer = .24f;
            }

            // Looks ahead two frames of full-speed travel so a wall is met before the unit moves
            // into it, and mirrors the direction about the wall's normal.
            RaycastHit2D hit = Physics2D.Raycast(parent.truePos, velocity.normalized, chargeSpeed * unit.fdt() * 2, abilityPrefabs.inst.obstMask);

            if (hit.collider != null)
            {
                velocity = Vector3.Reflect(velocity.normalized, hit.normal);
                camScript.inst.StartRumble(4, .2f, 30);
            }
            else
            {
                // Handles being already inside an obstacle: it casts a line toward that collider's
                // centre and reflects off the surface it meets.
                if (Physics2D.OverlapCircle(parent.truePos, spinRadius/3, abilityPrefabs.inst.obstMask) != null)
                {
                    Collider2D col = Physics2D.OverlapCircle(parent.truePos, spinRadius / 3, abilityPrefabs.inst.obstMask).GetComponent<Collider2D>();
                    RaycastHit2D hit2 = Physics2D.Linecast(parent.truePos, col.transform.position, abilityPrefabs.inst.obstMask);

                    if (hit2.collider != null)
                    {
                        velocity = Vector3.Reflect(velocity.normalized, hit2.normal);
                        camScript.inst.StartRumble(4, .2f, 30);
                    }
                }
                else if (damageTimer <= 0)
                {
                    // Hits happen only when damageTimer has run out, and at most one enemy per
                    // frame, because each branch ends the loop with break.
                    Collider2D[] cols = Physics2D.OverlapCircleAll(parent.truePos, spinRadius, abilityPrefabs.inst.justHitBoxMask);
                    for (int i = 0; i < cols.Length; i++)
                    {
                        if (cols[i].transform.parent.GetComponent<unit>().team != parent.team)
                        {
                            unit u = cols[i].transform.parent.GetComponent<unit>();
                            if (AlreadyHitUnit(u))
                            {
                                break;
                            }
                            unit.DamageReturn ret = u.Damage(damage, parent, new Vector2());
                            // A 0.04 s pause between hits stops the same contact from dealing
                            // damage on consecutive frames.
                            damageTimer = .04f;
                            u.AddKnockUpVelocity(knockUp);
                            u.AddKnockBackVelocity((u.truePos - parent.truePos).normalized * knockBack);
                            if (ret != unit.DamageReturn.dodged)
                            {
                                // Unless the hit was dodged, the spin bounces away along the line
                                // from the unit to the target.
                                velocity = Vector3.Reflect(velocity.normalized, (u.truePos - parent.truePos).normalized);
                            }
                            break;
                        }
                    }
                }

            }


            parent.truePos += velocity * currentSpeed * unit.fdt();

            if (timer <= 0)
            {
                parent.GetComponent<unitDrawer>().drawBody.transform.localScale = Vector3.one;

                // After the spin time is over, speed decreases at the same rate it grew, and the
                // ability ends when it reaches zero.
                currentSpeed -= unit.fdt() * acceleration;
                parent.visibleOverride = true;
                if (currentSpeed <= 0)
                {
                    Finish();
                }
            }
        }
        else
        {
            drawBodyVelocity += drawBodyAcceleration * unit.fdt();
            drawBodyHeight += drawBodyVelocity * unit.fdt();
        }
        parent.drawer.drawBodyHeight = drawBodyHeight;
    }

    /// <summary>
    /// Deals damage to every enemy within spinRadius of the sword origin that AlreadyHitUnit does
    /// not report, recording each one in alreadyHit, and always returns false. While noDamageTimer
    /// is positive it only counts that timer down, and it does nothing before the tornado sprite
    /// exists.
    /// </summary>
    bool RayTest(Vector2 origin)
    {
        if (noDamageTimer > 0)
        {
            noDamageTimer -= unit.fdt();
            return false;
        }
        else
        {
            if (spinAnim == null)
            {
                return false;
            }

            Collider2D[] cols = Physics2D.OverlapCircleAll(parent.truePos + swordOrigin, spinRadius, abilityPrefabs.inst.justHitBoxMask);
            for(int i = 0; i < cols.Length; i++)
            {
                unit u = cols[i].transform.parent.GetComponent<unit>();
                if(u.team != parent.team && !AlreadyHitUnit(u))
                {
                    u.Damage(damage, parent, new Vector2());
                    alreadyHit[numHit] = u;
                    numHit += 1;
                }
            }

            return false;
        }
    }

    bool AlreadyHitUnit(unit u)
    {
        return false;
    }

    public override void AIEvaluateChild(int queuePoint)
    {
        unit target;

        // The first lookup only confirms that a target exists and gives its position for the lead
        // estimate below.
        Vector2 targetPos = aiTools.TargetForAbility(parent, queuePoint, out target, 5 * 1, false);

        if (target == null)
        {
            return;
        }


        // Looks further along the target's path by a lead estimate, e.g. move speed 50 at distance
        // 100 gives round(100 * 50 / (5 * 100)) = 10, so point queuePoint + 11 is used.
        targetPos = aiTools.TargetForAbility(parent, 1 + queuePoint + Mathf.RoundToInt((chargeSpeed*target.moveSpeed)/((5 * 1) * (targetPos - parent.GetCurrentDragPoint()).magnitude)), out target, 5*1, false);

        if (targetPos != Vector2.zero)
        {
            // Commits only if the predicted point is within the 170-unit reach and the line from
            // the sword height to it is free of obstacles.
            if (Vector2.Distance(parent.GetCurrentDragPoint(), targetPos) < chargeSpeed * fullTimer)
            {
                if (Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0, 6), targetPos, abilityPrefabs.inst.obstMask).collider == null)
                {
                    parent.aimingPower = this;
                    velocity = (targetPos - parent.GetCurrentDragPoint()).normalized;
                    parent.spendingLeft = 0;

                    FinishAiming();
                }
            }
        }

    }

    /// <summary>
    /// Moves the unit along velocity while integrating the hop height. Once the height falls below
    /// its base, it spawns two smoke puffs, snaps the height back to the base and calls Finish.
    /// </summary>
    void BounceUpdate()
    {
        parent.truePos += velocity * currentSpeed * unit.fdt();

        drawBodyVelocity += drawBodyAcceleration * unit.fdt();
        drawBodyHeight += drawBodyVelocity * unit.fdt();

        if (drawBodyHeight < drawBodyBaseHeight)
        {
            GameObject go;
            go = Object.Instantiate(abilityPrefabs.inst.kickSmoke);
            go.transform.position = tools.RoundVector(Random.insideUnitCircle * 7 + parent.truePos, parent.truePos.y * .01f);
            go = Object.Instantiate(abilityPrefabs.inst.kickSmoke);
            go.transform.position = tools.RoundVector(Random.insideUnitCircle * 7 + parent.truePos, parent.truePos.y * .01f);
            drawBodyHeight = drawBodyBaseHeight;
            Finish(); 
        }
        parent.drawer.drawBody.localPosition = tools.RoundVector(new Vector2(0, drawBodyHeight), 0);
    }

    /// <summary>
    /// Restores the animation speed and display settings that the spin changed, then ends the
    /// unit's act.
    /// </summary>
    void Finish()
    {
        parent.drawer.animScale = 1f;
        parent.FinishActAbility(false);
        parent.drawer.stopDisplacing = false;
        ResetWeaponSprite();
    }

}
