using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-time tip shown the first planning phase that a commandable friendly unit is dead.
/// </summary>
public class Help_Death : MonoBehaviour
{
    private int manager_prevState = -1;
    private bool done = false;
    public List<Tooltip.Tip> tips;
    // Update is called once per frame
    void Update()
    {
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
                CheckForDead();
            }
            manager_prevState = manager.GetCurrentState();
        }
    }

    private void CheckForDead()
    {
        if (fgm.CurrentSave().HasFact("Helped_Death"))
        {
            return;
        }
        // The loop goes on after a match, so every dead commandable unit sets the tips again in
        // the same pass.
        foreach(unit u in player.inst.friendlies)
        {
            if (u != null && u.Dead() && u.commandable)
            {
                done = true;
                Tooltip.Set(tips);
                fgm.CurrentSave().AddFact("Helped_Death");
            }
        }
    }
}
