/*
 * Status placeholder whose Reset names it Fleeing with code 25.
 */
using UnityEngine;

public class ability_fleeing : ability {

    public ability_fleeing()
    {

    }

    public override void Reset()
    {
        code = 25;
        name = "Fleeing";
        description = "Unit is fleeing next turn.";
    }
}
