/*
 * Base class for objects driven by manager. On the first FixedUpdate after manager.inst exists, it
 * registers through ReportUpdater and runs DoStart once. OverrideStart does this immediately and
 * blocks the FixedUpdate path from repeating it.
 */
using UnityEngine;

public class updateMe : MonoBehaviour
{
    private bool happy = true;
    private bool b = true;
     
    void FixedUpdate()
    {
        if(manager.inst == null)
        {
            return;
        }

        if (b)
        {
            manager.inst.ReportUpdater(this);
            DoStart();
            
        }
        b = false;
        
    }

    public void OverrideStart()
    {
        b = false;
        if(manager.inst != null)
        {
            manager.inst.ReportUpdater(this);
           
        }
        DoStart();
    }

    public virtual void DoFixedUpdate()
    {

    }

    public virtual void DoLateUpdate()
    {

    }

    public virtual void DoStart()
    {

    }
    public virtual void PlanningPhase()
    {

    }
    public virtual void ActingPhase()
    {

    }
}
