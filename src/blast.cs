/*
 * Runs a gun-style ranged ability. The player aims with the mouse while a bow sprite follows the
 * cursor and a reticle marks where the shot would stop; otherwise the AI aims at the nearest enemy
 * in sight. Aiming stores a direction and calls FinishAiming. StartAbility then orients the
 * sprite, and ActUpdate counts down to Fire. Fire spawns a projectile carrying this ability's
 * damage, range, team and tracked unit, and the firing pose is held for half a second. Reset must
 * run before the others, since it fetches and parents the shared sprite renderer.
 */
using UnityEngine;

public class blast : ability
{
    private bool pressing = false;
    private SpriteRenderer sr;
    private bool alreadyFired = false;
    private unit tracking;
    /// <summary>
    /// Evaluates to 900. Fire gives the projectile this speed, and the AI multiplies it by
    /// arrowTimer (5) for a reach of 4500.
    /// </summary>
    private float arrowVelocity = 1500.0f - 600;
    private float arrowTimer = 5.0f;
    public Vector2 direction = Vector2.one;
    float timer = 1.0f;
    float fullTimer = 1.0f;
    /// <summary>
    /// Offset from the unit's position to the muzzle. It is the start of line-of-sight checks and
    /// the reticle's display offset.
    /// </summary>
    Vector2 origin = new Vector2(0.0f, 6.0f);
	public blast()
    {
        code = 5;
        totalCooldown = 3;
        autoRadius = 48.0f + 16.0f;
        name = "Blast";
        description = "Unit fires a slug a short distance.";
        expendsMove = false;
        canUseAbilityAfterward = true;
		noMoveAfterCast = false;
        noMoveDuringCast = false;
    }
    public override void Reset()
    {
        firesOver = true;

        alreadyFired = false;
        // The sprite object is fetched once and kept; later resets only re-parent it and clear its
        // sprite.
        if (sr == null)
        {
            sr = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0.0f, 8.0f, 0.0f);

        }
        // Parenting to the drawn body when there is one makes the weapon sprite follow the body's
        // animation offsets.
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
        autoRadius = 64.0f;
        damage = 5;
        // With fullTimer at zero, StartAbility sets timer to zero, so Fire happens on the first
        // ActUpdate tick in which time advances.
        fullTimer = 0.0f;
    }
    public override void SetStats(man m)
    {
        // Example: an m.range of 2 gives 64 + 128 = 192 units.
        range = 48.0f + 16.0f + (m.range) * 64;
        name = "Blast";
        expendsMove = false;
		canUseAbilityAfterward = true;
		noMoveAfterCast = false;
        description = "Unit fires a slug a short distance.";
    }
    public override void CancelAim()
    {
        SetReticle(0, 0f, 0);
        // Moving the reticle far off-screen and clearing its parent hides it without destroying
        // it.
        if (reticle != null)
        {
            reticle.transform.position = new Vector3(-10000, 0, 0);
            reticle.GetComponent<abilityReticle>().parent = null;
        }
    }
    public override void AimUpdate()
    {
		SetWeaponSprite(null);
        Vector2 worldClick = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle((worldClick - parent.truePos)), false);
        SetReticle(0, 0f, 0);
        // The reticle sits at full range along the cursor direction, pulled back to the first
        // obstacle in justObstMask. A zero-length offset has no direction, so that case only hides
        // the reticle.
        if (Vector2.Distance(worldClick, parent.truePos) > 0.0f)
        {
            float r = range;
            if (reticle != null)
            {
                Vector2 posClampAttempt = parent.truePos + (worldClick - parent.truePos).normalized * r; ;
                RaycastHit2D hit = Physics2D.Linecast(parent.truePos + origin, posClampAttempt,abilityPrefabs.inst.justObstMask);
                if (hit.collider != null)
                {
                    posClampAttempt = hit.point;
                }
                reticle.transform.position = tools.RoundVector(posClampAttempt, -80);
                reticle.GetComponent<abilityReticle>().parent = parent;
                reticle.GetComponent<abilityReticle>().parentDisp = origin;
            }

            // A click outside the GUI is accepted in the same frame; a click over the GUI only
            // clears pressing.
            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;
            }

            if (unit.mouseClick && !uiCam.overlapGUI && pressing == true)
            {
                direction = (worldClick - parent.truePos).normalized;
                if (reticle != null)
                {
                    reticle.transform.position = new Vector3(-10000, 0, 0);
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
        else
        {
            if (reticle != null)
                reticle.transform.position = new Vector3(-10000, 0, 0);
        }

        // A cursor above the unit puts the sprite at local z 1 and marks the unit facing up;
        // otherwise z is -1.
        if (worldClick.y > parent.truePos.y)
        {
			sr.transform.localPosition = new Vector3(0,-1,1);
            parent.facingUp = true;
        }
        else
        {
			sr.transform.localPosition = new Vector3(0,-1,-1);
            parent.facingUp = false;
        }
    }

    public override void ActUpdate()
    {
        // Both phases share timer: first the wind-up to Fire, then a 0.5 s hold on the firing
        // sprite before FinishActAbility ends the cast.
        if (!alreadyFired)
        {
            timer -= unit.fdt();
            if (timer < 0)
            {
                Fire();
                alreadyFired = true;
                timer = 0.5f;
            }
        }
        else
        {
            timer -= unit.fdt();
            if (timer < 0)
            {
                sr.sprite = null;
                parent.FinishActAbility(false);
				ResetWeaponSprite();

            }
        }
    }

    public override void StartAbility()
    {
        alreadyFired = false;
        // Both branches aim at the found unit's current position, and tracking is passed on to the
        // projectile by Fire. If no unit is found, direction keeps its previous value.
        if (useAutoTrack)
        {
            unit fe = FindInAutoCircle(true, false, true, false);
            tracking = fe;
            if (fe != null)
            {
                Vector2 tPos;
                if (fe.queuePoints > 2 && fe.currentPoint < fe.queuePoints)
                {
                    tPos = fe.truePos;
                }
                else
                {
                    tPos = fe.truePos;
                }
                direction = (tPos - parent.truePos).normalized;
            }
        }
        else
        {
            direction = (clickPos - parent.truePos).normalized;
        }
		SetWeaponSprite(null);
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), false);
        timer = fullTimer;
        // When the sprite hangs directly under the unit (no drawn body), it is raised to 6 instead
        // of -1.
        float bonusHeight = -1;
        if (sr.transform.parent.GetComponent<unit>() != null)
        {
            bonusHeight = +6;
        }
        if (direction.y > 0)
        {
            sr.transform.localPosition = new Vector3(0, bonusHeight, 1);
            parent.facingUp = true;
        }
        else
        {
            sr.transform.localPosition = new Vector3(0, bonusHeight, -1);
            parent.facingUp = false;
        }
    }
    void Fire()
    {
        alreadyFired = true;
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), true);
        GameObject go = Object.Instantiate(Resources.Load("blastBullet")) as GameObject;
        go.GetComponent<arrow>().velocity = direction * arrowVelocity;
        go.GetComponent<arrow>().truePos = parent.truePos;
        go.GetComponent<arrow>().team = parent.team;
        go.GetComponent<arrow>().damage = damage;
        go.GetComponent<arrow>().parent = parent;
        go.GetComponent<arrow>().tracking = tracking;
        soundPlayer.PlayFromResources("sounds/gunshot", 1.0f, 1.0f);
        GameObject blastFire = Object.Instantiate(Resources.Load<GameObject>("blastFire")) as GameObject;
        // The muzzle flash appears 3 units along the shot direction, from the drawn body or from
        // the unit when there is none.
        blastFire.transform.position = (parent.drawer.drawBody != null ? parent.drawer.drawBody.position : parent.transform.position) + (Vector3)direction.normalized * 3;
        blastFire.transform.forward = direction;
        go.GetComponent<arrow>().OverrideStart();
        go.GetComponent<arrow>().radiusForCollision = 3.0f;
        go.GetComponent<arrow>().rangeOut = range;
    }
    public override void AIEvaluateChild(int queuePoint)
    {
        // Only an enemy within 500 units is considered. The shot is committed if the enemy's home
        // is within 4500 of the drag point and the line to it, starting at the drag point plus the
        // muzzle offset, is clear.
        unit closestEnemy = aiTools.FindClosestEnemy(parent, 500.0f, false, false, false);
        if (closestEnemy == null)
        {
            return;
        }
        if (closestEnemy != null && Vector2.Distance(parent.GetCurrentDragPoint(), closestEnemy.GetHome()) < arrowVelocity * arrowTimer)
        {
            if (!Physics2D.Linecast(parent.GetCurrentDragPoint() + origin, closestEnemy.GetHome(), abilityPrefabs.inst.justObstMask))
            {
                parent.aimingPower = this;

                direction = (closestEnemy.GetHome() - parent.GetCurrentDragPoint()).normalized;
                parent.spendingLeft = 0.0f;
                FinishAiming();
            }
        }
    }
}
