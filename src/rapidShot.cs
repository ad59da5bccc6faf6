/*
 * Fires a volley of totalShots arrows, each after a short wind-up. StartAbility sets numShots and
 * calls StartFire, which chooses the direction and restarts the timer. Each time ActUpdate's timer
 * drops below zero, Fire launches one arrow and decrements numShots; while shots remain it calls
 * StartFire again, so the aim is recomputed before every arrow. After the last shot, alreadyFired
 * is set and ActUpdate waits fullTimer once more before hiding the sprite and ending the act.
 */
using UnityEngine;

public class rapidShot : ability
{
    public Vector2 direction = Vector2.one;

    float arrowVelocity = 600f;

    float timer = 1f;

    float fullTimer = 1f;

    Vector2 origin = new Vector2(0, 6);

    bool pressing = false;

    SpriteRenderer sr;

    bool alreadyFired;

    /// <summary>
    /// Used only in the AI reach check, as 600 * 5 = 3000 units.
    /// </summary>
    float arrowTimer = 5f;

    /// <summary>
    /// Shots still to fire in the current volley; counts down from totalShots.
    /// </summary>
    int numShots;
    int totalShots = 5;

    public rapidShot()
    {
        code = 5;

        totalCooldown = 3;

        autoRadius = 64;

        name = "Rapid Shot";
        description = "Unit fires an \narrow in one\ndirection.";
    }

    public override void Reset()
    {
        alreadyFired = false;

        if (sr == null)
        {
            sr = spriteRef.GetSpriteObject("rapidShotSR").GetComponent<SpriteRenderer>();

            sr.transform.position = parent.transform.position + new Vector3(0, 8, 0);
        }

        if (parent.drawer.drawBody != null)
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

        name = "Rapid Shot";
        // Half the man's strength rounded up: strength 3 gives 2.
        damage = Mathf.CeilToInt(GetParentMan().strength / 2f);

        // Delay before each shot and after the last, so 5 shots take about 6 * 0.2 = 1.2 s.
        fullTimer = 0.2f;

        description = "Unit fires an \narrow in one\ndirection.";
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
            // The reticle line is cast 2000 units and stops at the first obstacle.
            float dist = 2000f;
            if (reticle != null)
            {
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

            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;
            }

            // The same click both sets and consumes pressing, so one non-GUI click ends aiming.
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
        // Only the wind-up is counted here; Fire and StartFire keep alreadyFired false until the
        // last shot.
        if (alreadyFired == false)
        {
            timer -= unit.fdt();
            if (timer < 0f)
            {
                Fire();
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
        numShots = totalShots;

        StartFire();
    }

    public void StartFire()
    {
        if (useAutoTrack)
        {
            unit u = FindInAutoCircle(true, false);

            if (u != null)
            {
                // Leads the target by its last-frame velocity times flight time plus wind-up,
                // distance / 600 + 0.2; a target 120 away gets 0.4 s of lead.
                Vector2 pos = u.truePos + ((u.truePos - u.prevPos) / unit.fdt() * ((u.truePos - parent.truePos).magnitude / arrowVelocity + fullTimer));

                direction = (pos - (Vector2)parent.truePos).normalized;
            }
        }
        else
        {
            direction = (clickPos - parent.truePos).normalized;
        }

        // Stops the parent moving before each shot's wind-up.
        parent.moving = false;

        SetWeaponSprite(null);

        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), false);

        timer = fullTimer;

        float displace = -1f;

        if (sr.transform.parent.GetComponent<unit>() != null)
        {
            displace = 6;
        }

        if (direction.y > 0f)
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
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), true);

        GameObject g = Object.Instantiate(abilityPrefabs.inst.arrow);

        g.GetComponent<arrow>().velocity = direction * arrowVelocity;

        // The arrow starts at truePos + origin and carries team, damage and parent.
        g.GetComponent<arrow>().truePos = parent.truePos + origin;

        g.GetComponent<arrow>().team = parent.team;

        g.GetComponent<arrow>().damage = damage;

        g.GetComponent<arrow>().parent = parent;

        soundPlayer.PlaySound(22);

        soundPlayer.PlaySound(23);

        g.GetComponent<arrow>().OverrideStart();

        // While shots remain, StartFire re-aims from the current position, using clickPos again
        // when not auto-tracking, and restarts the wind-up.
        numShots -= 1;

        if (numShots > 0)
        {
            StartFire();
        }
        else
        {
            alreadyFired = true;
        }
    }

    public override void AIEvaluateChild(int queuePoint)
    {
        unit target = aiTools.FindClosestEnemy(parent, 500f);

        if (target == null)
        {
            return;
        }

        if(target != null && Vector2.Distance(parent.GetCurrentDragPoint(), target.GetHome()) < arrowVelocity * arrowTimer)
        {
            // Commits when the target's home is within 3000 units and a straight line from the
            // drag point to it is clear of obstacles.
            RaycastHit2D ray = Physics2D.Linecast(parent.GetCurrentDragPoint(), target.GetHome(), abilityPrefabs.inst.justObstMask);

            if(ray.collider == null)
            {
                parent.aimingPower = this;

                direction = (target.GetHome() - parent.GetCurrentDragPoint()).normalized;

                parent.spendingLeft = 0f;

                FinishAiming();
            }
        }
    }
}
