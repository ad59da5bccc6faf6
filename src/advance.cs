/*
 * Spear-holding ability: the player aims a direction, and once started the spear sprite is held
 * out, enemies in front are hit on a timer and attacks from in front are deflected. SetStats
 * allows only Manual mode and leaves movement free. Reset builds or reattaches the overlay sprite
 * renderer. AimUpdate shows the spear and reticle and commits a direction on click. StartAbility
 * turns it from clickPos and arms the timer, after which ActUpdate strikes repeatedly while
 * OnDamage checks the same direction for deflection.
 */
using UnityEngine;

public class advance : ability {

    /// <summary>
    /// This flag is separate from the base class's private pressing and is driven by
    /// unit.mouseClick.
    /// </summary>
    private bool pressing;
    private SpriteRenderer sr;
    private bool alreadyFired;

    /// <summary>
    /// AimUpdate sets it from the mouse, and StartFire recomputes it from clickPos.
    /// </summary>
    public Vector2 direction = Vector2.one;
    /// <summary>
    /// timer counts down by unit.fdt(). StartFire loads it from fullTimer, which Reset sets to 0.2,
    /// and every hit resets it to timeBetweenHits.
    /// </summary>
    float timer = 1, fullTimer = 1;
    /// <summary>
    /// Offset added to the obstacle check's start point and given to the reticle as parentDisp.
    /// </summary>
    Vector2 origin = new Vector2(0,6);
    /// <summary>
    /// spearRange sets the strike length and deflect distance, and twice it (14) sets the aim
    /// reticle's reach.
    /// </summary>
    float spearRange = 7f, degreesToBlock = 15f, timeBetweenHits = 0.5f, knockUp = 75f, knockBack = 125f;

    public advance()
    {
        code = 5;
        totalCooldown = 3;
        autoRadius = 64;
        name = "Advance";
        description = "Unit holds spear in a direction, dealing damage to/blocking units that come in contact with it.";
    }

    /// <summary>
    /// With only Manual allowed, SwitchFiringMode always lands back on Manual. The cooldown of 3
    /// set in the constructor becomes 2 here.
    /// </summary>
    public override void SetStats(man m)
    {
        noExtraDamage = true;
        damage = 1 + 0;
        numHits = -1;
        expendsMove = false;
        noMoveAfterCast = false;
        noMoveDuringCast = false;
        canUseAbilityAfterward = false;
        totalCooldown = 2;
        canUseManual = true;
        canUseAuto = false;
        canUseAdjusted = false;
    }

    /// <summary>
    /// The overlay renderer is fetched once and then reattached to drawBody, or to the unit when
    /// there is none, on every reset. Its sprite is cleared so no spear shows until aiming or
    /// firing.
    /// </summary>
    public override void Reset()
    {
        alreadyFired = false;
        if (sr == null)
        {
            sr = spriteRef.GetSpriteObject("fortifySR").GetComponent<SpriteRenderer>();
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
        autoRadius = 64;
        fullTimer = 0.2f;
        ignoreForContinue = true;
    }

    public override void CancelAim()
    {
        SetReticle(0);
        if (reticle != null)
        {
            reticle.transform.position = new Vector3(-10000, 0, 0);
            reticle.GetComponent<abilityReticle>().parent = null;
        }
    }

    public override void AimUpdate()
    {
        SetWeaponSprite(null);
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        
        // The spear sprite turns to follow the mouse while aiming.
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(mousePos - parent.truePos), false);
        SetReticle(0);
        if (Vector2.Distance(mousePos, parent.truePos) > 0)
        {
            float dist = spearRange * 2;
            if (reticle != null)
            {
                // The reticle sits 14 units toward the mouse, pulled back to the first obstacle on
                // a line that starts at origin above the unit.
                Vector2 maxPos = parent.truePos + (mousePos - parent.truePos).normalized * (dist);
                RaycastHit2D obst = Physics2D.Linecast(parent.truePos + origin, maxPos, abilityPrefabs.inst.justObstMask);
                if (obst.collider != null)
                {
                    maxPos = obst.point;
                }
                reticle.transform.position = tools.RoundVector(maxPos, -80);
                reticle.GetComponent<abilityReticle>().parent = parent;
                reticle.GetComponent<abilityReticle>().parentDisp = origin;
            }
            // Both checks pass in the same call, so a single click outside the GUI commits the
            // direction at once. A click over the GUI clears pressing instead.
            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;
            }
            if (unit.mouseClick && !uiCam.overlapGUI && pressing)
            {
                direction = (mousePos - parent.truePos).normalized;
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
            // With the mouse exactly on the unit there is no direction, so the reticle is moved
            // far off.
            if (reticle != null)
            {
                reticle.transform.position = new Vector3(-10000, 0, 0);
            }
        }
        // The overlay's z is set to 1 when the mouse is above the unit and to -1 otherwise.
        if (mousePos.y > parent.truePos.y)
        {
            sr.transform.localPosition = new Vector3(0, -1, 1);
            parent.facingUp = true;
        }
        else
        {
            sr.transform.localPosition = new Vector3(0, -1, -1);
            parent.facingUp = false;
        }
    }

	public override void ActUpdate()
	{
        // Nothing happens until the countdown ends. If no enemy is found, the timer stays at or
        // below zero, so the cast repeats on every call until one enters.
        timer -= unit.fdt();
        if (timer <= 0)
        {
            //Damage enemies in front of arc
            RaycastHit2D[] arc = Physics2D.CircleCastAll(parent.truePos, 2, direction.normalized, spearRange, abilityPrefabs.inst.justHitBoxMask);
            foreach (RaycastHit2D h in arc)
            {
                if (h.collider == null || h.collider.transform.parent == null)
                {
                    continue;
                }
                unit u = h.collider.transform.parent.GetComponent<unit>();
                if (u != null && u.team != parent.team && !u.Dead())
                {
                    // The impact point is 3 units from the enemy's drawer toward the caster's
                    // drawer.
                    Hit(u, u.drawer.transform.position + (parent.drawer.transform.position - u.drawer.transform.position).normalized * 3);
                    timer = timeBetweenHits;
                }
            }
        }
	}

    void Hit(unit u, Vector3 hitPos)
    {
        // Stun and knockback come before damage, and the push is away from the caster with
        // knockBack 125 and knockUp 75.
        u.Stun(hitPos);
        u.AddKnockUpVelocity(knockUp);
        u.AddKnockBackVelocity((u.truePos - parent.truePos).normalized * knockBack);
        u.Damage(damage, parent, Vector2.zero, false);
    }

    /// <summary>
    /// Attacks from attackers within spearRange whose bearing lies within degreesToBlock (15°) of
    /// the spear are deflected. The difference is wrapped, so bearings on either side of the angle
    /// wrap, such as 355° and 5°, are treated as close.
    /// </summary>
    public override unit.DamageReturn OnDamage(int dmg, unit attacker)
    {
        if (attacker == null)
        {
            return unit.DamageReturn.damaged;
        }
        float dist = (attacker.truePos - parent.truePos).magnitude;
        if (dist > spearRange)
        {
            return unit.DamageReturn.damaged;
        }
        float angle = Mathf.Abs(Mathf.DeltaAngle(tools.TrueAngleDegrees(direction.normalized), tools.TrueAngleDegrees((attacker.truePos - parent.truePos).normalized)));
        if (angle <= degreesToBlock)
        {
            return unit.DamageReturn.deflected;
        }
        return unit.DamageReturn.damaged;
    }

    public override void StartAbility()
    {
        StartFire();
    }

    public void StartFire()
    {
        // clickPos must already hold the chosen point, because the aim-time direction is replaced
        // here.
        direction = (clickPos - parent.truePos).normalized;
        SetWeaponSprite(null);
        SetSword();
        timer = fullTimer;
    }

    void SetSword()
    {
        parent.drawer.wep.transform.localScale = Vector3.one;
        // The overlay takes the first charge weapon sprite, placed at the weapon's position and
        // rotated to direction.
        parent.drawer.dontSetWeapon = true;
        Sprite s = abilityPrefabs.inst.chargeWeapons[0];
        sr.sprite = s;
        sr.transform.position = parent.drawer.wep.transform.position;
        tools.OrientSprite(sr, tools.TrueAngleDegrees(direction.normalized));
    }

    /// <summary>
    /// Empty, so AIEvaluate does nothing for this ability.
    /// </summary>
    public override void AIEvaluateChild(int queuePoint)
    {
        
    }
}
