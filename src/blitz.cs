/*
 * Runs a charge ability. After a short hop, the unit accelerates in a straight line up to 4000
 * units per second for 5 seconds. The first enemy or obstacle it meets ends the run with a recoil
 * bounce. Aiming or StartAbility picks the heading, leading an auto-tracked target by its expected
 * motion. ActUpdate then steps through hop, charge and braking, RayTest handles contact and
 * BounceUpdate plays the recoil hop. Finish stops the particle trail spawned when the charge
 * begins, restores the animation and weapon sprite, and ends the ability.
 */
using UnityEngine;

public class blitz : ability
{
    /// <summary>
    /// Reset loads fullTimer plus hopLength (5.3 s). Values at or above fullTimer are the opening
    /// hop, values below it the charge, and values at or below zero the braking.
    /// </summary>
    float timer;
    float fullTimer = 5.0f;
    float chargeSpeed = 4000.0f;
    float acceleration = 8050.0f;
    float currentSpeed = 0.0f;
    float drawBodyBaseHeight;
    float drawBodyHeight = 0.0f ;
    /// <summary>
    /// Initial upward speed of the drawn body at the start of the hop.
    /// </summary>
    float drawBodyBaseVelocity = 90.0f;
    float drawBodyVelocity ;
    float drawBodyAcceleration;
    float hopLength = 0.3f;
    /// <summary>
    /// After a dodged hit, RayTest ignores all contacts until this runs out, so the charge passes
    /// the unit that dodged.
    /// </summary>
    float noDamageTimer = 0.0f;

    bool hitYet = false;
    unit hit;
    float smokeTimer = 0.0f;
    float stepTimer = 0.0f;

    public Vector2 velocity;
    bool pressing = false;
    Vector2 swordOrigin = new Vector2(0.0f,6.0f);
    public float hitVelocity;
    /// <summary>
    /// Set once the charge sound and particle trail have been spawned, so this happens once per
    /// cast.
    /// </summary>
    bool b = false;
    GameObject valkParticles;
    public blitz()
    {
        code = 1;
        totalCooldown = 1;
        name = "Charge";
        description = "Unit charges at\ngreat speed, across\nvast distances, dealing\nmassive damage.";
    }

    public override void Reset()
    {
        swordOrigin = new Vector2(0.0f, 6.0f);
        code = 1;
        totalCooldown = 1;
        name = "Charge";
        hitYet = false;
        hit = null;
        timer = fullTimer+hopLength;
        smokeTimer = 0.0f;
        autoRadius = 48.0f;
        description = "Unit charges at\ngreat speed, across\nvast distances, dealing\nmassive damage.";
    }
    public override void SetStats(man m)
    {
        // Example: 4000 × 5 = 20000, the reach used by the reticle and the AI.
        range = chargeSpeed * fullTimer;
        damage = 5 + m.strength;
     }
    public override void CancelAim()
    {
        SetReticle(0, 0f, 0);
    }
    public override void AimUpdate()
    {
        Vector2 worldClick = Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        SetReticle(0, 0f, 0);
        if (Vector2.Distance(worldClick, parent.truePos) > 0.0f)
        {
            float r = chargeSpeed * fullTimer;
            if (reticle != null)
            {
                // The reticle is measured from the sword origin 6 units above the unit and clamped
                // to the first obstacle. The stored heading is taken from the unit's own position.
                Vector2 posClampAttempt = parent.truePos + swordOrigin + (worldClick - (parent.truePos + swordOrigin)).normalized * r; ;
                RaycastHit2D hit = Physics2D.Linecast(parent.truePos+swordOrigin, posClampAttempt, abilityPrefabs.inst.obstMask);
                if (hit.collider != null)
                {
                    posClampAttempt = hit.point;
                }
                reticle.transform.position = tools.RoundVector(posClampAttempt, -80);
                reticle.GetComponent<abilityReticle>().parent = parent;
                reticle.GetComponent<abilityReticle>().parentDisp = swordOrigin;
            }

            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;
            }

            if (unit.mouseClick && !uiCam.overlapGUI && pressing == true)
            {
                velocity = (worldClick - parent.truePos).normalized;
                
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
                reticle.transform.position = new Vector3(-10000, 0, 0);
        }

    }

    public override void StartAbility()
    {
        b = false;
        // Aims where the target should be after the time a full-speed charge needs to reach it,
        // distance / 4000. If nothing is found, velocity keeps its previous value.
        if (useAutoTrack)
        {
            unit fe = FindInAutoCircle(true, false, false, false);
            if (fe != null)
            {
                Vector2 tPos;
                // A unit with more than two queued points and some left is projected toward its
                // current point at moveSpeed. Example: 800 units away gives 0.2 s, so at moveSpeed
                // 100 the aim shifts 20 units along its path.
                if (fe.queuePoints > 2 && fe.currentPoint < fe.queuePoints)
                {
                    tPos = fe.truePos + (fe.queue[fe.currentPoint].position - fe.truePos).normalized * fe.moveSpeed * ((fe.truePos - parent.truePos).magnitude / chargeSpeed);
                }
                else
                {
                    // Otherwise its velocity is estimated as last frame's displacement divided by
                    // the frame time.
                    tPos = fe.truePos + ((fe.truePos - fe.prevPos) / unit.fdt()) * ((fe.truePos - parent.truePos).magnitude / chargeSpeed);
                }
                velocity = (tPos - parent.truePos).normalized;
            }
        }
        else
        {
            velocity = (clickPos-parent.truePos).normalized;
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
        // The hop is a parabola. Acceleration 90 × (2 / 0.3) = -600 turns the upward speed of 90
        // into -90 after 0.3 s, landing the body back at base height after a peak of 6.75.
        drawBodyBaseHeight = parent.drawer.drawBody.localPosition.y;
        drawBodyHeight = drawBodyBaseHeight;
        drawBodyVelocity = drawBodyBaseVelocity;
        drawBodyAcceleration = -drawBodyVelocity * (2.0f / hopLength);
        // A unit already walking starts the charge at its walking speed instead of from rest.
        if (parent.moving)
        {
            currentSpeed = parent.moveSpeed;
        }
        else
        {
            currentSpeed = 0.0f;
        }
    }
    void SetSword()
    {
        parent.drawer.wep.transform.localScale = Vector3.one;
        parent.drawer.dontSetWeapon = true;
        Sprite sp;
        // The dominant axis picks the sprite: index 0 right, 2 left, 1 up, 3 down. Equal
        // magnitudes fall to the vertical pair.
        if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y))
        {
            if (velocity.x > 0.0f)
            {
                sp = abilityPrefabs.inst.chargeWeapons[0];
            }
            else
            {
                sp = abilityPrefabs.inst.chargeWeapons[2];
            }
        }
        else
        {
            if (velocity.y > 0.0f)
            {
                sp= abilityPrefabs.inst.chargeWeapons[1];
            }
            else
            {
                sp = abilityPrefabs.inst.chargeWeapons[3];
            }
        }
        parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = sp;
    }
    public override void ActUpdate()
    {
        if (hitYet)
        {
            BounceUpdate();
            return;
        }

        timer -= unit.fdt();
        // While timer is at or above fullTimer only the hop runs; the charge starts once 0.3 s
        // have passed.
        if (timer < fullTimer)
        {
            if (!b)
            {
                soundPlayer.PlayFromResources("sounds/valkyrie01", 1.0f, 1.0f);
                valkParticles = Object.Instantiate(Resources.Load("valkyrieParticles")) as GameObject;
                valkParticles.transform.parent = parent.drawer.drawBody;
                valkParticles.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
                b = true;
            }
            drawBodyHeight = drawBodyBaseHeight;
            // Height is pinned to base during the charge. Speed grows at 8050 per second while
            // time remains, reaching 4000 in about 0.5 s.
            if (currentSpeed < chargeSpeed && timer > 0.0f)
            {
                currentSpeed += unit.fdt() * acceleration;

            }

            if (currentSpeed > chargeSpeed)
            {
                currentSpeed = chargeSpeed;
            }
            if (currentSpeed > chargeSpeed * 0.65f)
            {
                parent.drawer.animScale = 2.0f;
            }
            else
            {
                parent.drawer.animScale = 1.0f;
            }
            smokeTimer -= unit.fdt();
            if (smokeTimer < 0.0f)
            {
                GameObject go = Object.Instantiate(abilityPrefabs.inst.kickSmoke);
                go.transform.position = tools.RoundVector(Random.insideUnitCircle * 5 + parent.truePos, parent.truePos.y * 0.01f);
                smokeTimer = 0.05f;
            }
            stepTimer -= unit.fdt();
            if (stepTimer < 0.0f)
            {
                stepTimer = 0.16f;
            }
            // Contact is tested before moving, so the unit stops at what the cast found instead of
            // passing through it.
            if (RayTest(parent.truePos + new Vector2(0.0f, 6.0f)))
            {
                Finish();
                return;
            }

            parent.truePos += velocity * currentSpeed * unit.fdt();

            // Once the 5 s run out, the unit brakes at the same rate, about 0.5 s from full speed,
            // then finishes.
            if (timer <= 0.0f)
            {
                currentSpeed -= unit.fdt() * acceleration;
                if (currentSpeed <= 0.0f)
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
        // Written every frame so the drawer shows the current hop height.
        parent.drawer.drawBodyHeight = drawBodyHeight;
    }
    private bool RayTest(Vector2 origin)
    {
        if (noDamageTimer > 0.0f)
        {
            noDamageTimer -= unit.fdt();
            return false;
        }
        // A circle of radius 4 is cast from the sword origin along the heading, one frame of
        // travel plus 5 units long. It finds unit hitboxes and obstacles in one pass.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(parent.truePos+swordOrigin, 4.0f, velocity.normalized, currentSpeed * unit.fdt() + 5.0f, abilityPrefabs.inst.obstHitboxMask);
        if (hits.Length > 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                // Colliders are matched to units through their transform's parent. Hits on
                // same-team units are passed over and the loop tries the next one.
                unit un = hits[i].collider.transform.parent.GetComponent<unit>();
                if (un != null && un.team != parent.team)
                {
                    var tempV = un.Damage(damage, parent, new Vector2(), false);
                    GameObject go = Object.Instantiate(Resources.Load("valkyrieSplode")) as GameObject;
                    go.transform.position = tools.RoundVector(hits[i].point, -25);
                    soundPlayer.PlayFromResources("sounds/valkyrie02", 2.0f, 1.0f);
                    if (tempV == unit.DamageReturn.damaged)
                    {
                        abilityPrefabs.SpawnHitEffect(1, un);
                    }
                    // Any result other than a dodge counts as a hit. The target is pushed 60 away,
                    // the charger is pushed 80 back and knocked up 120, and hitYet routes later
                    // ActUpdate calls to BounceUpdate.
                    if (tempV != unit.DamageReturn.dodged)
                    {
                        hitYet = true;
                        camScript.inst.StartRumble(3.0f, 0.4f, 30.0f);
                        hit = un;
                        drawBodyHeight = drawBodyBaseHeight;
                        un.AddKnockBackVelocity((hit.truePos - parent.truePos).normalized * 60);
                        parent.AddKnockBackVelocity((parent.truePos - hit.truePos).normalized * 80);
                        parent.AddKnockUpVelocity(120);
                    }
                    else
                    {
                        // A dodge does not stop the charge; the 0.5 s grace keeps the same unit
                        // from being struck again on the next frames.
                        noDamageTimer = 0.5f;
                        return false;
                    }
                    return true;
                }
                else if (un == null)
                {
                    // A collider without a unit is an obstacle, and the charger rebounds against
                    // its heading with the same pushes of 80 and 120.
                    hitYet = true;
                    camScript.inst.StartRumble(3.0f, 0.4f, 30.0f);
                    parent.AddKnockBackVelocity((-velocity).normalized * 80);
                    parent.AddKnockUpVelocity(120);
                    drawBodyHeight = drawBodyBaseHeight;
                    return true;
                }
            }

        }
        return false;
    }
    public override void AIEvaluateChild(int queuePoint)
    {
        unit target;
        Vector2 post;
        post = aiTools.TargetForAbility(parent, queuePoint, out target, 5.0f,false);
        if (target == null)
        {
            return;
        }
        // Re-targets further along the queue, by an offset that grows with target speed and
        // with distance.
        post = aiTools.TargetForAbility(parent, 1 + queuePoint + Mathf.RoundToInt((post - parent.GetCurrentDragPoint()).magnitude * target.moveSpeed / (5.0f * chargeSpeed)),out target, 5.0f, false);
        // The re-query looks ahead 1 + round(distance × moveSpeed / 20000) points; for example,
        // 2000 units and moveSpeed 100 give 11. The point found must be non-zero, within 20000 of
        // the drag point and in clear sight from 6 units above it.
        if (post != Vector2.zero && Vector2.Distance(parent.GetCurrentDragPoint(), post) < chargeSpeed * fullTimer)
        {
            if (Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0.0f, 6.0f), post, abilityPrefabs.inst.obstMask).collider == null)
            {
                parent.aimingPower = this;

                velocity = (post - parent.GetCurrentDragPoint()).normalized;
                parent.spendingLeft = 0.0f;
                FinishAiming();
            }
        }
    }

    void BounceUpdate()
    {
        // During the recoil, the unit keeps its heading and the speed it had at impact. The hop
        // physics continue from the body's current vertical velocity.
        parent.truePos += velocity * currentSpeed * unit.fdt();
        drawBodyVelocity += drawBodyAcceleration * unit.fdt();
        drawBodyHeight += drawBodyVelocity * unit.fdt();
        // Dropping below base height spawns two smoke puffs, snaps the body back and ends the
        // ability.
        if (drawBodyHeight < drawBodyBaseHeight)
        {
            GameObject go = Object.Instantiate(abilityPrefabs.inst.kickSmoke);
            go.transform.position = tools.RoundVector(Random.insideUnitCircle * 7 + parent.truePos, parent.truePos.y * 0.01f);
            go = Object.Instantiate(abilityPrefabs.inst.kickSmoke);
            go.transform.position = tools.RoundVector(Random.insideUnitCircle * 7 + parent.truePos, parent.truePos.y * 0.01f);
            drawBodyHeight = drawBodyBaseHeight;
            Finish();
        }

        // The drawn body's local height is written directly, rounded.
        parent.drawer.drawBody.localPosition = tools.RoundVector(new Vector2(0.0f, drawBodyHeight), 0.0f);
    }

    void Finish()
    {
        // The trail's own particle system and every one under it are told to stop emitting.
        valkParticles.GetComponent<ParticleSystem>().Stop();
        ParticleSystem[] cis = valkParticles.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in cis){
            p.Stop();
        }

        parent.drawer.animScale = 1;
        parent.FinishActAbility(false);
        parent.drawer.stopDisplacing = false;
		ResetWeaponSprite();
    }
}
