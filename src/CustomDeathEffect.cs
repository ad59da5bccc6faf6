using UnityEngine;


// to be placed on a unit to add custom death effects fashionably
public class CustomDeathEffect : MonoBehaviour {

    /// <summary>
    /// Only stores the effect name. The component has no behavior of its own.
    /// </summary>
    public string effect;


}
