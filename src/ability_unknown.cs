/*
 * Status placeholder whose Reset hides the unit's next move, code 25.
 */
using UnityEngine;

public class ability_unknown : ability {

    public ability_unknown()
    {

    }

    public override void Reset()
    {
        code = 25;
        name = "? ? ?";
        description = "Unit is not revealing their next move.";
    }
}
