/*
 * Status placeholder whose Reset names it Nothing with code 25.
 */
using UnityEngine;

public class ability_nothing : ability {

    public ability_nothing()
    {

    }

    public override void Reset()
    {
        code = 25;
        name = "Nothing";
        description = "Unit is doing nothing next turn.";
    }
}
