/*
 * Acts as an exit: a unit that uses it flashes out, is hidden and is remembered. On a victory
 * gate, the win fires once every living player-team unit has gone through. When the manager's
 * state changes to 0, remembered units reappear scattered around warpTo and are reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gateway : interactable
{
    public bool victoryGate = false;
    private List<unit> takenUnits;

    public GameObject warpTo;

    private int lastPhase = -1;

    /// <summary>
    /// Queues the interaction for the player's selected unit, not u, and only when that unit is
    /// within range.
    /// </summary>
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
        showMarker = false;
    }

    public override void Use(unit u, Vector2 d)
    {
        if(takenUnits == null)
        {
            takenUnits = new List<unit>();
        }

        tools.CreateFromResources("Exit Flash").transform.position = u.transform.position;

        takenUnits.Add(u);
        u.inGateway = true;
        u.gameObject.SetActive(false);
        soundPlayer.PlayFromResources("opendoor", 1, 1);

        if (victoryGate)
        {
            CheckForWin();
        }
    }

    public override void DoActualUpdate()
    {
        if(manager.GetCurrentState() != lastPhase)
        {
            lastPhase = manager.GetCurrentState();
            // Runs only when the state changes, and only state 0 is handled.
            switch(lastPhase)
            {
                case 0:
                {
                    if (takenUnits == null)
                    {
                        takenUnits = new List<unit>();
                    }

                    for(int j = 0; j < takenUnits.Count; j++)
                    {
                        // Each unit lands at a random point within 4 units of warpTo.
                        takenUnits[j].WarpTo(warpTo.transform.position + (Vector3)Random.insideUnitCircle * 4);
                        takenUnits[j].gameObject.SetActive(true);

                        takenUnits[j].Reset(false);
                    }
                    takenUnits.Clear();
                }
                    break;
            }
        }
    }

    /// <summary>
    /// Null and dead units are skipped; e.g. with three living allies and two taken, there is no
    /// win until the third enters. The list is emptied on state 0, so all of them must enter
    /// between those resets.
    /// </summary>
    private void CheckForWin()
    {
        bool allGotten = true;

        for (int j = 0; j < manager.allUnits.Length; j++)
        {
            unit u = manager.allUnits[j];
            if (u == null || u.Dead())
                continue;

            if (u.team == player.Team() && !takenUnits.Contains(u))
            {
                allGotten = false;
                break;
            }
        }

        if (allGotten)
        {
            winner.Win("ESCAPED");
        }
    }
}
