/*
 * Watches its own Collider2D region. Once the count of friendly or enemy units inside falls within
 * the inclusive range min to max, it activates and deactivates objects and runs its routines once.
 * Checks happen each frame during planning (state 0), execution (state 1) or both, as the two
 * flags allow. Every trigger registers in a static list, so PreventWin can hold back victory while
 * any flagged trigger has not finished. triggered is set only when Do completes, so with
 * consecutive routines PreventWin stays true until the last one ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleTrigger : MonoBehaviour
{
    [Serializable]
    public enum TriggerType
    {
        NumFriendlies,
        NumEnemies
    }

    public TriggerType triggerType;
    public int min;
    public int max;
    public GameObject[] toActivate;
    public GameObject[] toDeactivate;
    public doRoutine[] routines;
    public bool runRoutinesConsecutively;
    public bool triggerDuringPlanning = true;
    public bool preventVictoryUntilTriggered = false;
    private bool triggered = false;
    public bool triggerDuringExecution = false;

    /// <summary>
    /// Destroyed triggers stay in the list; Unity's null comparison lets PreventWin skip them.
    /// </summary>
    private static List<BattleTrigger> allTriggers;
    public bool HasBeenTriggered()
    {
        return triggered;
    }
    public static bool PreventWin()
    {
        if (allTriggers == null)
        {
            return false;
        }
        foreach (BattleTrigger trg in allTriggers)
        {
            if (trg == null)
            {
                continue;
            }
            if (trg.preventVictoryUntilTriggered && !trg.HasBeenTriggered())
            {
                return true;
            }
        }
        return false;
    }

    Collider2D col;
    bool willTrigger = false;
    private void Awake()
    {
        col = GetComponent<Collider2D>();
        if (allTriggers == null)
        {
            allTriggers = new List<BattleTrigger>();
        }
        allTriggers.Add(this);
    }

    public void Trigger()
    {
        StartCoroutine(Do());
    }

    IEnumerator Do()
    {
        foreach (GameObject a in toActivate)
        {
            a.SetActive(true);
        }
        foreach (GameObject a in toDeactivate)
        {
            a.SetActive(false);
        }
        // In consecutive mode each routine is awaited in turn before triggered is set; otherwise
        // they are all started at once.
        if (routines != null)
        {
            foreach (doRoutine r in routines)
            {
                if (runRoutinesConsecutively)
                {
                    yield return StartCoroutine(r.Do());
                }
                else
                {
                    // These run on fgm.inst, so they keep going even if this trigger's object is
                    // disabled. triggered is set right after they start.
                    fgm.inst.StartCoroutine(r.Do());
                }
            }
        }

        triggered = true;
    }

    private void Update()
    {
        // willTrigger stays set once the condition has been met, so Trigger starts only once.
        if (!triggered && !willTrigger)
        {
            CheckForTrigger();
            if (willTrigger)
            {
                Trigger();
            }
        }
    }
    void CheckForTrigger()
    {
        // Any other manager state disables checking entirely.
        if (manager.GetCurrentState() != 0 && manager.GetCurrentState() != 1)
        {
            return;
        }

        if (manager.GetCurrentState() == 0 && !triggerDuringPlanning)
        {
            return;
        }

        if (manager.GetCurrentState() == 1 && !triggerDuringExecution)
        {
            return;
        }

        //initialized stuff.
        int numFriendlies = 0;
        int numEnemies = 0;
        // Null or inactive units are ignored, and a unit counts only if its position lies inside
        // the collider.
        foreach (unit a in manager.AllUnits())
        {
            if (a == null || !a.gameObject.activeInHierarchy)
            {
                continue;
            }

            if (!col.OverlapPoint(a.transform.position))
            {
                continue;
            }

            // Every unit not on the player's team counts as an enemy.
            if (a.team == player.Team())
            {
                numFriendlies++;
            }
            else
            {
                numEnemies++;
            }
        }

        switch (triggerType)
        {
            case TriggerType.NumEnemies:
                // Bounds are inclusive: with min 0, max 0 and NumEnemies, the trigger fires once
                // the zone holds no enemies.
                if (numEnemies <= max && numEnemies >= min)
                {
                    willTrigger = true;
                }
                break;
            case TriggerType.NumFriendlies:
                if (numFriendlies <= max && numFriendlies >= min)
                {
                    willTrigger = true;
                }
                break;
        }
    }
}
