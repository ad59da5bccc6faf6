/*
 * Lunge ability that runs passively. While it is toggled on, each passive update searches around
 * the unit for an enemy hitbox. The first one found becomes the target, and this ability is set as
 * the unit's usingPower. ActUpdate then moves the unit straight at the target until it is within
 * hitRange, lands one blow with damage, knockback and a daze, throws the unit back and switches
 * the ability off. After each hit, active must be set again before it can fire once more.
 */
using UnityEngine;
using UnityEngine.UI;

public class haymaker : ability
{
    /// <summary>
    /// Set by DoPassiveUpdate when an enemy is found, and cleared after the blow lands.
    /// </summary>
    unit target;

    Vector2 prevPos;

    float hitRange = 5;

    int damage = 1;
    float speed = 150;

    float knockBackSpeed = 20;
    float knockUpSpeed = 10;

    GameObject fistAura;

    public haymaker ()
    {
        code = 2;
        totalCooldown = 3;
        name = "Haymaker";
        description = "Unit automatically lunges\nand stuns nearest enemy.";
    }

    public override void Toggle()
    {
        active = !active;
        // The aura is created on the first toggle and parented to the unit 6 units up, so it moves
        // with the unit and is then only shown or hidden.
        if(fistAura == null)
        {
            fistAura = GameObject.Instantiate<GameObject>(abilityPrefabs.inst.haymakerAura);
            fistAura.transform.parent = parent.transform;
            fistAura.transform.localPosition = new Vector3(0, 6, 0);
        }

        if (active)
        {
            fistAura.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            fistAura.GetComponent<Renderer>().enabled = false;
        }
    }


    public override void Reset()
    {
        code = 2;
        totalCooldown = 3;
        target = null;
        active = false;
        toggled = true;
        name = "Haymaker";
        damage = GetParentMan().strength;
        description = "Unit automatically lunges\nand stuns nearest enemy.";
    }


    public override void PassiveUpdate()
    {
        if (active)
        {
            DoPassiveUpdate();
        }
    }

    void DoPassiveUpdate()
    {
        Vector2 deltaPos = (parent.truePos - prevPos).normalized;
        prevPos = parent.truePos;
        // The search radius is the inherited range. Each hitbox collider's parent transform is
        // where the unit component is looked up.
        Collider2D[] aggros = Physics2D.OverlapCircleAll(parent.truePos, range, abilityPrefabs.inst.justHitBoxMask);  //leave delta here!!
        if (active && aggros.Length > 0)
        {
            for (int i = 0; i < aggros.Length; i++)
            {
                unit hit = aggros[i].transform.parent.GetComponent<unit>();
                if (hit != null && hit.team != parent.team)
                {
                    target = hit;
                    // Returning here keeps only the first enemy in the order the colliders came
                    // back; units on the caster's team are skipped.
                    parent.usingPower = this;
                    return;
                }
            }
        }
    }

    public override void ActUpdate()
    {
        if (target == null)
        {
            parent.FinishActAbility(false);
        }
        else
        {
            // The unit closes in at 150 units per second. A target 30 units away is reached in
            // about (30 - 5) / 150 ≈ 0.17 seconds, ignoring the target's own movement.
            if (Vector2.Distance(parent.truePos, target.truePos) > hitRange)
            {
                parent.truePos = Vector2.MoveTowards(parent.truePos, target.truePos, speed * unit.fdt());
            }
            else
            {
                // The target is knocked 20 back and 10 up, and the caster recoils with half of
                // each the other way. active is cleared, so the next lunge needs a new toggle or
                // AI call.
                target.AddKnockBackVelocity((target.truePos - parent.truePos).normalized * knockBackSpeed);
                target.AddKnockUpVelocity(knockUpSpeed);
                target.Damage(damage, parent); 
                target.status.Daze(2);
                active = false;
                if(fistAura != null)
                {
                    fistAura.GetComponent<Renderer>().enabled = false;
                }
                parent.AddKnockBackVelocity((parent.truePos - target.truePos).normalized * (knockBackSpeed/2));
                parent.AddKnockUpVelocity(knockUpSpeed/2);
                target = null;
                soundPlayer.PlaySound(1);
                parent.FinishActAbility(false);
            }
        }
    }

    public override void AIEvaluateChild(int queuePoint)
    {
        // The AI only arms the lunge. The aura's visibility is left as it is, since Toggle is not
        // called.
        active = true;
    }




}
