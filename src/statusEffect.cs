/*
 * Holds a unit's movement-blocking states and simulates knockback and knock-up each frame. The Set
 * and Add methods start a knock. StatusUpdate then moves truePos along knockBackVector, slowing it
 * by knockBackDeceleration unless the unit is airborne. It also raises or lowers the drawer's
 * drawBodyHeight under knockUpGravity, treating 7 as the ground, and spawns smoke when the unit
 * lands. StopKnocks and Reset end the knocks, CanMove reports whether any state blocks movement,
 * and Daze with NewTurn counts dazed turns.
 */
using UnityEngine;

public class statusEffect
{
    public bool stunned;
    public bool suppressed;
    public bool invulnerable;
    public bool unstoppable;

    public bool knockedBack;
    public float knockBackDeceleration = 1600;
    public bool knockedUp;

    public bool dazed;
    public unit parent;

    public Vector2 knockBackVector;
    public float knockBackVelocity;

    public float knockUpVelocity;
    public static float knockUpGravityStat = 600.0f;
    public float knockUpGravity = 900.0f;
    float overrideGravity = 600.0f;
    /// <summary>
    /// A value of -1 means the gravity has not been captured yet. The first StatusUpdate copies
    /// overrideGravity into it, and ResetOverrideGravity later restores that value.
    /// </summary>
    float oldGravity = -1.0f;
    public float previousHeight = 7;
    public int dazeCooldown;
    public GameObject dazeEffect;

    public bool untargetable;
    public bool ignoreWalls;
    public bool keepStatic;
    public bool flyingOverObstacles;

    public statusEffect()
    {
        
    }

    public void Reset()
    {
        // SetDrawBodyY also sets knockedUp, which is why knockedUp is cleared after this call.
        SetDrawBodyY(7);
        flyingOverObstacles = false;
        knockedUp = false;
        knockedBack = false;
        knockUpVelocity = 0;
        knockBackVector = Vector2.zero;
        knockBackVelocity = 0;
        stunned = false;
        dazeCooldown = 0;
        // Knock-up gravity goes back to the current override value, not to the field's initial
        // 900.
        knockUpGravity = overrideGravity;
    }

    public float GetOverrideGravity()
    {
        return overrideGravity;
    }

    public void SetOverrideGravity(float g)
    {
        overrideGravity = g;
        knockUpGravity = g;
    }

    public void ResetOverrideGravity()
    {
        SetOverrideGravity(oldGravity);
    }

    public void StopKnocks()
    {
        if(parent.drawer.drawBody == null)
        {
            return;
        }
        parent.drawer.crouched = false;
        // These setters all turn the knocked flags on, so both flags are cleared after the calls.
        SetDrawBodyY(7);
        SetKnockUpVelocity(0);
        SetKnockBackVelocity(Vector2.zero);
        knockedUp = false;
        knockedBack = false;
    }

    public void StatusUpdate()
    {
        if (oldGravity < 0)
        {
            oldGravity = overrideGravity;
        }
        previousHeight = parent.drawer.drawBodyHeight;
        float dt = unit.fdt();
        // Untargetable holds for one frame only and is set again below while the unit is high
        // enough.
        untargetable = false;
        if (parent != null)
        {
            if (knockedBack && !keepStatic)
            {
                LayerMask obstMask = abilityPrefabs.inst.obstMask;
                if (flyingOverObstacles)
                {
                    // An empty LayerMask matches no layer, so the linecast finds nothing and a
                    // flying knockback passes over obstacles.
                    obstMask = new LayerMask();
                }
                // A collider along this frame's step, or ignoreWalls being set, sends control to
                // the else branch, which ends the knockback at once.
                if (!ignoreWalls && Physics2D.Linecast(parent.truePos, parent.truePos + knockBackVector.normalized * knockBackVelocity * dt, obstMask).collider == null)
                {
                    parent.truePos += knockBackVector.normalized * knockBackVelocity * dt;
                    // While the unit is airborne, horizontal speed is not reduced, so the
                    // knockback keeps its speed for the whole arc.
                    if (!knockedUp)
                    {
                        // Example: speed 200 with deceleration 1600 and dt 0.05 drops to 120, and
                        // it reaches 0 after 0.125 seconds.
                        knockBackVelocity -= knockBackDeceleration * dt;
                    }
                    if (knockBackVelocity < 0)
                    {
                        knockBackVelocity = 0;
                        knockedBack = false;
                    }
                }
                else
                {
                    knockBackVelocity = 0;
                    knockedBack = false;
                }
                if (!knockedUp)
                {
                    parent.drawer.crouched = true;
                }
            }

            if (knockedUp)
            {
                parent.drawer.beingKnocked = true;
                unitDrawer dr = parent.drawer;
                if (!keepStatic)
                {
                    dr.drawBodyHeight += knockUpVelocity * dt;
                    knockUpVelocity -= knockUpGravity * dt;
                }
                // A height above 13, which is 6 above the ground level of 7, makes the unit
                // untargetable for this frame.
                if (dr.drawBodyHeight > 13)
                {
                    untargetable = true;
                }
                // Dropping below 7 counts as landing: the height snaps to ground level, the arc
                // ends and six smoke puffs are placed within 2.5 units of truePos.
                if (dr.drawBodyHeight < 7)
                {
                    dr.drawBodyHeight = 7;
                    knockedUp = false;
                    parent.prevPos = parent.truePos;
                    float radiusOfParticles = 2.5f;
                    float num = 6;
                    for (int i = 0; i < num; i++)
                    {
                        GameObject p = Object.Instantiate(abilityPrefabs.inst.kickSmoke);
                        p.transform.position = tools.RoundVector(Random.insideUnitCircle * radiusOfParticles + parent.truePos, parent.truePos.y * 0.01f);
                    }

                    knockUpVelocity = 0;
                }
            }
            else
            {
                parent.drawer.beingKnocked = false;
            }
        }
    }

    public void SetDrawBodyY(float y)
    {
        if(parent.drawer == null)
        {
            return;
        }
        Transform t = parent.drawer.drawBody;
        if(t == null)
        {
            return;
        }
        parent.drawer.drawBodyHeight = y;
        knockedUp = true;
    }

    public void AddKnockBackVelocity(Vector2 v)
    {
        knockedBack = true;
        // The current velocity and v are added as vectors. For example, moving 100 along x plus
        // (0,100) gives direction (0.707,0.707) and speed 141.4.
        Vector2 nV = knockBackVelocity * knockBackVector + v;
        knockBackVector = nV.normalized;
        knockBackVelocity = nV.magnitude;
    }

    public void SetKnockBackVelocity(Vector2 v)
    {
        knockedBack = true;
        knockBackVector = v.normalized;
        knockBackVelocity = v.magnitude;
    }

    public void AddKnockUpVelocity(float v)
    {
        knockedUp = true;
        knockUpVelocity += v;
    }

    public void SetKnockUpVelocity(float v)
    {
        knockedUp = true;
        knockUpVelocity = v;
        // A body below the ground level of 7 is lifted to 8 so the new arc starts above the
        // landing threshold.
        if(parent.drawer.drawBodyHeight < 7)
        {
            parent.drawer.drawBodyHeight = 8;
        }
    }

    public bool CanMove()
    {
        return !(stunned || knockedBack || knockedUp || suppressed || dazed);
    }

    public bool BeingMovedByStatus()
    {

        // With keepStatic set, StatusUpdate freezes knock motion, so the unit is not reported as
        // moving even while the knock flags are on.
        if(keepStatic)
        {
            return false;
        }
        return knockedBack || knockedUp;
    }

    public void Daze(int turns)
    {
        dazed = true;
        // Turns add up: Daze(2) while 1 turn remains leaves 3.
        dazeCooldown += turns;
        if(dazeEffect == null)
        {
            dazeEffect = Object.Instantiate(abilityPrefabs.inst.daze);
            dazeEffect.transform.parent = parent.transform;
            dazeEffect.transform.localPosition = new Vector3(0, 11, 0);
        }
        else
        {
            // The existing effect object is reused and only made visible again.
            dazeEffect.GetComponent<Renderer>().enabled = true;
        }
    }

    public void NewTurn()
    {
        // Runs once per turn. At 0 or below, the daze ends and the count is clamped to 0.
        dazeCooldown--;
        if(dazeCooldown <= 0)
        {
            dazed = false;
            dazeCooldown = 0;
            if(dazeEffect != null)
            {
                dazeEffect.GetComponent<Renderer>().enabled = false;
            }
        }
    }

    public static float LengthToHitGround(float height, float ySpeed)
    {
        // Heights are measured above the ground level of 7, using the static gravity of 600.
        // Example: height 19 with ySpeed 60 gives addedHeight 12 and currTime 0.1 to reach the
        // peak. The peak is 12+3=15 above ground, the fall takes sqrt(30/600)=0.224 seconds, and
        // the total is 0.324 seconds.
        float addedHeight = height - 7;

        if(addedHeight <= 0)
        {
            return 0;
        }
        float currTime = ySpeed / knockUpGravityStat;
        // Get the height takes to go from max height to beginning
        // THEN add the rest
        float adjustedHeight = addedHeight + currTime * ySpeed / 2;
        // The time is whatever it already is + the root for that height
        float extraTime = currTime + Mathf.Abs(Mathf.Sqrt(2 * adjustedHeight / knockUpGravityStat));
        return extraTime;
    }
}
