/*
 * Runs a timed watch over a cone: the unit picks a direction, and then it fires an arrow at the
 * nearest visible enemy inside the cone each time a repeat interval runs out. Reset scales the
 * interval and damage from the parent's stats and creates the bow sprite once. AimUpdate then
 * draws two reticles at the cone's edges and records direction on a click. StartAbility arms the
 * timers, and ActUpdate counts them down and uses FindEnemyInSights and FireAt to shoot. Because
 * every step draws through sr, Reset has to run before any aim or act call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.Serialization;

public class overwatch : shoot
{
	Transform reticle1;
    Transform reticle2;
    /// <summary>
    /// Full cone width in degrees: the reticles sit at plus and minus half of it, and
    /// FindEnemyInSights compares bearings against half of it converted to radians.
    /// </summary>
    public float angle = 25;
    /// <summary>
    /// Seconds of watch left, counted down in ActUpdate.
    /// </summary>
    float endTimer;
    float maxDist = 200;
    float minDist = 50;
    float arrowVelocity = 600;
    /// <summary>
    /// Countdown to the next shot attempt; only FireAt restarts it, so it stays at or below zero
    /// while no target is found.
    /// </summary>
    float repeatTimer = 0.25f;
    float fullTimer = 0.6f;
    /// <summary>
    /// Offset from the unit where arrows spawn and where line-of-sight checks begin.
    /// </summary>
    Vector2 origin = new Vector2(0,6);
    int damage = 3;

    SpriteRenderer sr;

    public overwatch()
    {
        name = "Overwatch";
        code = 11;
        totalCooldown = 3;
        description = "Unit fires on any\nenemies within\nthe designated\ncone.";
        
    }

    public override void Reset()
    {
        firesOver = true;
        name = "Overwatch";
        code = 11;
        totalCooldown = 3;
        if(sr == null) 
        {
            sr = spriteRef.GetSpriteObject("overwatchSR").GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0,8,0);
            sr.transform.parent = parent.transform;
        }
        sr.sprite = null;
        // Faster units fire more often: speed 20 gives 0.9 - 0.15 = 0.75 seconds between shots.
        fullTimer = 0.9f - ((float)GetParentMan().speed) * 0.0075f;
        // Strength adds a rounded twentieth: strength 60 gives 3 + 3 = 6 damage.
        damage = 3 + Mathf.RoundToInt((float)GetParentMan().strength / 20f);

        canUseAuto = false;
        canUseManual = false;
    }

    public override void AimUpdate()
    {
        SetWeaponSprite(null);
        Vector2 p = Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        // Reticles are created on the first aim and reused afterwards; the hiding code only moves
        // them away and detaches them.
        if(reticle1 == null) reticle1 = Object.Instantiate(abilityPrefabs.inst.reticleDotsOnly).transform;
        if(reticle2 == null) reticle2 = Object.Instantiate(abilityPrefabs.inst.reticleDotsOnly).transform;

        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(p - parent.truePos), false);

        // A cursor exactly on the unit gives no direction to normalize, so the reticles are hidden
        // instead.
        if(Vector2.Distance(p, parent.truePos) > 0)
        {
            float dist = range;

            if(reticle1 != null && reticle2 != null)
            {
                // With angle 25, reticle1 sits 12.5 degrees to one side of the cursor direction
                // and reticle2 12.5 to the other, each at distance range from the unit.
                Vector2 targetPos = (p - parent.truePos).normalized * dist;
                reticle1.position = parent.truePos + Vector2Extension.Rotate(targetPos, -angle/2);
                reticle1.GetComponent<abilityReticle>().parent = parent;
                reticle2.position = parent.truePos + Vector2Extension.Rotate(targetPos, angle/2);
                reticle2.GetComponent<abilityReticle>().parent = parent;
            }

            if (unit.mouseClick && uiCam.overlapGUI == false)
            {
                // direction keeps length range rather than unit length; later code only reads its
                // angle through TrueAngle.
                direction = (p - parent.truePos).normalized * dist;
                if (reticle1 != null)
                {
                    // Moving to x -10000 puts the reticle far off screen, and clearing parent
                    // detaches it from this unit.
                    reticle1.position = new Vector3(-10000, 0, 0);
                    reticle1.GetComponent<abilityReticle>().parent = null;
                }
                if (reticle2 != null)
                {
                    reticle2.position = new Vector3(-10000, 0, 0);
                    reticle2.GetComponent<abilityReticle>().parent = null;
                }
                ResetWeaponSprite();
                FinishAiming();
                sr.sprite = null;
            }
        }
        else
        {
            if (reticle1 != null)
            {
                reticle1.position = new Vector3(-10000, 0, 0);
                reticle1.GetComponent<abilityReticle>().parent = null;
            }
            if (reticle2 != null)
            {
                reticle2.position = new Vector3(-10000, 0, 0);
                reticle2.GetComponent<abilityReticle>().parent = null;
            }
        }

        // The cursor's side sets facing and flips the bow sprite's z between 1 and -1.
        if(p.y > parent.truePos.y)
        {
            sr.transform.localPosition = new Vector3(0,6,1);
            parent.facingUp = true;
        }
        else
        {
            sr.transform.localPosition = new Vector3(0,6,-1);
            parent.facingUp = false;
        }
    }

    public override void CancelAim()
    {
        if (reticle1 != null)
        {
            reticle1.position = new Vector3(-10000, 0, 0);
            reticle1.GetComponent<abilityReticle>().parent = null;
        }
        if (reticle2 != null)
        {
            reticle2.position = new Vector3(-10000, 0, 0);
            reticle2.GetComponent<abilityReticle>().parent = null;
        }
    }

    public override void StartAbility()
    {
        // The watch lasts for what remains of a 5-second span on the manager's turn timer;
        // turnTimer 1.5 gives 3.5 seconds.
        endTimer = 5 - manager.inst.turnTimer;
        parent.moving = false;
        SetWeaponSprite(null);
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), false);
        repeatTimer = 0.5f;

        float y = -1;
        // The bow is raised 6 units when its parent is a unit, otherwise it sits 1 unit down.
        if (sr.transform.parent.GetComponent<unit>() != null) y = 6;

        if (direction.y > 0)
        {
            sr.transform.localPosition = new Vector3(0,y,1);
            parent.facingUp = true;
        }
        else
        {
            sr.transform.localPosition = new Vector3(0,y,-1);
            parent.facingUp = false;
        }

        // The first shot attempt waits one full interval.
        repeatTimer = fullTimer;
    }

    public override void ActUpdate()
    {
        endTimer -= unit.fdt();
        // FinishActAbility does not return from this method, so the rest of this update, including
        // a shot, still runs.
        if(endTimer <= 0) parent.FinishActAbility();
        // Bow frame flag is true during the first half of each interval after a reset and false in
        // the second half.
        if (repeatTimer < fullTimer/2) //stupid animation thing
        {
            sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), false);
        }
        else
        {
            sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), true);
        }
        repeatTimer -= unit.fdt();
        // An empty search leaves repeatTimer at or below zero, so the search repeats every frame
        // until an enemy enters the cone; ignoreForContinue records whether the last search was
        // empty.
        if(repeatTimer <= 0)
        {
            unit target = FindEnemyInSights();
            if(target != null)
            {
                FireAt(target.truePos);
                ignoreForContinue = false;
            }
            else
            {
                ignoreForContinue = true;
            }
        }
    }

    public void FireAt(Vector2 v)
    {
        repeatTimer = fullTimer;

        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), true);
        GameObject go = Object.Instantiate(abilityPrefabs.inst.arrow);
        go.GetComponent<arrow>().OverrideStart();
        // The velocity points from the spawn point (unit plus origin) to the target at 600 units
        // per second, whatever the distance.
        go.GetComponent<arrow>().velocity = (v - parent.truePos - origin).normalized * arrowVelocity;
        go.GetComponent<arrow>().truePos = parent.truePos + origin;
        go.GetComponent<arrow>().team = parent.team;
        go.GetComponent<arrow>().damage = damage;
        go.GetComponent<arrow>().parent = parent;
        soundPlayer.PlaySound(22);
        soundPlayer.PlaySound(23);
    }

    /// <summary>
    /// Returns the nearest active enemy whose bearing lies inside the cone and whose line from the
    /// spawn point meets no obstacle, or null; no distance limit applies.
    /// </summary>
    public unit FindEnemyInSights()
    {
        unit closest = null;
        float dist = 1000000;
        for(int i = 0; i < manager.numUnits; i++)
        {
            unit u = manager.allUnits[i];
            if(u != null && u.gameObject.activeSelf && u.team != parent.team)
            {
                // An enemy no closer than the current best is skipped before the angle and
                // linecast work.
                if(closest != null && dist <= (u.truePos - parent.truePos).magnitude)
                    continue;
                float dir = tools.TrueAngle(direction);
                float check = tools.TrueAngle(u.truePos - parent.truePos);
                // The bearing difference is wrapped into minus pi to pi: bearings of 350 and 10
                // degrees give a gap of 20, which is outside a half-width of 12.5.
                if(Mathf.Abs(Mathf.Repeat(dir - check + Mathf.PI, 2 * Mathf.PI) - Mathf.PI) < angle * Mathf.PI/180/2)
                {
                    // Any collider on obstMask between the spawn point and the enemy blocks the
                    // shot.
                    if(Physics2D.Linecast(parent.truePos + origin, u.truePos, abilityPrefabs.inst.obstMask).collider == null)
                    {
                        closest = u;
                        dist = (u.truePos - parent.truePos).magnitude;
                    }
                }
            }
        }
        return closest;
    }
}
