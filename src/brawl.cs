/*
 * Gives a unit a 15-unit acting window in which OnDamage returns deflected for every hit. During
 * that window ActUpdate closes the sweet window on its first frame, clears the parent's knockback
 * each frame and ends the ability when the timer runs out. Aiming is a single click with the
 * reticle shown, and the AI path commits without a target. Reset builds the reticle and aura once,
 * re-parents the reticle and reapplies the ability's stats, taking damage from the parent's
 * strength.
 */
using UnityEngine;

public class brawl : ability
{
    private float timer = 7f;
    private float fullTimer = 15f;

    private float sweetTimer;
    private float sweetFullTimer = 1f;

    private float knockBackVelocity = 20f;
    private float knockUpVelocity = 10f;
    private int count = 3;

    private float rad = 16f;
    private SpriteRenderer sr;

    private bool alreadyFired;

    private SpriteRenderer aura;

    private bool acting;

    private unit[] alreadyHit;
    private int numHit;

    public brawl()
    {
        this.code = 10;
        this.totalCooldown = 2;
        this.name = "Brawl";
        this.description = "Unit attacks any\nnearby enemies\nit moves through.\n(3 max)";
        count = 3;

        this.ignore2 = true;
        this.ignoreForContinue = true;
    }

    public override void Reset() 
    {
        this.ignoreForContinue = true;
        this.ignore2 = true;
        this.acting = false;
        this.alreadyFired = false;
        this.guard = true;

        if(this.sr == null)
        {
            this.sr = UnityEngine.Object.Instantiate(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
            this.sr.transform.position = this.parent.transform.position + new Vector3(0, 8, 0);
        }
        
        if(this.parent.drawer.drawBody != null)
        {
            this.sr.transform.parent = this.parent.drawer.drawBody;
        } else
        {
            this.sr.transform.parent = this.parent.transform;
        }
        
        if(this.aura == null)
        {
            this.aura = UnityEngine.Object.Instantiate(abilityPrefabs.inst.parryAura).GetComponent<SpriteRenderer>();
            if(this.parent.drawer.drawBody != null)
            {
                this.aura.transform.parent = this.parent.drawer.drawBody;
            } else
            {
                this.aura.transform.parent = this.parent.transform;
            }
            this.aura.transform.localPosition = new Vector3(0, 6, 0);
        }
        
        this.sr.GetComponent<Renderer>().enabled = false;
        this.aura.GetComponent<Renderer>().enabled = false;
        
        this.code = 10;
        this.totalCooldown = 2;
        this.name = "Brawl";
        this.noMoveAfterCast = false;
        // Reset replaces the constructor's description, dropping the "(3 max)" line.
        this.description = "Unit attacks any\nnearby enemies\nit moves through.";
        this.canUseAuto = false;
        this.canUseAdjusted = false;
        this.noMoveAfterCast = false;
        this.expendsMove = false;
        // Strength is divided by 20 here, not by 4 as in blockade: strength 60 gives 1 + 3 = 4.
        this.damage = 1 + Mathf.RoundToInt(this.GetParentMan().strength / 20f);
        this.count = 3;
    }

    public override void CancelAim() 
    {
        this.sr.GetComponent<Renderer>().enabled = false;
    }

    public override void AimUpdate() 
    {
        this.sr.GetComponent<Renderer>().enabled = true;
        if(!unit.mouseClick || uiCam.overlapGUI)
        {
            return;
        }
        this.FinishAiming();
        this.sr.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// The AI path makes this ability the parent's aimed power and finishes aiming at once, with no
    /// target or position. queuePoint is not read.
    /// </summary>
    public override void AIEvaluateChild(int queuePoint) 
    {
        this.parent.aimingPower = this;
        this.FinishAiming();
    }

    public override void StartAbility() 
    {
        // Clears the hit record and opens both windows. numHit starts at 0, so AlreadyHitUnit sees
        // no entries.
        this.numHit = 0;
        this.alreadyHit = new unit[150];
        this.acting = true;
        this.timer = this.fullTimer;
        this.sweetTimer = this.sweetFullTimer;
        this.aura.GetComponent<Renderer>().enabled = true;
    }

    public override void ActUpdate() 
    {
        this.timer -= unit.fdt();
        // The sweet window closes on the first act frame.
        this.sweetTimer = -1f;
        // Zeroing the parent's knockback every act frame cancels any push it receives while the
        // window is open.
        this.parent.SetKnockBackVelocity(Vector2.zero);
        // After fullTimer (15) runs out, the aura hides and acting turns false, so OnDamage lets
        // hits through again.
        if(this.timer < 0.0)
        {
            this.timer = 0f;
            this.acting = false;
            this.aura.GetComponent<Renderer>().enabled = false;
            this.parent.FinishActAbility(false);
        }
    }

    /// <summary>
    /// Linear search over the first numHit slots of alreadyHit.
    /// </summary>
    private bool AlreadyHitUnit(unit u) 
    {
        for(int i = 0; i < this.numHit; i++)
        {
            if(u == this.alreadyHit[i])
            {
                return true;
            }
        }
        return false;
    }

    public override void Stop() 
    {
        this.timer = 0f;
        this.aura.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// Damage 4 gives knockback 20 * 4 / 2 = 40 and knock-up 20. Ten effects are spread 2 units
    /// apart along the line from the parent through u. Their frames, (10 - i) / 2, run from 5 down
    /// to 0.
    /// </summary>
    private void Hit(unit u) 
    {
        manager.Pause(0.03f);
        u.Damage(this.damage, this.parent, new Vector2());
        u.SetKnockBackVelocity((u.truePos - this.parent.truePos).normalized * this.knockBackVelocity * (float) this.damage / 2f);
        u.SetKnockUpVelocity(this.knockUpVelocity * damage/2);
        Vector2 diff = (u.truePos - this.parent.truePos).normalized;
        int num = 10;
        for(int i = 0; i < num; i++)
        {
            GameObject mirrorEx = UnityEngine.Object.Instantiate(abilityPrefabs.inst.parryEx);
            mirrorEx.transform.position = tools.RoundVector(u.truePos + (new Vector2(0f, 7f)) + diff * 2 * (i - 5));
            mirrorEx.transform.localScale = new Vector3(2, 2, 2);
            mirrorEx.GetComponent<anim2D>().currentFrame = (num-i)/(num/5);
        }
        Object.Instantiate(Resources.Load("blockadeFlash"), parent.transform.position + new Vector3(0, 7, 0), Quaternion.identity);

        GameObject particles = (GameObject) Object.Instantiate(Resources.Load("blockadeParticles"));
        particles.transform.parent = u.drawer.drawBody;
        particles.transform.localPosition = new Vector3(0, 0, 0.1f);

        GameObject mirrorHit = UnityEngine.Object.Instantiate(abilityPrefabs.inst.parryHit);
        mirrorHit.transform.position = tools.RoundVector((u.truePos + this.parent.truePos) / 2f + new Vector2(0f, 7f));
    }

    /// <summary>
    /// While acting, every hit is deflected with no retaliation, and u is not inspected.
    /// </summary>
    public override unit.DamageReturn OnDamage(int dmg, unit u) 
    {
        if(this.acting)
        {
            return unit.DamageReturn.deflected;
        } else
        {
            return unit.DamageReturn.damaged;
        }
    }
}
