/*
 * Runs a passive lunge. While active, each passive tick scans a circle of radius range around the
 * parent for hitboxes, and the first enemy unit found becomes target, with this ability set as the
 * parent's power in use. ActUpdate then moves the parent toward that target until within hitRange,
 * where it knocks back, lifts and damages the target, recoils the parent, clears target and ends
 * the act. The target field carries the choice from the passive scan to the act updates.
 */
using UnityEngine;

public class punt : ability
{
    /// <summary>
    /// Enemy picked by the passive scan; when it is null, ActUpdate ends the act at once.
    /// </summary>
    unit target;

    Vector2 prevPos;

    int damage = 1;

    /// <summary>
    /// Strike distance: ActUpdate keeps moving at speed per second until the gap is at most this,
    /// then hits.
    /// </summary>
    float hitRange = 12f;

    float speed = 200f;

    float knockBackSpeed = 300f;

    float knockUpSpeed = 30f;

    public punt()
    {
        totalCooldown = 2;

        name = "Punt";
        description = "N/A";
    }

    /// <summary>
    /// Re-arms the passive scan and clears any leftover target.
    /// </summary>
    public override void Reset()
    {
        code = -4;
        totalCooldown = 2;
        target = null;
        active = true;
        damage = 1;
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
        Vector2 move = (parent.truePos - prevPos).normalized;

        // Stored each tick so the next tick can take the movement difference from it.
        prevPos = parent.truePos;

        Collider2D[] cols = Physics2D.OverlapCircleAll(parent.truePos, range, abilityPrefabs.inst.justHitBoxMask);

        if (cols.Length > 0)
        {
            for(int i = 0; i<cols.Length; i++)
            {
                // The unit component is read from the collider's parent transform, not the
                // collider's own object.
                unit u = cols[i].transform.parent.GetComponent<unit>();

                if(u != null)
                {
                    if(u.team != parent.team)
                    {
                        target = u;
                        parent.usingPower = this;

                        // Stops at the first enemy in array order, so later colliders in the same
                        // scan are ignored.
                        return;
                    }
                }
            }
        }

        description = "Unit lunges, \nknocking back enemies.";
    }

    public override void ActUpdate()
    {
        if (target == null)
        {
            parent.FinishActAbility();
        }
        else
        {
            if(Vector2.Distance(parent.truePos, target.truePos) > hitRange)
            {
                parent.truePos = Vector2.MoveTowards(parent.truePos, target.truePos, speed * unit.fdt());
            }
            else
            {
                target.AddKnockBackVelocity((target.truePos - parent.truePos).normalized * knockBackSpeed);

                target.AddKnockUpVelocity(knockUpSpeed);

                target.Damage(damage, parent, new Vector2());

                // The parent recoils the opposite way at a quarter of the target's push (300 / 4 =
                // 75) and with half its lift (30 / 2 = 15).
                parent.AddKnockBackVelocity((parent.truePos - target.truePos).normalized * (knockBackSpeed / 4f));

                parent.AddKnockUpVelocity(knockUpSpeed / 2f);

                target = null;

                soundPlayer.PlaySound(1);

                parent.FinishActAbility();
            }
        }
    }
}
