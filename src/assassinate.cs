/*
 * Implements a dash attack ability. Aiming sets a direction toward the mouse, or the AI sets one
 * toward a target; StartAbility then stealths the unit, sets its facing and charge weapon sprite,
 * and picks a starting speed. Each ActUpdate accelerates the unit toward chargeSpeed while timer
 * runs and brakes afterwards. RayTest casts ahead to damage each enemy at most once per charge, or
 * stops the charge at an obstacle. Finish restores the unit's drawing and weapon once the charge
 * ends.
 */
using UnityEngine;

public class assassinate : ability
{
    bool hitYet = false ;
    unit hit;

    public Vector2 velocity ;

    float timer;

    bool pressing;

    float currentSpeed;
    float smokeTimer;
    float stepTimer;

    float hitVelocity;
    float fullTimer = 0.25f;

    float noDamageTimer;

    int numHit;
    /// <summary>
    /// enemiesHit records the units already struck during one charge, up to 100 entries, so a unit
    /// that stays in the ray on later steps is damaged only once.
    /// </summary>
    unit[] enemiesHit;

    Vector2 swordOrigin = new Vector2(0f, 6f);

    int damage = 2;

     float chargeSpeed = 400;
    float acceleration = 3500;


    public assassinate() : base()
    {
        code = 4;
        totalCooldown = 5;
        name = "Assassinate";
        description = "Unit does massive \n damage in a line, \n then stealths.";

    }
    public override void Reset()
    {
        swordOrigin = new Vector2(0f, 6f);
        code = 4;
        totalCooldown = 5;
        name = "Assassinate";
        hitYet = false;
        hit = null;
        timer =  fullTimer;
        smokeTimer = 0; 
        autoRadius = 32f;
        noDamageTimer = 0;
        // With chargeSpeed 400 and fullTimer 0.25 the range is 100, the same length the aiming
        // reticle shows.
        range = chargeSpeed * fullTimer;
        description = "Unit does massive \n damage in a line, \n then stealths.";

        unstealths = false;
    }

    public override void SetStats(man m)
    {
        damage = m.strength;
    }

    public override void CancelAim()
    {
        SetReticle(0, 0, 0);
        if (reticle != null)
        {
            reticle.transform.position = new Vector3(-10000, 0, 0);
            reticle.GetComponent<abilityReticle>().parent = null;
        }
    }



    public override void AimUpdate()
    {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        SetReticle(0, 0, 0);
        if (Vector2.Distance(mousePos, parent.truePos) > 0)
        {



            // The reticle is placed the full charge length from the sword origin toward the mouse,
            // pulled back to the first obstacle on that line.
            float distFromMouse = chargeSpeed * fullTimer;
            if (reticle != null)
            {
                Vector2 testTarget = (Vector2)parent.truePos +  swordOrigin + (mousePos - ((Vector2)parent.truePos + swordOrigin)).normalized * distFromMouse;
                RaycastHit2D rc = Physics2D.Linecast((Vector2)parent.truePos + swordOrigin, (Vector2)testTarget, abilityPrefabs.inst.obstMask);
                if (rc.collider != null)
                {
                    testTarget = rc.point;
                }
                reticle.transform.position = tools.RoundVector(testTarget, -80);
                reticle.GetComponent<abilityReticle>().parent = parent;
                reticle.GetComponent<abilityReticle>().parentDisp = swordOrigin;

            }
            // Both checks pass on the same click, so a click not over the GUI finishes aiming at
            // once; a click over the GUI only clears pressing.
            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;
            }
            if (unit.mouseClick && !uiCam.overlapGUI && pressing)
            {
                velocity = (mousePos - parent.truePos).normalized;
                if (reticle != null)
                {
                    reticle.transform.position = new Vector3(-10000, 0, 0);
                    reticle.GetComponent<abilityReticle>().parent = null;
                }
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
            {
                reticle.transform.position = new Vector3(-10000, 0, 0);
            }
        }
    }
    public override void StartAbility()
    {
        enemiesHit = new unit[100];
        numHit = 0;
        GameObject smoke = (GameObject)Object.Instantiate(Resources.Load("sneakSmoke"));
        smoke.transform.position = (parent.drawer.drawBody != null ? parent.drawer.drawBody.position : parent.transform.position) + new Vector3(0, 4, 0);
        soundPlayer.PlayFromResources("sounds/sneak", 1f, 1f);

        parent.stealthed = true;

        timer = fullTimer;

        parent.turnsToUnstealth += 2;

        if (useAutoTrack) // track
        {
            unit t =  FindInAutoCircle(true, false, false, false);
            if ( t != null)
            {
                // Auto-tracking aims ahead of the target: its velocity is estimated from its
                // movement since prevPos divided by unit.fdt(), then multiplied by the time the
                // charge needs at full speed to cover the distance. A target 200 away moving 50
                // per time unit gives 0.5 and a lead of 25 units.
                Vector2 guess = t.truePos + (((t.truePos - t.prevPos) / unit.fdt())) * ((t.truePos -  parent.truePos).magnitude / chargeSpeed);
                velocity = (guess - parent.truePos).normalized;
            }
        }else
        {
            velocity = (clickPos - parent.truePos).normalized;
        }
        soundPlayer.PlaySound(25);

        // Facing follows the sign of each axis: a y of zero counts as not facing up, and an x of
        // zero as facing left.
        if(velocity.y > 0)//up
        {
            parent.facingUp = true;
            parent.drawer.currentState = 1;
        }else
        {
            parent.facingUp = false;
            parent.drawer.currentState = 0;

        }
        if(velocity.x > 0)
        {
            parent.facingLeft = false ;
        }else
        {
            parent.facingLeft = true ;
        }
        parent.drawer.SetDisplacement();
        parent.drawer.stopDisplacing = true;
        parent.drawer.animScale = 4;

        if(GetParentMan().currentWeapon != null)
        {
            SetSword();

        }
        if( parent.moving)
        {
            currentSpeed  = parent.moveSpeed;
        }else
        {
            currentSpeed = 0;
        }
        
        }
    /// <summary>
    /// Picks one of four charge sprites by the dominant axis (index 0 right, 2 left, 1 up, 3 down);
    /// equal components fall to the vertical choice.
    /// </summary>
    void SetSword()
    {
        parent.drawer.wep.transform.localScale = Vector3.one;
        parent.drawer.dontSetWeapon = true;
        Sprite ws; 
        if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y))
        {
            if(velocity.x > 0)
            {
                ws = abilityPrefabs.inst.chargeWeapons[0];
            }else
            {
                ws = abilityPrefabs.inst.chargeWeapons[2];    
            }
        }else
        {
           if(velocity.y > 0)
            {
                ws = abilityPrefabs.inst.chargeWeapons[1];
            }else
            {
                ws = abilityPrefabs.inst.chargeWeapons[3];   
            }
        }
        parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = ws; 
    }

    public override void ActUpdate()
    {
        // An obstacle hit in RayTest sets hitYet, and the charge ends on the following update.
        if(hitYet)
        {
            Finish();
           
            return; 
        }
        timer -= unit.fdt(); 
        // Speed rises only while timer runs and is clamped to chargeSpeed; from rest, acceleration
        // 3500 reaches 400 after about 0.114 in timer units.
        if(currentSpeed < chargeSpeed && timer > 0)
        {
            currentSpeed += (unit.fdt() * acceleration);
        }
        if(currentSpeed > chargeSpeed)
        {
            currentSpeed = chargeSpeed;
        }
        if(currentSpeed > currentSpeed * 0.65f)
        {
            parent.drawer.animScale = 2;
        }else
        {
            parent.drawer.animScale = 1;
        }

        smokeTimer -= unit.fdt();
        if(smokeTimer < 0)
        {
            GameObject kickS = Object.Instantiate(abilityPrefabs.inst.kickSmoke);
            kickS.transform.position = tools.RoundVector(((Vector2)parent.truePos) + Random.insideUnitCircle*5f, parent.truePos.y* 0.01f);
            smokeTimer = 0.05f; 
        }

        stepTimer -= unit.fdt();
        if(stepTimer < 0)
        {
            soundPlayer.PlaySound(16);
            stepTimer = 0.16f;
        }
        // RayTest runs before the move, so its ray covers the stretch about to be travelled; it is
        // called for its damage and knockback, and its result is not used here.
        if(RayTest(parent.truePos + new Vector2(0,6)))
        {

        }
        parent.truePos += velocity * currentSpeed * unit.fdt(); 
        // After the timer runs out, the same acceleration brakes the charge, and Finish runs once
        // speed reaches zero; from 400 that again takes about 0.114.
        if(timer <= 0)
        {
            currentSpeed -= (unit.fdt() * acceleration);
            if(currentSpeed <= 0 )
            {
                Finish();
            }
        }
    }

    bool RayTest(Vector2 origin)
    {
        // For 0.5 after a dodge, enemies in the ray are passed over without damage, though
        // obstacles still stop the charge.
        bool noDamage = noDamageTimer > 0;
        if(noDamage)
        {
            noDamageTimer -= unit.fdt(); 
        }

        // The ray starts at the sword origin and spans this step's movement plus a 5-unit margin.
        RaycastHit2D[] rc =  Physics2D.RaycastAll(parent.truePos + swordOrigin
         , velocity.normalized, currentSpeed * unit.fdt() + 5, abilityPrefabs.inst.obstHitboxMask);
         if(rc.Length > 0 )
         {
             for(int i = 0 ; i < rc.Length; i++)
             {
                 if(rc[i].collider.transform.parent == null)
                 {
                     continue; 
                 }
                    unit t = rc[i].collider.transform.parent.GetComponent<unit>();
                    bool alreadyHit = false ; 
                    for(int j = 0; j < numHit; j++)
                    {
                        if(enemiesHit[j] == t)
                        {
                            alreadyHit = true; 
                            break; 
                        }
                    }

                    // Only the first new enemy along the ray is handled per step; teammates and
                    // units already hit are passed over, and the loop moves on.
                    if(t != null && t.team != parent.team && !alreadyHit && !noDamage)
                    {

                       unit.DamageReturn dm  =  t.Damage(damage, parent, new Vector2());
                       enemiesHit[numHit] = t;
                       numHit++;
                       if(dm == unit.DamageReturn.damaged)
                       {
                        abilityPrefabs.SpawnHitEffect(1, t);
                       }
                        

                        // A dodge ends the check and opens the no-damage window; the dodging unit
                        // is still recorded, so it is not struck again this charge.
                        if(dm != unit.DamageReturn.dodged)
                        {
                                hit = t; 
                        }else
                        {
                            noDamageTimer = 0.5f;
                            return false; 
                        }

                        return true; 
                    }
                    else if(t == null)
                    {
                        // A collider whose parent carries no unit is treated as an obstacle: the
                        // charge stops and the unit is knocked back opposite its direction and
                        // upward.
                        hitYet = true; 
                
                        parent.AddKnockBackVelocity(-velocity.normalized * 50);
                        parent.AddKnockUpVelocity(70);
                        return true; 
                    }
             }
         }

         return false; 
    }
    public override void AIEvaluateChild(int queuePoint)
    {
        unit t;
        Vector2 target = aiTools.TargetForAbility(parent,  queuePoint, out t, 5, false);
        if(t == null)
        {
            return;
        }
        // Queries the target again with a queue offset of 1 + queuePoint + round(chargeSpeed ×
        // moveSpeed / (5 × distance)); a target moving 50 at distance 100 adds 40.
        target = aiTools.TargetForAbility(parent, 1 + queuePoint + Mathf.RoundToInt((chargeSpeed * t.moveSpeed) / (5f * (target - parent.GetCurrentDragPoint()).magnitude)), out t, 5, false);

        // The charge is used only within 80 (0.8 × 100) of the drag point, and only with a clear
        // line from six units above it.
        if (target != Vector2.zero && (Vector2.Distance(parent.GetCurrentDragPoint(), target) < chargeSpeed*fullTimer*0.8f))
       {
           
           
            if(Physics2D.Linecast(parent.GetCurrentDragPoint() +new Vector2(0,6), target, abilityPrefabs.inst.obstMask).collider == null)
            {
                Vector2 testArea = new Vector2(8, 8);
                    parent.aimingPower = this;
                    velocity = (target - parent.GetCurrentDragPoint()).normalized; 
                    parent.spendingLeft = 0;
                    FinishAiming();
            }
        }
    }
    /// <summary>
    /// Hands control back through FinishActAbility, then restores normal drawing and the regular
    /// weapon sprite that SetSword replaced.
    /// </summary>
    void Finish()
    {
        parent.drawer.animScale = 1;
        parent.FinishActAbility(false);

        parent.drawer.stopDisplacing = false;
        if(GetParentMan().currentWeapon != null)
        {
            parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetWeapon(false, false, GetParentMan().currentWeapon.wepType);

        }
       
    }


}
