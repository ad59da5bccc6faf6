/*
 * Base class that registers with the battle manager on Start and then calls DoStart. Subclasses
 * override the empty phase and death hooks.
 */
using UnityEngine;

public class notifyMe : MonoBehaviour
{
    void Start()
    {
        manager.inst.ReportNotifier(this);
        DoStart();
    }

    public virtual void DoStart()
    {
    }

    public virtual void Reset()
    {
    }

    public virtual void PlanningPhase()
    {

    }

    public virtual void ActingPhase()
    {

    }

    public virtual void ReportDead(unit victim, unit killer)
    {

    }
}
