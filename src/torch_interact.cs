using UnityEngine;

/// <summary>
/// A toggleable torch. PlanUse queues it on the player's selected unit when that unit is in range,
/// ignoring u. Use turns its particles and light colliders off or on, then tells u to finish the
/// ability.
/// </summary>
public class torch_interact : interactable
{
    /// <summary>
    /// The torch starts lit, so the first Use turns it off.
    /// </summary>
    bool on = true;

    public override void PlanUse(unit u)
    {
        if (player.inst.selected != null)
        {
            // The range test is inclusive.
            if ((player.inst.selected.truePos - (Vector2)(transform.position)).magnitude <= range)
            {
                player.inst.selected.AddInteract(this, Vector2.zero);
            }

        }
    }

    public override void Use(unit u, Vector2 inputVector)
    {


        if (on)
        {
            on = false;
            // Only direct children are visited. Because of continue, a child with both components
            // has only its particle system changed.
            foreach (Transform t in transform)
            {
                if (t.GetComponent<ParticleSystem>() != null)
                {
                    t.GetComponent<ParticleSystem>().Stop();
                    continue;
                }
                if (t.GetComponent<lightCollider>() != null)
                {
                    t.GetComponent<lightCollider>().active = false;
                    continue;
                }
            }
        } else
        {
            on = true;
            foreach (Transform t in transform)
            {
                if (t.GetComponent<ParticleSystem>() != null)
                {
                    t.GetComponent<ParticleSystem>().Play();
                    continue;
                }
                if (t.GetComponent<lightCollider>() != null)
                {
                    t.GetComponent<lightCollider>().active = true;
                    continue;
                }
            }
        }
        
        u.FinishActAbility();
    }

}
