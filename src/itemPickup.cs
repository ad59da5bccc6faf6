/*
 * Lets a unit take an item, named by award, from the map. PlanUse queues the interaction for the
 * selected unit when that unit is within range. Use ends the unit's action, hides the pickup and
 * awards the item either at once or after any running cutscene, then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class itemPickup : interactable
{

    public string award;

    public bool associatedWithCutscene;
    public bool awardInstantly;

    public bool enabled = true;

    public override void PlanUse(unit u)
    {
        if (player.inst.selected != null)
        {

            if ((player.inst.selected.truePos - (Vector2)transform.position).magnitude <= range)
            {
                player.inst.selected.AddInteract(this, Vector2.zero);
            }
        }
    }

    protected override void DoAwake()
    {
        useString = "Take";
    }

    public override void Use(unit u, Vector2 d)
    {
        // A second use in the same turn only ends the action and awards nothing.
        if (interactedThisTurn)
        {
            u.FinishActAbility(false);
            return;
        }

        u.FinishActAbility(false);

        enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;

        if (associatedWithCutscene)
        {
            StartCoroutine(AwardAfterCutscene(u));
        }
        else
        {
            itemStuff.AwardItemInBattle(award, u);
            Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// Waits six frames first, so a cutscene that starts during those frames is waited out as well.
    /// It then waits until fgm.cutscene clears, plus another 0.35 s.
    /// </summary>
    IEnumerator AwardAfterCutscene(unit u)
    {
        yield return 1;
        yield return 1;
        yield return 1;
        yield return 1;
        yield return 1;
        yield return 1;

        while (fgm.cutscene)
        {
            yield return 1;
        }

        yield return new WaitForSeconds(0.35f);

        itemStuff.AwardItemInBattle(award, u);
        Destroy(this.gameObject);
    }
}
