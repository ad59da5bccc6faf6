/*
 * Forwards an unstealth notification from the parent unit to its accessory, weapon and consumable,
 * in that order, skipping empty slots.
 */
using UnityEngine;

public class unitItemManager
{
    public unit parent;

    public void OnUnstealth()
    {
        if(parent.currentAccessory != null)
        {
            parent.currentAccessory.OnUnstealth();
        }

        if(parent.currentWeapon != null)
        {
            parent.currentWeapon.OnUnstealth();
        }

        if(parent.currentConsumable != null)
        {
            parent.currentConsumable.OnUnstealth();
        }
    }
}
