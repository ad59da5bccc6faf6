/*
 * Status placeholder whose Reset names it Evading with code 25.
 */
using UnityEngine;

public class ability_evading : ability {

    public ability_evading()
    {

    }

    public override void Reset()
    {
        code = 25;
        name = "Evading";
        description = "Unit is evading and not casting an ability next turn.";
    }
}
