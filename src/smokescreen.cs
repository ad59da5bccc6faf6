/*
 * Throws a vial to a chosen point within 128 units of the unit, and every unit inside the circle
 * where it lands is put into smoke. AimUpdate clamps the target distance, stops the target at the
 * first obstacle, and on a click stores targetPos and finishes aiming. StartAbility sets up an arc
 * timed to land on targetPos. ActUpdate moves the vial each update, and on landing spawns the
 * smoke, calls InSmoke on the units hit and ends the action. For AI control, AIEvaluateChild aims
 * straight at the closest enemy, and AIDesiredPosition heads toward a heal target from the
 * commander.
 */
using UnityEngine;

public class smokescreen : ability
{
    private bool hit;
    /// <summary>
    /// Sets radius to 24, overriding the field's initial 32; this radius is used both for the
    /// reticle and for the landing overlap.
    /// </summary>
    public override void Reset()
    {
        firesOver = true;
        hit = false;
        code = allObjects.SMOKESCREEN;
        totalCooldown = 2;
        radius = 24;
        name = "Smokescreen";
        description = "Unit throws a\nflask of powder\nto a location,\nconcealing all units\nwithin a circle.";
        healAmount = 5;
        autoRadius = 64f;
        canUseAdjusted = false;
        canUseAuto = false;

        isHeal = true;
    }

    /// <summary>
    /// Gives a new instance its identity, cooldown and radius before Reset is ever called.
    /// </summary>
    public smokescreen()
    {
        code = allObjects.SMOKESCREEN;
        totalCooldown = 2;
        radius = 24;
        name = "Smokescreen";
        description = "Unit throws a\nflask of powder\nto a location,\nconcealing all units\nwithin a circle.";
    }

    /// <summary>
    /// Hides the reticle, moves it far off-screen and detaches it from the unit.
    /// </summary>
    public override void CancelAim()
    {
        if (reticle != null)
        {
            reticle.gameObject.SetActive(false);
            reticle.transform.position = new Vector3(-10000, 0, 0);
            reticle.GetComponent<radialReticle>().parent = null;
            reticle.GetComponent<radialReticle>().radius = radius;
        }
    }

    float radius = 32;
    float maxDist = 128;
    float minDist;
    public Vector2 targetPos;
    public override void AimUpdate()
    {
        if (reticle != null)
        {
            reticle.gameObject.SetActive(true);
        }
        Vector2 mouseDir = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        SetReticle(1, radius, 0);




        // When the mouse is exactly on the unit, no target is shown and a click does nothing.
        if (Vector2.Distance(mouseDir, parent.truePos) > 0)
        {
            float aimDist = Vector2.Distance(mouseDir, parent.truePos);
            // Clamps the throw distance; for example, a mouse pointer 200 units away is treated as
            // 128.
            if (aimDist > maxDist)
            {
                aimDist = maxDist;
            }
            if (aimDist < minDist)
            {
                aimDist = minDist;
            }


            if (reticle != null)
            {
                reticle.transform.position = tools.RoundVector(parent.truePos + (mouseDir - parent.truePos).normalized * aimDist, -80);
                reticle.GetComponent<radialReticle>().parent = parent;
                reticle.GetComponent<radialReticle>().radius = radius;
            }


            if (reticle != null)
            {
                // This placement replaces the one above: a linecast on the obstacle mask pulls the
                // target back to the first obstacle on the way.
                Vector2 normalishPosOffUnit = parent.truePos + (mouseDir - parent.truePos).normalized * aimDist;
                RaycastHit2D vis = Physics2D.Linecast(parent.truePos, normalishPosOffUnit, (int)abilityPrefabs.inst.justObstMask);
                if (vis.collider != null)
                {
                    normalishPosOffUnit = vis.point;
                }
                reticle.transform.position = tools.RoundVector(normalishPosOffUnit, -80);

                reticle.GetComponent<radialReticle>().parent = parent;
            }


            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                // The committed target is the reticle position, so it already includes the
                // distance clamp and the obstacle cut-off.
                targetPos = reticle.transform.position;
                if (reticle != null)
                {
                    reticle.transform.position = new Vector3(-10000, 0, 0);
                    reticle.GetComponent<radialReticle>().parent = null;
                }
                FinishAiming();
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

    float jumpVelocity = 200;
    Vector2 vialVelocity;
    float vialY;
    float vialYVelocity;
    SpriteRenderer vial;
    SpriteRenderer vialShadow;
    Vector2 vialPos;
    float knockUpV = 35;
    float knockBackV = 25;
    /// <summary>
    /// timeNeeded is how long a vertical speed of 200 takes to rise and fall back under the unit's
    /// gravity. Horizontal speed is distance divided by that time, so the vial lands near
    /// targetPos. Example: gravity 400 gives 1 s, and a target 100 away needs speed 100.
    /// </summary>
    public override void StartAbility()
    {
        float knockUpGravity = parent.status.knockUpGravity;
        float timeNeeded = jumpVelocity * 2 / knockUpGravity;

        float velocityNeeded = Vector2.Distance(targetPos, parent.truePos) / timeNeeded;

        vial = (Object.Instantiate(Resources.Load("vialObj")) as GameObject).GetComponent<SpriteRenderer>();
        vialShadow = vial.transform.Find("vialShadow").GetComponent<SpriteRenderer>();
        vialVelocity = (targetPos - parent.truePos).normalized * velocityNeeded;
        vialYVelocity = jumpVelocity;
        vialPos = parent.truePos;
        vialY = 7;
        soundPlayer.PlaySound(allObjects.VIAL);
    }

    int numSmoke = 10;
    int healAmount = 12;
    int initialDamage = 2;
    int damageOverTime = 2;
    /// <summary>
    /// Steps the flight: ground position moves at constant velocity while height changes under
    /// gravity. The vial is drawn at position plus height, and its shadow at the ground position.
    /// </summary>
    public override void ActUpdate()
    {
        vialPos += vialVelocity * unit.fdt();
        vialYVelocity -= parent.status.knockUpGravity * unit.fdt();
        vialY += vialYVelocity * unit.fdt();


        vial.transform.position = tools.RoundVector(vialPos + new Vector2(0, vialY), 0.01f * vialPos.y);
        vialShadow.transform.position = tools.RoundVector(vialPos, 0.01f * vialPos.y);



        // Landing is taken as height at or below 1; since the throw starts at height 7, the
        // landing point only approximates targetPos.
        if (vialY <= 1)
        {
            GameObject pt = Object.Instantiate(Resources.Load("smokescreen")) as GameObject;
            pt.transform.position = vialPos;
            Collider2D[] targets = Physics2D.OverlapCircleAll(vialPos, radius, (int)abilityPrefabs.inst.justHitBoxMask);

            bool noFriendly = false;


            for (int i = 0; i < targets.Length; i++)
            {
                var u = targets[i].transform.parent.GetComponent<unit>();
                if (u != null)
                {
                    u.InSmoke();
                }
            }




            vial.GetComponent<anim2D>().Die();

            parent.FinishActAbility(false);
        }
    }

    /// <summary>
    /// Picks the closest enemy and throws only if it is within 0.9 * 128 = 115.2 of the drag point.
    /// It also needs a clear line from 6 units above that point and no obstacle in a 16x16 box
    /// around it. It then sets the target and spends the rest of the move budget.
    /// </summary>
    public override void AIEvaluateChild(int queuePoint)
    {
        unit closestEnemy = aiTools.FindClosestEnemy(parent);

        if (closestEnemy != null && Vector2.Distance(parent.GetCurrentDragPoint(), closestEnemy.GetHome()) < maxDist * 0.9f)
        {
            if (Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0, 6), closestEnemy.GetHome(), (int)abilityPrefabs.inst.justObstMask).collider == null)
            {
                Vector2 boxpos = new Vector2(8, 8);

                if (Physics2D.OverlapArea(parent.GetCurrentDragPoint() - boxpos, parent.GetCurrentDragPoint() + boxpos, (int)abilityPrefabs.inst.justObstMask) == null)
                {
                    parent.aimingPower = this;
                    targetPos = closestEnemy.GetHome();
                    parent.spendingLeft = 0;
                    FinishAiming();
                }
            }
        }


    }

    unit wantToHeal;
    /// <summary>
    /// Returns the home of the commander's heal target, or the zero vector when there is no
    /// commander or no target.
    /// </summary>
    public override Vector2 AIDesiredPosition()
    {
        Debug.Log(name);
        wantToHeal = null;

        if (parent.commander == null)
        {
            return Vector2.zero;
        }
        unit target = parent.commander.FindHealTarget(parent);
        if (target != null)
        {
            return target.GetHome();
        }
        return Vector2.zero;
    }
}
