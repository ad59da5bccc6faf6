/*
 * Base component whose Start calls the virtual Apply when applyOnStart is set; subclasses override
 * Apply.
 */
using UnityEngine;

public class appliable : MonoBehaviour {

    public bool applyOnStart = true;

    void Start()
    {
        if (applyOnStart)
        {
            Apply();
        }
    }

    public virtual void Apply()
    {

    }

}
