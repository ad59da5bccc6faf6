/*
 * Marks a scene as one where weapons are off. NoWeapons returns true only while the last instance
 * to run Awake still exists and its object is active in the hierarchy.
 */
using UnityEngine;

public class NoWeaponsAllowed : MonoBehaviour {

    void Awake()
    {
        inst = this;
    }

    public static NoWeaponsAllowed inst;
    public static bool NoWeapons()
    {
        return inst != null && inst.gameObject != null && inst.gameObject.activeInHierarchy;
    }
}
