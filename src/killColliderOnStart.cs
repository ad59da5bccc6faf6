/*
 * On Start, checks once for units whose position is inside this object's collider and that still
 * have health and are not dead. When onlyKillTeam is set, units on other teams are skipped. Each
 * remaining unit takes damage points if damage is positive, or dies outright otherwise.
 */
using UnityEngine;

public class killColliderOnStart : MonoBehaviour
{
    /// <summary>
    /// Any value of 0 or less makes units die instead of taking damage.
    /// </summary>
    public int damage = -1;

    /// <summary>
    /// -1 means units of every team are affected.
    /// </summary>
    public int onlyKillTeam = -1;

    void Start()
    {

        Collider2D myCollider = GetComponent<Collider2D>();
        for (int i = 0; i < manager.allUnits.Length; i++)
        {
            unit u = manager.allUnits[i];
            if (u != null)
            {
                if (myCollider.OverlapPoint(u.truePos) && u.health > 0)
                {
                    if (u.Dead())
                    {
                        continue;
                    }
                    if (u.team != onlyKillTeam && onlyKillTeam != -1)
                    {
                        continue;
                    }

                    if (damage > 0)
                    {
                        u.Damage(damage, null, default(Vector2), false);
                    }
                    else
                    {
                        u.Die(null);
                    }
                }
            }
        }
    }

    void Update()
    {

    }
}
