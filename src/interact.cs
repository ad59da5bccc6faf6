/*
 * Lets a unit use an interactable object. StartAbility checks the stored target and calls Use with
 * the unit and the input vector, and each ActUpdate then passes on to the interactable's
 * UseUpdate.
 */
using System.Xml.Serialization;
using UnityEngine;

public class interact : ability
{
    [XmlIgnoreAttribute]
    public interactable toInteractWith;
    public Vector2 inputVector;

    public interact()
    {
        name = "Interact";
        description = "Unit uses an interactable object.";
    }

    public override void Reset()
    {
        name = "Interact";
        description = "Unit uses an interactable object.";
    }

    public override void StartAbility()
    {
        if(toInteractWith == null || toInteractWith.gameObject == null || toInteractWith.gameObject.activeInHierarchy == false)
        {
            parent.FinishActAbility(false);
            return;
        }
        // In multiplayer, once the stored target passes the check above, it is replaced by
        // whichever interactable is nearest to the unit's position now, and the action ends if
        // there is none.
        if (manager.multiplayer)
        {
            toInteractWith = interactable.Nearby(parent.truePos);
            if(toInteractWith == null)
            {
                parent.FinishActAbility(false);
                return;
            }
        }
        toInteractWith.Use(parent, inputVector);
        
    }

    public override void ActUpdate()
    {
        toInteractWith.UseUpdate();
    }
}
