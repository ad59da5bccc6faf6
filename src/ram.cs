/*
 * Runs a charging ram: a short visual hop, then a straight dash that damages the first enemy or
 * obstacle in its path. SetStats derives range and damage from the man's stats and sets
 * chargeSpeed to range / fullTimer, so a full dash covers range. AimUpdate for the player, or
 * AIEvaluateChild for the AI, fixes velocity as a direction, and StartAbility may replace it by
 * auto-tracking before setting up the hop. ActUpdate counts timer down from fullTimer + hopLength,
 * spending hopLength on the hop and the rest accelerating, moving and ray-testing, and each stop
 * goes through Finish.
 */
using UnityEngine;

public class ram : ability
{
    /// <summary>
    /// Set by RayTest on a non-dodged enemy hit or on an obstacle hit; ActUpdate then runs
    /// BounceUpdate.
    /// </summary>
    bool hitYet = false;

    unit hit;

    float fullTimer = 0.5f;

    /// <summary>
    /// Offset from truePos that is the start point of the aim linecast and of the dash raycast.
    /// </summary>
    Vector2 swordOrigin = new Vector2(0, 6);

    float chargeSpeed = 200f;

    float acceleration = 1000f;

    /// <summary>
    /// Unit-length charge direction, not a speed; each frame the unit moves velocity * currentSpeed
    /// * frame time.
    /// </summary>
    public Vector2 velocity;

    /// <summary>
    /// Above fullTimer the hop runs, between fullTimer and zero the dash accelerates, and below
    /// zero it slows down.
    /// </summary>
    float timer = 0;

    float drawBodyBaseVelocity = 90f;

    float hopLength = 0.3f;

    bool pressing = false;

    float currentSpeed;

    /// <summary>
    /// After a dodge, RayTest skips casting until this runs out, so the dash carries on past the
    /// dodging unit.
    /// </summary>
    float noDamageTimer = 0f;

    float drawBodyBaseHeight;

    float drawBodyHeight;

    float drawBodyVelocity;

    float drawBodyAcceleration;

    float smokeTimer = 0f;

    float stepTimer = 0f;

    public float hitVelocity;

    public ram()
    {

    }

    public override void Reset()
    {
        swordOrigin = new Vector2(0, 6);

        code = 21;
    }

    public override void SetStats(man m)
    {
        totalCooldown = 2;

        name = "Ram";

        hitYet = false;

        hit = null;

        timer = fullTimer + hopLength;

        smokeTimer = 0f;

        autoRadius = 48;

        // For example, range 2 and speed 3 give 2*15 + 3*7 + 100 = 151, and chargeSpeed becomes
        // 151 / 0.5 = 302 per second.
        range = (m.range * 15) + (m.speed * 7) + 100;

        // Text form of the range formula above; both must change together.
        rng_formulae = "%RNGx15 + %SPDx7+100";

        chargeSpeed = (range / fullTimer);

        damage = 1 + m.strength;

        description = "Ram.";
    }

    public override void CancelAim()
    {
        SetReticle(0);
    }

    public override void AimUpdate()
    {
        Vector2 mos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        SetReticle(0);

        if (Vector2.Distance(mos, parent.truePos) > 0f)
        {
            // Reticle distance is the full dash length, chargeSpeed * fullTimer, which equals
            // range.
            float dist = (chargeSpeed * fullTimer);
            if(reticle != null)
            {
                Vector2 point = parent.truePos + swordOrigin + ((mos - (parent.truePos + swordOrigin)).normalized * dist);

                // The obstacle linecast pulls the reticle back to the first wall on the dash line.
                RaycastHit2D ray = Physics2D.Linecast(parent.truePos + swordOrigin, point, abilityPrefabs.inst.obstMask);

                if (ray.collider != null)
                {
                    point = ray.point;
                }

                reticle.transform.position = tools.RoundVector(point, -80f);

                reticle.GetComponent<abilityReticle>().parent = parent;

                reticle.GetComponent<abilityReticle>().parentDisp = swordOrigin;
            }

            // With one click over non-GUI space, the first check sets pressing and the second sees
            // it in the same call, so aiming ends; a click over GUI clears pressing.
            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;
            }
            
            if (unit.mouseClick && !uiCam.overlapGUI && pressing)
            {
                velocity = (mos - parent.truePos).normalized;

                FinishAiming();

                pressing = false;
            }
            else if (unit.mouseClick)
            {
                pressing = false;
            }
        }
        else if(reticle != null)
        {
            // Hides the reticle far off-screen while the mouse sits exactly on the unit.
            reticle.transform.position = new Vector3(-10000f, 0f, 0f);
        }
    }

    public override void StartAbility()
    {
        b = false;

        // Auto-tracking leads the target by its motion over the time the charge needs to reach it,
        // distance / chargeSpeed; if no unit is found, velocity keeps its aimed value.
        if (useAutoTrack)
        {
            unit u = FindInAutoCircle(true);

            if (u != null)
            {
                Vector2 pos;

                if (u.queuePoints > 2 && u.currentPoint < u.queuePoints)
                {
                    // With more than two queue points and some left, the target is assumed to head
                    // for its next point at moveSpeed; 150 units away at chargeSpeed 300 gives 0.5
                    // s of lead.
                    pos = u.truePos + ((u.queue[u.currentPoint].position - u.truePos).normalized * u.moveSpeed * ((u.truePos - parent.truePos).magnitude / chargeSpeed));
                }
                else
                {
                    // Otherwise the target's velocity is estimated from last frame's displacement
                    // divided by frame time.
                    pos = u.truePos + ((u.truePos - u.prevPos) / unit.fdt() * ((u.truePos - parent.truePos).magnitude / chargeSpeed));
                }

                velocity = (pos - (Vector2)parent.truePos).normalized;
            }
        }
        else
        {
            velocity = (clickPos - parent.truePos).normalized;
        }

        // Facing and drawer state follow the sign of the charge direction: up for positive y, left
        // for negative x.
        if(velocity.y > 0f)
        {
            parent.facingUp = true;

            parent.drawer.currentState = 1;
        }
        else
        {
            parent.facingUp = false;

            parent.drawer.currentState = 0;
        }

        if (velocity.x > 0f)
        {
            parent.facingLeft = false;
        }
        else
        {
            parent.facingLeft = true;
        }

        parent.drawer.SetDisplacement();

        parent.drawer.animScale = 4f;

        parent.facingUp = velocity.y > 0f;

        parent.facingLeft = velocity.x < 0f;

        if (GetParentMan().currentWeapon != null)
        {
            SetSword();
        }

        // The resting height of the draw body is captured so the hop is drawn relative to it and
        // restored afterward.
        drawBodyBaseHeight = parent.drawer.drawBody.localPosition.y;

        drawBodyHeight = drawBodyBaseHeight;

        drawBodyVelocity = drawBodyBaseVelocity;

        // An acceleration of -2v/hopLength brings the body back to its start height after
        // hopLength: 90 up and -600 per s² over 0.3 s gives 27 - 27 = 0.
        drawBodyAcceleration = -drawBodyVelocity * (2f / hopLength);

        // A unit already moving keeps its move speed going into the dash, while a still one starts
        // from rest.
        if (parent.moving)
        {
            currentSpeed = parent.moveSpeed;

        }
        else
        {
            currentSpeed = 0f;
        }
    }

    void SetSword()
    {
    }

    bool b;

    public override void ActUpdate()
    {
        if (hitYet)
        {
            BounceUpdate();
        }
        else
        {
            timer -= unit.fdt();

            // Dash phase, reached once hopLength seconds of the hop have passed.
            if(timer < fullTimer)
            {
                if (!b)
                {
                    b = true;
                }

                drawBodyHeight = drawBodyBaseHeight;

                // Accelerates at 1000 per s² while timer is positive, clamped so the speed never
                // goes above chargeSpeed.
                if (currentSpeed < chargeSpeed && timer > 0f)
                {
                    currentSpeed += unit.fdt() * acceleration;
                }

                if (currentSpeed > chargeSpeed)
                {
                    currentSpeed = chargeSpeed;
                }

                if (currentSpeed > currentSpeed * 0.65f)
                {
                    parent.drawer.animScale = 2f;
                }
                else
                {
                    parent.drawer.animScale = 1f;
                }

                // Smoke puffs spawn every 0.05 s and step sounds play every 0.16 s while dashing.
                smokeTimer -= unit.fdt();

                if (smokeTimer < 0f)
                {
                    GameObject g = Object.Instantiate(abilityPrefabs.inst.kickSmoke);

                    g.transform.position = tools.RoundVector(Random.insideUnitCircle * 5f + parent.truePos, parent.truePos.y * 0.01f);

                    smokeTimer = 0.05f;
                }

                stepTimer -= unit.fdt();

                if(stepTimer < 0f)
                {
                    soundPlayer.PlaySound(16);

                    stepTimer = 0.16f;
                }

                // The ray test runs before the move, so a hit this frame stops the unit before it
                // reaches the collider.
                if (RayTest(parent.truePos + new Vector2(0, 6f)))
                {
                    Finish();
                    return;
                }
                else
                {
                    parent.truePos += velocity * currentSpeed * unit.fdt();

                    // Past zero the dash slows at the same rate and finishes at zero speed; from
                    // 302 at 1000 per s² that takes about 0.3 s.
                    if (timer <= 0f)
                    {
                        currentSpeed -= unit.fdt() * acceleration;

                        if (currentSpeed <= 0f)
                        {
                            Finish();
                        }
                    }
                }
            }
            else
            {
                // Hop phase: only the drawn body's height is integrated here; truePos does not
                // move.
                drawBodyVelocity += drawBodyAcceleration * unit.fdt();

                drawBodyHeight += drawBodyVelocity * unit.fdt();
            }   

            parent.drawer.drawBodyHeight = drawBodyHeight;
        }
    }

    /// <summary>
    /// Returns true when the dash must stop: after a non-dodged enemy hit or any obstacle hit.
    /// </summary>
    bool RayTest(Vector2 origin)
    {
        if (noDamageTimer > 0f)
        {
            noDamageTimer -= unit.fdt();
        }
        else
        {
            RaycastHit2D[] hits;

            Vector2 hitPoint = Vector2.one;

            // Ray length is this frame's travel plus 5, so anything within this frame's step is
            // found before the move.
            hits = Physics2D.RaycastAll(parent.truePos + swordOrigin, velocity.normalized, currentSpeed * unit.fdt() + 5f, abilityPrefabs.inst.obstHitboxMask);

            if (hits.Length > 0)
            {
                for(int i = 0; i<hits.Length; i++)
                {
                    hitPoint = hits[i].point;

                    unit u = null;

                    // A collider with no parent transform is left with u null and is handled as an
                    // obstacle.
                    if (hits[i].collider.transform.parent != null)
                    {
                        u = hits[i].collider.transform.parent.GetComponent<unit>();
                    }

                    if (u != null)
                    {
                        if (u.team != parent.team)
                        {
                            soundPlayer.PlayFromResources("sounds/impact1", 1f, 1f);

                            unit.DamageReturn r = u.Damage(damage, parent, new Vector2());

                            if (r == unit.DamageReturn.damaged)
                            {
                                abilityPrefabs.SpawnHitEffect(1, u);
                            }

                            // Any result other than dodged counts as a hit: the target is stored
                            // and both units are knocked apart.
                            if (r != unit.DamageReturn.dodged)
                            {
                                hitYet = true;

                                this.hit = u;

                                drawBodyHeight = drawBodyBaseHeight;

                                if (u.status != null)
                                {
                                    hit.AddKnockBackVelocity((hit.truePos - parent.truePos).normalized * 20f);
                                }

                                // The expression -(parent - hit) equals hit - parent, so the
                                // target is pushed away from the rammer at 90 and lifted at 130.
                                u.AddKnockBackVelocity(-(parent.truePos - hit.truePos).normalized * 90f);

                                u.AddKnockUpVelocity(130f);

                                parent.AddKnockBackVelocity((parent.truePos - hit.truePos).normalized * 5f);

                                parent.AddKnockUpVelocity(20f);
                            }
                            else
                            {
                                // On a dodge, casting pauses for 0.5 s and the dash goes on.
                                noDamageTimer = 0.5f;

                                return false;
                            }

                            return true;
                        }
                    }
                    else
                    {
                        // Obstacle hit: the camera rumbles, the obstacle takes damage and the
                        // rammer bounces back from the hit point.
                        hitYet = true;

                        camScript.inst.StartRumble(1f, 0.2f, 30f);

                        HitObstacle(hits[i].collider.gameObject, damage);

                        parent.AddKnockBackVelocity((parent.truePos - hitPoint).normalized * 10f);

                        parent.AddKnockUpVelocity(30f);

                        drawBodyHeight = drawBodyBaseHeight;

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

        Vector2 pos = aiTools.TargetForAbility(parent, queuePoint, out target);

        if (target == null)
        {
            return;
        }

        // The second query looks further along the queue by an offset that rises with chargeSpeed
        // and target speed and falls with distance; chargeSpeed 300, moveSpeed 50 and distance 100
        // give round(300*50/5/100) = 30 extra points.
        pos = aiTools.TargetForAbility(parent, 1 + queuePoint + Mathf.RoundToInt(chargeSpeed * target.moveSpeed / 5f / (pos - parent.GetCurrentDragPoint()).magnitude), out target);

        // Commits only if the point is within dash length and the linecast from 6 units above the
        // drag point reaches it clear of obstacles.
        if (pos != Vector2.zero && Vector2.Distance(parent.GetCurrentDragPoint(), pos) < chargeSpeed * fullTimer)
        {
            Vector2 mos;

            mos = parent.GetCurrentDragPoint() + new Vector2(0, 6f);

            RaycastHit2D ray = Physics2D.Linecast(mos, pos, abilityPrefabs.inst.obstMask);

            if (ray.collider == null)
            {
                Vector2 caVec = new Vector2(8, 8);

                parent.aimingPower = this;

                velocity = (pos - parent.GetCurrentDragPoint()).normalized;

                parent.spendingLeft = 0f;

                FinishAiming();
            }
        }
    }

    /// <summary>
    /// Ends the act on the first update after a hit.
    /// </summary>
    void BounceUpdate()
    {
        Finish();
    }

    /// <summary>
    /// Ends the act, then restores the animation scale, displacement and weapon sprite.
    /// </summary>
    void Finish()
    {
        parent.drawer.animScale = 1f;

        parent.FinishActAbility();

        parent.drawer.stopDisplacing = false;

        ResetWeaponSprite();
    }
}
