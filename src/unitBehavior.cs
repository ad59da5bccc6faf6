using UnityEngine;

/// <summary>
/// Base for per-unit AI scripts, where parent is the unit being driven. Every hook does nothing by
/// default, and Evaluate returns false.
/// </summary>
public class unitBehavior
{
    public unit parent;

    public bool reverseAbilityPriority;
    public bool dodgeCannons;

    public string code = string.Empty;
    

    //this function is run at the beginning of the game to set up the behavior script
    public virtual void StartUp()
    {

    }

    //this function is run at the start of the unit's turn to determine what will trigger its abilities on that turn (when its done, it should return true, then the animation and abilityexecution is run
    public virtual bool Evaluate()
    {
        return false;
    }

    //this function is run every frame with the behaviorscript's unit
    public virtual void ActUpdate() {
        
    }

    //in case the behavior script needs to know the location of an object in a level
    public virtual void ImportantObject(GameObject g)
    {

    }

    //callback function that is run when the unit gets hit with a cannon
    public virtual void CannonHit() {

    }
}
