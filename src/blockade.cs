/*
 * Gives a unit a turn-long parry. StartAbility opens a 15-unit acting window with a 1-unit sweet
 * window inside it. While acting, OnDamage answers each hit from a known attacker by damaging and
 * knocking back that attacker, then returns deflected. ActUpdate runs each frame to count both
 * timers down, cancel the parent's own knockback and record enemies whose hitboxes enter an 8-unit
 * circle. Reset must run before aiming because it creates the reticle and aura sprites, and
 * SetStats derives the retaliation damage from strength.
 */
using UnityEngine;

public class blockade : ability
{
    /// <summary>
    /// This start value is overwritten by fullTimer in StartAbility.
    /// </summary>
    private float timer = 7f;
    private float fullTimer = 15f;

    /// <summary>
    /// Hits landing while this is above zero get multiplier 2 in OnDamage.
    /// </summary>
    private float sweetTimer;
    private float sweetFullTimer = 1f;

    private float knockBackVelocity = 20f;
    private float knockUpVelocity = 10f;

    /// <summary>
    /// Radius of the per-frame overlap scan in ActUpdate.
    /// </summary>
    private float rad = 8f;
    private SpriteRenderer sr;

    private bool alreadyFired;

    private SpriteRenderer aura;

    private bool acting;

    /// <summary>
    /// Enemies found by the scan during this activation, filled up to numHit. StartAbility replaces
    /// it with a fresh 150-slot array.
    /// </summary>
    private unit[] alreadyHit;
    private int numHit;

    public blockade()
    {
        this.code = 10;
        this.totalCooldown = 4;
        this.name = "Blockade";
        this.description = "Unit deflects all\nincoming attacks\nthat turn.";
    }

    public override void SetStats(man m) 
    {
        this.totalCooldown = 4;
        this.canUseAuto = false;
        this.canUseAdjusted = false;
        this.noMoveAfterCast = false;
        // Retaliation damage grows with strength: strength 12 gives 12 / 4 = 3, so damage is 4.
        this.damage = 1 + Mathf.RoundToInt(m.strength / 4f);
        this.numHits = -1;
        this.guard = true;
    }

    public override void Reset() 
    {
        this.ignoreForContinue = true;
        this.acting = false;
        this.alreadyFired = false;
        
        // The reticle is created once but re-parented on every Reset. It goes to the draw body
        // when there is one, otherwise to the unit's transform.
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
        
        // The aura is parented only when first created, 6 units above its parent.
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
    }

    public override void CancelAim() 
    {
        this.sr.GetComponent<Renderer>().enabled = false;
    }

    public override void AimUpdate() 
    {
        this.sr.GetComponent<Renderer>().enabled = true;
        // A click over the GUI does not commit, so the reticle stays shown until a valid click or
        // CancelAim.
        if(!unit.mouseClick || uiCam.overlapGUI)
        {
            return;
        }
        this.FinishAiming();
        this.sr.GetComponent<Renderer>().enabled = false;
    }

    public override void StartAbility() 
    {
        this.numHit = 0;
        // Each use starts with an empty record, so AlreadyHitUnit sees no entries until the scan
        // adds them.
        this.alreadyHit = new unit[150];
        this.acting = true;
        this.timer = this.fullTimer;
        this.sweetTimer = this.sweetFullTimer;
        this.aura.GetComponent<Renderer>().enabled = true;
    }

    public override void ActUpdate() 
    {
        this.timer -= unit.fdt();
        // The sweet window counts down from sweetFullTimer, so the doubled response in OnDamage
        // applies to hits landing within that time.
        this.sweetTimer -= unit.fdt();
        // Clears the parent's knockback on every frame, so any knockback applied to it during the
        // parry is cancelled on the next frame.
        this.parent.SetKnockBackVelocity(Vector2.zero);
        Collider2D[] colliders = Physics2D.OverlapCircleAll(this.parent.truePos, this.rad, abilityPrefabs.inst.justHitBoxMask);
        for( int i = 0; i < colliders.Length; i++)
        {
            // Expects each collider on justHitBoxMask to sit directly under a unit. Allies and
            // units already recorded are skipped.
            unit u = colliders[i].transform.parent.GetComponent<unit>();
            if(u.team != this.parent.team && !this.AlreadyHitUnit(u))
            {
                this.alreadyHit[this.numHit] = u;
                this.numHit++;
            }
        }
        // When the window ends, the aura hides and the action is handed back. After that OnDamage
        // stops deflecting because acting is false.
        if(this.timer < 0.0)
        {
            this.timer = 0f;
            this.acting = false;
            this.aura.GetComponent<Renderer>().enabled = false;
            this.parent.FinishActAbility(false);
        }
    }

    /// <summary>
    /// Linear search over the first numHit entries only.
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
    /// Retaliates with a fixed multiplier of 1: damage 3 gives knockback 20 * 3 / 2 = 30 and
    /// knock-up 15. The ten effects sit 2 units apart along the attacker's direction, from offset
    /// -10 to +8. Their frames, (10 - i) / 2, run from 5 at i = 0 down to 0 at i = 9.
    /// </summary>
    private void Hit(unit attacker) 
    {
        manager.Pause(0.03f);
        attacker.Damage(this.damage, this.parent, new Vector2());
        attacker.SetKnockBackVelocity((attacker.truePos - this.parent.truePos).normalized * this.knockBackVelocity * (float) this.damage / 2f);
        attacker.SetKnockUpVelocity(this.knockUpVelocity * (float)this.damage/2);
        Vector2 diff = (attacker.truePos - this.parent.truePos).normalized;
        int numEffects = 10;
        for(int i = 0; i < numEffects; i++)
        {
            GameObject mirrorEx = UnityEngine.Object.Instantiate(abilityPrefabs.inst.parryEx);
            mirrorEx.transform.position = tools.RoundVector(attacker.truePos + (new Vector2(0f, 7f)) + diff * 2 * (i - 5));
            mirrorEx.transform.localScale = new Vector3(2, 2, 2);
            mirrorEx.GetComponent<anim2D>().currentFrame = (numEffects-i)/(numEffects/5);
        }
        Object.Instantiate(Resources.Load("blockadeFlash"), parent.transform.position + new Vector3(0, 7, 0), Quaternion.identity);

        GameObject particles = (GameObject) Object.Instantiate(Resources.Load("blockadeParticles"));
        particles.transform.parent = attacker.drawer.drawBody;
        particles.transform.localPosition = new Vector3(0, 0, 0.1f);

GameObject mirrorHit = UnityEngine.Object.Instantiate(abilityPrefabs.inst.parryHit);
        mirrorHit.transform.position = tools.RoundVector((attacker.truePos + this.parent.truePos) / 2f + new Vector2(0f, 7f));
    }

    public override unit.DamageReturn OnDamage(int dmg, unit attacker) 
    {
        if(this.acting)
        {
            // With no attacker there is nothing to strike back at, so the hit lands normally.
            if(attacker == null)
            {
                return unit.DamageReturn.damaged;
            }
            int multiplier = 1;
            if(this.sweetTimer > 0.0)
            {
                multiplier = 2;
            }
            // Retaliation always uses the ability's own damage. The multiplier scales only
            // knockback, knock-up and effects, and the incoming dmg scales only the knock values.
            int howDamage = this.damage;
            // If the attacker's health is at or below the retaliation damage, the damage goes
            // through DelayDamage with 0.25 instead of being applied at once.
            if(attacker.health <= howDamage)
            {
                attacker.DelayDamage(0.25f, howDamage, this.parent, new Vector2());
            } else
            {
                attacker.Damage(howDamage, this.parent, new Vector2());
            }
            GameObject particles = (GameObject) Object.Instantiate(Resources.Load("blockadeParticles"));
            particles.transform.parent = attacker.drawer.drawBody;
            particles.transform.localPosition = new Vector3(0, 0, 0.1f);
            soundPlayer.PlaySound(20);
            Object.Instantiate(Resources.Load("blockadeFlash"), parent.transform.position + new Vector3(0, 7, 0), Quaternion.identity);
            // Sweet-window hits add a second sound and a smoke trail attached to the attacker's
            // draw body.
            if(multiplier == 2)
            {
                soundPlayer.PlaySound(21);
                GameObject smoke = UnityEngine.Object.Instantiate(abilityPrefabs.inst.smokeTrail);
                smoke.transform.parent = attacker.drawer.drawBody;
                smoke.transform.localPosition = new Vector3(0, 3, 0.01f);
            }
            manager.Pause(0.03f);
            // Knockback scales with the incoming damage and doubles in the sweet window: dmg 2,
            // multiplier 2 gives 20 * 2 * 2 / 2 = 40 along the line away from this unit.
            attacker.SetKnockBackVelocity((attacker.truePos - this.parent.truePos).normalized * this.knockBackVelocity * (float) multiplier * (float) dmg/2f);
            // Integer expression: with multiplier 1 and dmg 1, multiplier * dmg / 2 truncates to 0 before
            // multiplying by the float, so a 1-damage hit adds no knock-up.
            attacker.SetKnockUpVelocity(this.knockUpVelocity * multiplier * dmg/2);
            Vector2 diff = (attacker.truePos - this.parent.truePos).normalized;
            // A sweet hit doubles the effect count to 20 and the effect scale to 4.
            int numEffects = 10*multiplier;
            for(int i = 0; i < numEffects; i++)
            {
                GameObject mirrorEx = UnityEngine.Object.Instantiate(abilityPrefabs.inst.parryEx);
                mirrorEx.transform.position = tools.RoundVector(attacker.truePos + (new Vector2(0f, 7f)) + diff * 2 * ((float) i - 5));
                mirrorEx.transform.localScale = new Vector3(2 * multiplier, 2 *multiplier, 2 *multiplier);
                // Assigns frames 5 down to 1 across the effects; numEffects is 10 or 20, so numEffects/5 is
                // never zero.
                mirrorEx.GetComponent<anim2D>().currentFrame = (numEffects-i)/(numEffects/5);
            }

            // Places a marker at the midpoint between the two units, 7 units up. A sweet hit adds
            // a second marker at the same spot.
            GameObject mirrorHit = UnityEngine.Object.Instantiate(abilityPrefabs.inst.parryHit);
            mirrorHit.transform.position = tools.RoundVector((attacker.truePos + this.parent.truePos) / 2f + new Vector2(0f, 7f));

            if(multiplier == 2)
            {
                mirrorHit = UnityEngine.Object.Instantiate(abilityPrefabs.inst.parrySweet);
                mirrorHit.transform.position = tools.RoundVector((attacker.truePos + this.parent.truePos) / 2f + new Vector2(0f, 7f));
            }
            return unit.DamageReturn.deflected;
        } else
        {
            // Outside the acting window, hits land normally.
            return unit.DamageReturn.damaged;
        }
    }
}
