/*
 * Runs a burst attack that fires numToFire bullets along one fixed direction at timed intervals.
 * Reset finds the weapon sprite renderer once, parents it to the unit and sets the burst values;
 * SetStats sets range from the parent man. The direction comes from a click in AimUpdate, from
 * AIEvaluateChild for the AI, or from StartAbility by auto-tracking or clickPos, and StartAbility
 * also resets the shot count and timer. ActUpdate counts the timer down and calls Fire each time
 * it drops below zero until numFired reaches numToFire, then waits one more interval before hiding
 * the sprite and ending the act.
 */
using UnityEngine;

public class rapidBlast : ability
{
    public Vector2 direction = Vector2.one;

    float arrowVelocity = 900f;

    float timer = 1f;

    float fullTimer = 1f;

    Vector2 origin = new Vector2(0, 6);

    bool pressing = false;

    SpriteRenderer sr;

    bool alreadyFired;

    /// <summary>
    /// Used only in the AI reach check, as arrowVelocity * arrowTimer = 4500 units.
    /// </summary>
    float arrowTimer = 5f;

    unit tracking;

    int numFired;

    /// <summary>
    /// These are constructor values; Reset replaces them with 15 shots every 0.15 s.
    /// </summary>
    int numToFire = 5;

    float timeBetweenFire = 0.35f;

    public rapidBlast()
    {
        code = 5;

        totalCooldown = 5;

        autoRadius = 64;

        name = "Rapid Blast";
        description = "Unit fires a several slugs a short distance.";

        expendsMove = false;
        canUseAbilityAfterward = true;

        noMoveAfterCast = false;
        noMoveDuringCast = false;
    }

    /// <summary>
    /// Reads parent.transform and parent.drawer, so parent must be set before Reset is called.
    /// </summary>
    public override void Reset()
    {
        firesOver = true;
        alreadyFired = false;

        // The sprite object is fetched once and reused on later resets.
        if (sr == null)
        {
            sr = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();

            sr.transform.position = parent.transform.position + new Vector3(0, 8, 0);
        }

        // The sprite is parented to the draw body when there is one, so the weapon follows the
        // drawn body.
        if(parent.drawer.drawBody != null)
        {
            sr.transform.parent = parent.drawer.drawBody;
        }
        else
        {
            sr.transform.parent = parent.transform;
        }

        sr.sprite = null;

        code = 5;

        totalCooldown = 3;

        autoRadius = 64;
        damage = 1;

        // With a full timer of 0, the first shot fires on the first act update after StartAbility.
        fullTimer = 0f;

        expendsMove = false;
        canUseAbilityAfterward = true;

        noMoveAfterCast = false;

        name = "Rapid Blast";
        description = "Unit fires a several slugs a short distance.";

        numToFire = 15;

        timeBetweenFire = 0.15f;
    }

    /// <summary>
    /// 64 plus 64 per point of the man's range; range 2 gives 192.
    /// </summary>
    public override void SetStats(man m)
    {
        range = 64f + GetParentMan().range * 64f;
    }

    public override void CancelAim()
    {
        SetReticle(0);
        if (reticle != null)
        {
            reticle.transform.position = new Vector3(-10000f, 0f, 0f);

            reticle.GetComponent<abilityReticle>().parent = null;
        }
    }

    public override void AimUpdate()
    {
        SetWeaponSprite(null);

        Vector2 mos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(mos - (Vector2)parent.truePos), false);

        SetReticle(0);

        if (Vector2.Distance(mos, parent.truePos) > 0f)
        {
            float dist = range;
            if (reticle != null)
            {
                // The reticle line starts at truePos, but its obstacle linecast starts at truePos
                // + origin.
                Vector2 point = parent.truePos + ((mos - (Vector2)parent.truePos).normalized * dist);

                RaycastHit2D ray = Physics2D.Linecast(parent.truePos + origin, point, abilityPrefabs.inst.justObstMask);

                if (ray.collider != null)
                {
                    point = ray.point;
                }

                reticle.transform.position = tools.RoundVector(point, -80f);

                reticle.GetComponent<abilityReticle>().parent = parent;

                reticle.GetComponent<abilityReticle>().parentDisp = origin;
            }

            // One click over non-GUI space both sets and consumes pressing in the same call, which
            // ends aiming; a click over GUI clears it.
            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;
            }

            if (unit.mouseClick && !uiCam.overlapGUI && pressing)
            {
                direction = (mos - parent.truePos).normalized;

                if (reticle != null)
                {
                    reticle.transform.position = new Vector3(-10000f, 0f, 0f);
                    reticle.GetComponent<abilityReticle>().parent = null;
                }

                ResetWeaponSprite();
                FinishAiming();
                sr.sprite = null;
                pressing = false;
            }
            else if (unit.mouseClick)
            {
                pressing = false;
            }
        }
        else if (reticle != null)
        {
            reticle.transform.position = new Vector3(-10000f, 0f, 0f);
        }

        // Sets the sprite's z to 1 or -1 and the unit's facing from whether the mouse is above or
        // below the unit.
        if(mos.y > parent.truePos.y)
        {
            sr.transform.localPosition = new Vector3(0, -1f, 1f);

            parent.facingUp = true;
        }
        else
        {
            sr.transform.localPosition = new Vector3(0, -1f, -1f);

            parent.facingUp = false;
        }
    }

    public override void ActUpdate()
    {
        if (numFired < numToFire)
        {
            timer -= unit.fdt();
            if (timer < 0f)
            {
                Fire();

                alreadyFired = true;

                // With 15 shots every 0.15 s, the last shot fires about 14 * 0.15 = 2.1 s in, and
                // the act ends one interval later.
                timer = timeBetweenFire;
            }
        }
        else
        {
            timer -= unit.fdt();

            if (timer < 0f)
            {
                sr.sprite = null;

                parent.FinishActAbility();

                ResetWeaponSprite();
            }
        }
    }

    public override void StartAbility()
    {
        alreadyFired = false;

        numFired = 0;

        if (useAutoTrack)
        {
            unit u = FindInAutoCircle(true, false, true);

            tracking = u;

            if (u != null)
            {
                Vector2 pos;

                if (u.queuePoints > 2 && u.currentPoint < u.queuePoints)
                {
                    pos = u.truePos;
                }
                else
                {
                    pos = u.truePos;
                }

                direction = (pos - (Vector2)parent.truePos).normalized;
            }
        }
        else
        {
            direction = (clickPos - parent.truePos).normalized;
        }

        SetWeaponSprite(null);

        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), false);

        timer = fullTimer;

        float displace = -1f;

        // Uses a vertical offset of 6 when the sprite hangs directly under the unit transform, and
        // -1 when it is under the draw body.
        if(sr.transform.parent.GetComponent<unit>() != null)
        {
            displace = 6;
        }

        if(direction.y > 0f)
        {
            sr.transform.localPosition = new Vector3(0, displace, 1f);

            parent.facingUp = true;
        }
        else
        {
            sr.transform.localPosition = new Vector3(0, displace, -1f);

            parent.facingUp = false;
        }
    }

    void Fire()
    {
        alreadyFired = true;

        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), true);

        // The bullet and muzzle-flash prefabs are loaded from Resources on every shot.
        GameObject blastBulletPrefab = Resources.Load("blastBullet") as GameObject;

        GameObject g = Object.Instantiate(blastBulletPrefab);

        numFired += 1;

        // The bullet starts at truePos moving at 900 per second and carries team, damage, parent
        // and the tracked unit.
        g.GetComponent<arrow>().velocity = direction * arrowVelocity;

        g.GetComponent<arrow>().truePos = parent.truePos;

        g.GetComponent<arrow>().team = parent.team;

        g.GetComponent<arrow>().damage = damage;

        g.GetComponent<arrow>().parent = parent;

        g.GetComponent<arrow>().tracking = tracking;

        soundPlayer.PlayFromResources("sounds/gunshot", 1f, 1f);

        g.GetComponent<arrow>().radiusForCollision = 3;

        GameObject blastFireObj = Resources.Load("blastFire") as GameObject;

        GameObject hit = Object.Instantiate(blastFireObj);

        // The muzzle effect is placed 3 units along the direction from the draw body, or from the
        // unit transform when there is no draw body.
        hit.transform.position = (parent.drawer.drawBody != null ? parent.drawer.drawBody.position : parent.transform.position) + (Vector3)direction.normalized * 3f;
        hit.transform.forward = direction;

        g.GetComponent<arrow>().OverrideStart();

        g.GetComponent<arrow>().rangeOut = range;
    }

    public override void AIEvaluateChild(int queuePoint)
    {
        unit target = aiTools.FindClosestEnemy(parent, 500f);

        if (target == null)
        {
            return;
        }

        // Commits when the target's home is within 4500 units and the linecast from drag point +
        // origin is clear of obstacles.
        if (target != null && Vector2.Distance(parent.GetCurrentDragPoint(), target.GetHome()) < arrowVelocity * arrowTimer)
        {
            RaycastHit2D ray = Physics2D.Linecast(parent.GetCurrentDragPoint() + origin, target.GetHome(), abilityPrefabs.inst.justObstMask);

            if (ray.collider == null)
            {
                parent.aimingPower = this;

                direction = (target.GetHome() - parent.GetCurrentDragPoint()).normalized;

                parent.spendingLeft = 0f;

                FinishAiming();
            }
        }
    }
}
