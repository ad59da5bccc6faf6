/*
 * Guard ability. Once started, it shows an aura and waits up to 15 seconds. The first damage from
 * a real attacker in that window is dodged, stealths the unit and launches a short dash toward the
 * point chosen while aiming. Aiming shows a reticle at the dash's reach and takes a click.
 * StartAbility opens the guard, OnDamage calls StartMove, and ActUpdate then hands each frame to
 * MoveUpdate until the dash meets an obstacle or loses all speed. Reset must run first, because it
 * creates the indicator and aura renderers the other methods toggle.
 */
using UnityEngine;

public class blink : ability
{
    float timer = 7.0f;
    /// <summary>
    /// Guard length in seconds; timer is reloaded from it when the guard opens and again when it
    /// triggers.
    /// </summary>
    float fullTimer = 15.0f;
    /// <summary>
    /// Length of the dash's acceleration phase. With chargeSpeed it also sets the reticle's reach:
    /// 400 × 0.2 = 80 units.
    /// </summary>
    float moveFullTimer = 0.2f;
    float sweetFullTimer = 1.0f;
    float knockBackVelocity = 50.0f;
    float knockUpVelocity = 20.0f;
    float moveTimer;
    float sweetTimer;
    SpriteRenderer sr;
    bool alreadyFired = false;
    SpriteRenderer aura;
    bool acting = false;
    /// <summary>
    /// Top dash speed. At acceleration 3500 it is reached after about 0.11 s, inside the 0.2 s
    /// phase, and braking to zero takes about as long.
    /// </summary>
    float chargeSpeed = 400.0f;
    float acceleration = 3500.0f;
    float currentSpeed = 0.0f;
    bool pressing = false;
    Vector2 velocity;
    bool hitYet;
    bool moving = false;
    float smokeTimer = 0.0f;
    float stepTimer = 0.0f;
    public blink()
    {
        totalCooldown = 3;
        name = "Blink";
        description = "Unit evades next\nattack, and stealths.";
    }
    public override void SetStats(man m)
    {
        guard = true;
        totalCooldown = 3;
        canUseAuto = false;
        canUseAdjusted = false;
        noMoveAfterCast = false;
    }
    public override void Reset()
    {
        moveTimer = moveFullTimer;
        ignoreForContinue = true;
        acting = false;
        alreadyFired = false;
        pressing = false;
        moving = false;
        hitYet = false;
        // Both renderers are created once and then reused; sr is the aiming indicator and aura
        // shows the guard.
        if (sr == null)
        {
            sr = GameObject.Instantiate(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0.0f, 8.0f, 0.0f);

        }
        if (parent.drawer.drawBody != null)
        {
            sr.transform.parent = parent.drawer.drawBody;
        }
        else
        {
            sr.transform.parent = parent.transform;
        }
        if (aura == null)
        {
            aura = GameObject.Instantiate(abilityPrefabs.inst.parryAura).GetComponent<SpriteRenderer>();
            if (parent.drawer.drawBody != null)
            {
                aura.transform.parent = parent.drawer.drawBody;
            }
            else
            {
                aura.transform.parent = parent.transform;
            }
            aura.transform.localPosition = new Vector3(0.0f, 6.0f, 0.0f);
        }
        sr.GetComponent<Renderer>().enabled = false;
        aura.GetComponent<Renderer>().enabled = false;
    }
    public override void CancelAim()
    {
        sr.GetComponent<Renderer>().enabled = false;
        SetReticle(0, 0f, 0);
    }
    public override void AimUpdate()
    {

        sr.GetComponent<Renderer>().enabled = true;
        // A click outside the GUI finishes aiming at once and hides the indicator; the reticle
        // code below still runs this frame.
        if (unit.mouseClick && !uiCam.overlapGUI)
        {
            FinishAiming();

            sr.GetComponent<Renderer>().enabled = false;

        }
        Vector2 worldClick = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        SetReticle(0, 0f, 0);
        if (Vector2.Distance(worldClick, parent.truePos) > 0.0f)
        {
            // The reticle marks the dash's nominal reach of 80 units, cut short at the first
            // obstacle in obstMask.
            float r = chargeSpeed*moveFullTimer;
            if (reticle != null)
            {
                Vector2 posClampAttempt = parent.truePos + (worldClick - parent.truePos).normalized * r; ;
                RaycastHit2D hit = Physics2D.Linecast(parent.truePos, posClampAttempt, abilityPrefabs.inst.obstMask); ;
                if (hit.collider != null)
                {
                    posClampAttempt = hit.point;
                }
                reticle.transform.position = tools.RoundVector(posClampAttempt, -80);
                reticle.GetComponent<abilityReticle>().parent = parent;
            }

            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;

            }
        }

    }
    public void StartMove()
    {
        // The dash heads from the unit toward clickPos, the point chosen while aiming, whatever
        // the attacker's position.
        velocity = (clickPos - parent.truePos).normalized;
        moveTimer = moveFullTimer;

        soundPlayer.PlaySound(33);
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

        // Finish clears stopDisplacing and Stop clears crouched; both stay set for the whole dash.
        parent.drawer.stopDisplacing = true;
        parent.drawer.animScale = 4;
        moving = true;
        parent.drawer.crouched = true;
    }
    public override void StartAbility()
    {
        acting = true;
        timer = fullTimer;
        sweetTimer = sweetFullTimer;
        aura.GetComponent<Renderer>().enabled = true;
    }
    public override void ActUpdate()
    {
        // While dashing, the guard countdown is frozen and MoveUpdate alone drives the frame.
        if (moving)
        {
            MoveUpdate();
            return;

        }
        timer -= unit.fdt();
        sweetTimer -= unit.dt();

        // The guard timed out without a hit, so the aura is hidden and the ability ends.
        if (timer < 0.0f)
        {
            timer = 0.0f;

            acting = false;
            aura.GetComponent<Renderer>().enabled = false;

            parent.FinishActAbility(false);
        }


    }

    public void MoveUpdate()
    {
        // hitYet is set by RayTest; a dash that already struck an obstacle ends here.
        if (hitYet)
        {
            Finish();
            return;
        }
        moveTimer -= unit.fdt();
        // Speed climbs only while the 0.2 s phase lasts and is capped at chargeSpeed. Above 65% of
        // it (260), the animation plays at double rate.
        if (currentSpeed < chargeSpeed && moveTimer > 0.0f)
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
        // Smoke puffs spawn every 0.05 s within 5 units of the unit, and a step sound plays every
        // 0.16 s.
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
            soundPlayer.PlaySound(16);
            stepTimer = 0.16f;
        }

        // The obstacle check comes before the move, so the unit stops short of what the ray found.
        if (RayTest(parent.truePos + new Vector2(0.0f, 6.0f)))
        {
            Finish();
            return;
        }
        
        parent.truePos +=  velocity*currentSpeed*unit.fdt();

        // After the phase ends, the unit brakes at the same 3500 rate and finishes once speed
        // reaches zero.
        if (moveTimer <= 0.0f)
        {
            currentSpeed -= unit.fdt() * acceleration;
            if (currentSpeed <= 0.0f)
            {
                Finish();
            }
        }
    }
    private bool RayTest(Vector2 origin)
    {
        // The ray looks one frame of travel plus 5 units ahead. Any hit in obstMask ends the dash
        // with a push of 50 against the heading and a knock-up of 70.
        RaycastHit2D[] hit = Physics2D.RaycastAll(parent.truePos, velocity.normalized, currentSpeed * unit.fdt() + 5.0f, abilityPrefabs.inst.obstMask);
        if (hit.Length > 0)
        {

            for (int i = 0; i < hit.Length; i++)
            {
                {
                    hitYet = true;
                    parent.AddKnockBackVelocity((-velocity).normalized*50);
                    parent.AddKnockUpVelocity(70);
                    return true;
                }
            }

        }
        return false;
    }

    void Finish()
    {
        parent.drawer.animScale = 1;
        parent.FinishActAbility(false);
        parent.drawer.stopDisplacing = false;
    }
    public override void Stop()
    {
        timer = 0;
        aura.GetComponent<Renderer>().enabled = false;
        parent.drawer.crouched = false;
    }
    public override unit.DamageReturn OnDamage(int dmg, unit attacker)
    {
        // While the guard is up, damage with no attacker still lands and leaves the guard in
        // place. A hit from an attacker uses the guard up: it reloads the 15 s timer, adds 2 turns
        // of stealth and starts the dash.
        if (acting)
        {
            if (attacker == null)
            {
                return unit.DamageReturn.damaged;
            }
            acting = false;
            aura.GetComponent<Renderer>().enabled = false;
            GameObject sneakSmoke = Object.Instantiate(Resources.Load("sneakSmoke")) as GameObject;
            sneakSmoke.transform.position = (parent.drawer.drawBody != null ? parent.drawer.drawBody.position : parent.transform.position) + new Vector3(0.0f, 4.0f, 0.0f);
            soundPlayer.PlayFromResources("sounds/sneak", 1.0f, 1.0f);
            parent.stealthed = true;
            timer = fullTimer;
            parent.turnsToUnstealth += 2;
            StartMove();

            return unit.DamageReturn.dodged;
        }
        // Outside the guard, damage is dodged while moveTimer is still positive.
        if (moveTimer > 0.0f)
        {
            return unit.DamageReturn.dodged;
        }
        return unit.DamageReturn.damaged;
    }
}
