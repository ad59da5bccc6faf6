using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-time tip shown the first planning phase a commanded friendly unit is below full health.
/// </summary>
public class Help_Bleed : MonoBehaviour
{
    private int manager_prevState = -1;
    private bool done = false;
    public List<Tooltip.Tip> tips;
    // Update is called once per frame
    void Update()
    {
        // Without a battle manager the state resets, so the next battle's first planning phase
        // still counts as a transition.
        if (manager.inst == null)
        {
            manager_prevState = -1;
        }
        else
        {
            //ask prev state when it switches
            //so we can detect when a new game starts without an update tick
            //has the downside of delaying by a frame, but whatever
            if (manager_prevState != 0 && manager.GetCurrentState() == 0)
            {
                CheckForDamage();
            }
            manager_prevState = manager.GetCurrentState();
        }
    }

    private void CheckForDamage()
    {
        // Once the fact is saved the tip never shows again on this save.
        if (fgm.CurrentSave().HasFact("Helped_Bleed"))
        {
            return;
        }
        // Held back while the scripted tutorial is running so the two do not overlap.
        if (newTutorial.inst != null && newTutorial.inst.isActiveAndEnabled)
        {
            return;
        }
        foreach (unit u in player.inst.friendlies)
        {
            if (u != null && u.health < u.totalHealth)
            {
                // Only damage on units the player commands triggers the tip.
                if (!u.PlayerIsCommander())
                {
                    continue;
                }
                done = true;
                // Setting the fact does not end the loop, so several damaged units set the same
                // tips again within one check.
                Tooltip.Set(tips);
                fgm.CurrentSave().AddFact("Helped_Bleed");
            }
        }
    }
}
