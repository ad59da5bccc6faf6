/*
 * Base class for unit AIs. It answers alert-state questions, holds aggro distances and registers
 * every instance in a shared static array, while subclasses override the empty phase and update
 * hooks. ClearAIs has to run before Initialize, because it allocates the 100-slot array and resets
 * the count. Initialize sets the distances and appends this AI. Update nulls the AI's slot once
 * its unit dies or is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class baseAI : MonoBehaviour
{
    public unit self;

    public static baseAI[] allAIs;
    int indexOnAIList;
    public static int numAIs;

    public bool plansOnCommence;

    public static int numPlanners;
    public static int numCommencers;

    /// <summary>
    /// Used as aggroDist whenever there is no override. Initialize always overwrites the 250
    /// default.
    /// </summary>
    private static readonly float MAINAGGRODIST = 140;

    [HideInInspector]
    public bool planned;

    public bool passive;

    public bool alwaysAlert;

    public bool discloseActions = true;

    [HideInInspector]
    public float aggroDist = 250;

    [HideInInspector]
    public float activeSpotDist = 100;

    public bool aggressiveOnHit = true;

    /// <summary>
    /// -1 means no override. Any other value, including 0, replaces aggroDist and the unit's
    /// overrideAggroRadius, although FindClosestEnemy uses that radius only when it is positive.
    /// </summary>
    public float overrideAggroDist = -1;

    public bool Engaging()
    {
        if (self == null) return false;

        return self.aggroTarget != null;
    }

    public bool Alert()
    {
        if (self == null) return false;

        // Alert means not engaging and either always alert or investigating. UnAlert means neither
        // engaging nor alert.
        return !Engaging() && (alwaysAlert || self.Investigating());
    }

    public bool UnAlert()
    {
        if (self == null) return false;

        return !Engaging() && !Alert();
    }

    public bool Reactive()
    {
        if (self == null) return false;

        return false;
    }

    public bool HasForesight()
    {
        if (self == null) return false;

        return false;
    }

    public bool Silent()
    {
        return !discloseActions; ;
    }

    public void Initialize()
    {
        if (overrideAggroDist != -1)
        {
            aggroDist = overrideAggroDist;
            self.overrideAggroRadius = overrideAggroDist;
        }
        else
        {
            aggroDist = MAINAGGRODIST;
        }

        activeSpotDist = aggroDist;

        // Slots are never reused: numAIs only grows until ClearAIs runs.
        allAIs[ numAIs] = this;
        indexOnAIList = numAIs;
        numAIs = numAIs + 1;
    }

    public static void ClearAIs()
    {
        allAIs = new baseAI[100];
        numAIs = 0;
    }

    public virtual void PrePlanningPhase()
    {

    }

    public virtual void PlanningPhase()
    {

    }

    public virtual void Commence()
    {

    }

    public virtual IEnumerator PlanMove()
    {
        yield break;
    }

    public virtual void PlanUpdate()
    {
        
    }

    public virtual bool ActUpdate()
    {
        return false;
    }

    private void Update()
    {
        if (self != null)
        {
            if (self.health <= 0 || !self.gameObject.activeSelf)
            {
                // Only the slot is cleared and numAIs stays the same, so code reading allAIs has
                // to skip nulls.
                allAIs[indexOnAIList] = null;
            }
        }
    }

    public virtual bool Prevented()
    {
        return self.ConditionPreventsAI();
    }
}
