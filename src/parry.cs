/*
 * Holds a guard that turns the next attack on its parent back at the attacker, as damage,
 * knockback, a hit pause and effects. StartAbility arms the guard and starts a long guard timer
 * and a short sweet-spot timer, and ActUpdate ends the ability when the long one runs out.
 * OnDamage is where incoming hits arrive: while the guard is armed, the first hit that has an
 * attacker uses up the guard and returns deflected, and in every other case it returns damaged.
 * AimUpdate finishes aiming at once, so there is nothing to target, and Reset creates the reticle
 * and aura sprites once and hides them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.Serialization;

public class parry : ability
{
	/// <summary>
	/// Seconds of guard left while acting.
	/// </summary>
	private float timer = 7;

    SpriteRenderer sr;
    /// <summary>
    /// While positive, a parry doubles the multiplier used for damage, knockback, hit pause and
    /// effects.
    /// </summary>
    float sweetTimer;
    float fullTimer = 15;
    float sweetFullTimer = 0.5f;
    bool alreadyFired;
    /// <summary>
    /// True only between StartAbility and the first parried hit, expiry or the guard's end in
    /// ActUpdate; OnDamage reacts only while it is set.
    /// </summary>
    bool acting;

    float knockBackVelocity = 20;
    float knockUpVelocity = 10;
    SpriteRenderer aura;

    public parry()
    {
        totalCooldown = 3;
        name = "Parry";
        description = "Unit deflects\nnext attack,\ndealing damage.";
    }

    public override void SetStats(man m)
    {
        guard = true;
        totalCooldown = 3;
        canUseAuto = false;
        canUseAdjusted = false;
        // Defense 2 gives a 0.3 + 0.4 = 0.7 second sweet spot.
        sweetFullTimer = 0.3f + m.defense * 0.2f;
        other_formulae = new string[]{"Sweet spot timeframe: %DEFx0.2 + 0.3 seconds"};
        expendsMove = true;
        noMoveAfterCast = true;
    }

    public override void Reset()
    {
        ignoreForContinue = true;
        acting = false;
        alreadyFired = false;
        if(sr == null) 
        {
            sr = Object.Instantiate(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0,8,0);
        }
        // The reticle is reparented on every Reset to the draw body when one exists, while the
        // aura is parented only when first created.
        if(parent.drawer.drawBody != null)
            sr.transform.parent = parent.drawer.drawBody;
        else
            sr.transform.parent = parent.transform;
        if(aura == null) 
        {
            aura = Object.Instantiate(abilityPrefabs.inst.parryAura).GetComponent<SpriteRenderer>();
            if(parent.drawer.drawBody != null)
                aura.transform.parent = parent.drawer.drawBody;
            else
                aura.transform.parent = parent.transform;
            aura.transform.localPosition = new Vector3(0,6,0);
        }
        sr.GetComponent<Renderer>().enabled = false;
        aura.GetComponent<Renderer>().enabled = false;
    }

    public override void CancelAim()
    {
        sr.GetComponent<Renderer>().enabled = false;
    }

    public override void AimUpdate()
    {
        sr.GetComponent<Renderer>().enabled = true;
        FinishAiming();
        sr.GetComponent<Renderer>().enabled = false;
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
        timer -= unit.fdt();
        // The sweet spot counts with unit.dt(), while the guard timer uses unit.fdt().
        sweetTimer -= unit.dt();

        if(timer < 0)
        {
            timer = 0;
            acting = false;
            aura.GetComponent<Renderer>().enabled = false;
            parent.FinishActAbility();
        }
    }

    public override void Stop()
    {
        timer = 0;
        aura.GetComponent<Renderer>().enabled = false;
    }

    public override unit.DamageReturn OnDamage(int dmg, unit attacker)
    {
        if(acting)
        {
            // A hit with no attacker is taken as normal and leaves the guard armed.
            if(attacker == null) return unit.DamageReturn.damaged;

            int mult = 1;
            if(sweetTimer > 0) mult = 2;

            // Damage is capped at 5 both before and after the multiplier: 8 incoming becomes 5,
            // and a sweet-spot 2 becomes 4.
            if(dmg > 5) dmg = 5;

            int finalDmg = dmg * mult;
            if(finalDmg > 5) finalDmg = 5;

            // A reflection that would kill goes through DelayDamage after 0.25 seconds, and any
            // other is applied at once.
            if(attacker.health <= finalDmg)
                attacker.DelayDamage(0.25f, finalDmg, parent, new Vector2(), true);
            else
                attacker.Damage(finalDmg, parent, new Vector2(), true);
            acting = false;
            aura.GetComponent<Renderer>().enabled = false;
            soundPlayer.PlaySound(20);
            float kbMult = 1;
            if(mult == 2)
            {
                kbMult = 1.3f;
                soundPlayer.PlaySound(21);

                GameObject smoke = Object.Instantiate(abilityPrefabs.inst.smokeTrail);
                smoke.transform.parent = attacker.drawer.drawBody;
                smoke.transform.localPosition = new Vector3(0,3,0.01f);
            }

            // Knockback grows with the square root of the capped damage: 4 damage gives 20 x 1 x 2
            // x 12 / 4 = 120, which the cap below lowers to 50.
            float sqrtDmg = Mathf.Sqrt(dmg);
            if(sqrtDmg > 5) sqrtDmg = 4;

            // The hit pause is 0.2 seconds for a normal parry and 0.3 for a sweet one.
            manager.Pause(0.1f + 0.1f * mult);
            float kbSpd = (knockBackVelocity * kbMult * sqrtDmg * 12 / 4);
            if(kbSpd > 50) kbSpd = 50;
            attacker.SetKnockBackVelocity((attacker.truePos - parent.truePos).normalized * kbSpd);
            // Knock-up is linear in damage: a sweet parry of 3 gives 10 x 2 x 3 x 12 / 3 = 240.
            attacker.SetKnockUpVelocity(knockUpVelocity * mult * dmg * 12 / 3);

            Vector2 dir = (attacker.truePos - parent.truePos).normalized;
            // There are 10 particles, or 20 on a sweet parry; with 10 the start frames run (10 -
            // i) / 2, from 5 down to 0.
            int num = 10 * mult;
            for(int i = 0; i < num; i++)
            {
                GameObject go = Object.Instantiate(abilityPrefabs.inst.parryEx);
                go.transform.position = tools.RoundVector(attacker.truePos + new Vector2(0,7) + dir * 2 * (mult - 5), -50);
                go.transform.localScale = new Vector3(mult * 2, mult * 2, mult * 2);
                go.GetComponent<anim2D>().currentFrame = (num - i) / (num / 5);
            }
            // The hit effect sits at the midpoint between the two units, raised 7, and a sweet
            // parry adds a second effect at the same place.
            GameObject go2 = Object.Instantiate(abilityPrefabs.inst.parryHit);
            go2.transform.position = tools.RoundVector((attacker.truePos + parent.truePos) / 2 + new Vector2(0,7), -50);
            if(mult == 2)
            {
                go2 = Object.Instantiate(abilityPrefabs.inst.parrySweet);
                go2.transform.position = tools.RoundVector((attacker.truePos + parent.truePos) / 2 + new Vector2(0,7), -50);
            }

            return unit.DamageReturn.deflected;
        }
        return unit.DamageReturn.damaged;
    }
}
