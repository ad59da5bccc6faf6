/*
 * Gives a unit a directional shield. Aiming snaps the mouse direction to one of eight sectors.
 * StartAbility fixes the shield angle from the click position and shows the shield for a 10-unit
 * timer that ActUpdate counts down. OnDamage deflects any hit whose attacker lies within 50
 * degrees of that angle, knocking the attacker away. Reset must run before aiming, since it builds
 * the shield sprite and hitbox that the other methods use.
 */
using UnityEngine;

public class block : ability
{
    /// <summary>
    /// Half-width of the deflecting arc in degrees. OnDamage converts it to radians, so 50 gives
    /// about 0.873 on either side of angle.
    /// </summary>
    private float angleRange = 50f;
    /// <summary>
    /// Both scales multiply the incoming damage in OnDamage: a 2-damage hit adds knock-up 16 and
    /// knockback 20 to the attacker.
    /// </summary>
    private float knockUpScale = 8f;
    private float knockBackScale = 10f;
    /// <summary>
    /// Shield facing in radians, a multiple of pi/4 when set by AimUpdate or StartAbility. OnDamage
    /// measures attacker directions against it.
    /// </summary>
    public float angle;
    private SpriteRenderer sr;
    private Transform hb;
    private float timer;

    public block()
    {
        this.code = 6;
        this.totalCooldown = 1;
        this.name = "Block";
    }

    public override void Reset() 
    {
        this.code = 6;
        this.totalCooldown = 1;
        this.name = "Block";
        this.ignoreForContinue = true;
        
        // The sprite and hitbox are built once and reused on later resets. Both sit 6 units above
        // the parent's origin.
        if(this.sr == null)
        {
            this.sr = UnityEngine.Object.Instantiate(abilityPrefabs.inst.bigShield).GetComponent<SpriteRenderer>();
            this.sr.transform.parent = parent.transform;
            this.sr.transform.localPosition = new Vector2(0, 6);
        }
        if(this.hb == null)
        {
            this.hb = UnityEngine.Object.Instantiate(abilityPrefabs.inst.bigShieldHitbox).transform;
            this.hb.transform.parent = parent.transform;
            this.hb.transform.localPosition = new Vector2(0, 6);
        }
        this.sr.GetComponent<Renderer>().enabled = false;

        this.canUseAdjusted = false;
        this.range = 64;
        this.description = "Unit deploys a\nmassive shield.";
    }

    public override void CancelAim() 
    {
        if(this.sr != null)
        {
        }
    }

    public override void AimUpdate() 
    {
this.sr.GetComponent<Renderer>().enabled = true;
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        // Within 2 units of the unit nothing is updated and a click is ignored, so aiming only
        // finishes from farther out.
        if( Vector2.Distance(mousePos, this.parent.truePos) > 2.0 )
        {
            float angle = tools.TrueAngle(mousePos - this.parent.truePos);
            // Sector index for 8 directions. Index 2 picks shields[2] and sets angle to 2 *
            // 0.7853982, about 1.571 radians.
            int index = tools.TrueAngleInt(mousePos - this.parent.truePos, 8);

            this.sr.sprite = abilityPrefabs.inst.shields[index];
            // Sectors 1 to 3 get local z 1 and the rest get z -1, which changes the shield's depth
            // relative to the parent.
            if(index > 0 && index < 4)
            {
                this.sr.transform.localPosition = new Vector3(0, 6, 1);
            } else
            {
                this.sr.transform.localPosition = new Vector3(0, 6, -1);
            }

            if(!unit.mouseClick)
            {
                return;
            }

            this.angle = index * 0.7853982f;

            if(this.sr != null)
            {
            }
            
            FinishAiming();
            this.sr.GetComponent<Renderer>().enabled = false;
        } else
        {
            if(this.sr != null)
            {
            }
        }
    }

    public override void StartAbility() 
    {
        // The angle is rebuilt from clickPos rather than kept from aiming, and it is snapped the
        // same way to a multiple of pi/4.
        this.angle = tools.TrueAngleInt(this.clickPos - this.parent.truePos, 8) * 0.7853982f;
        this.sr.transform.localPosition = new Vector2(0, 6);
        this.sr.GetComponent<Renderer>().enabled = true;
        this.timer = 10f;

        int indexx = tools.AngleToInt(angle, 8);
        this.sr.sprite = abilityPrefabs.inst.shields[tools.AngleToInt(angle, 8)];
        if(indexx > 0 && indexx < 4)
        {
            this.sr.transform.localPosition = new Vector3(0, 6, 1);
        } else
        {
            this.sr.transform.localPosition = new Vector3(0, 6, -1);
        }

        this.parent.moving = false;

        // The hitbox rotation is set outright on each use, so it always faces the chosen angle.
        this.hb.transform.localRotation = Quaternion.Euler(0, 0, angle * 180 / Mathf.PI);
    }

    public override void ActUpdate() 
    {
        this.timer -= unit.fdt();
        // Once the timer drops below zero, the shield hides and the ability hands control back
        // through FinishActAbility.
        if(this.timer < 0.0)
        {
            this.timer = 0f;
            this.sr.GetComponent<Renderer>().enabled = false;
            this.parent.FinishActAbility(false);
        }
    }
    public override void Stop() 
    {
        this.timer = 0f;
        this.sr.GetComponent<Renderer>().enabled = false;
    }

    public override unit.DamageReturn OnDamage(int dmg, unit attacker)
    {
        float attackA = tools.TrueAngle(attacker.truePos - this.parent.truePos);
        // Checks the gap three ways, directly and shifted by ±2π, so directions on either side of
        // the wrap still match. With angle 0 and attackA 6.1, the value 6.1 - 0 - 6.283 is about
        // -0.18, which lies inside the 0.873 arc.
        if(Mathf.Abs(attackA - this.angle) < this.angleRange  * Mathf.PI/180|| Mathf.Abs(attackA + 6.2831855f - this.angle) < this.angleRange * Mathf.PI/180 || Mathf.Abs(attackA - this.angle - 6.2831855f) < this.angleRange * Mathf.PI/180)
        {
            soundPlayer.PlaySound(28);
            flashManager.StartFlash(this.sr, 3, 0.05f, 0.05f);
            attacker.AddKnockUpVelocity(this.knockUpScale * (float) dmg);
            attacker.AddKnockBackVelocity((attacker.truePos - this.parent.truePos).normalized * this.knockBackScale * (float) dmg);
            // One smoke puff per damage point. Each lands within 5 units of a spot 10 units from
            // the parent toward the attacker and is parented to the parent.
            for(int i = 0; i < dmg; i++)
            {
                Vector3 pos = (Vector3) UnityEngine.Random.insideUnitCircle * 5f + (Vector3) this.parent.truePos + (Vector3) ((attacker.truePos - this.parent.truePos).normalized * 10);
                GameObject smoke = UnityEngine.Object.Instantiate(abilityPrefabs.inst.kickSmoke, pos, Quaternion.identity);
                smoke.transform.parent = parent.transform;
            }
            return unit.DamageReturn.deflected;
        } else
        {
            // Attacks from outside the arc land as ordinary damage.
            return unit.DamageReturn.damaged;
        }
    }
}
