using UnityEngine;

public class preventExitToMap : MonoBehaviour
{
    public static preventExitToMap inst;
    
    // Start is called before the first frame update
    void Start()
    {
        inst = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// True only when an instance exists and is active in the hierarchy.
    /// </summary>
    public static bool Active()
    {
        return inst != null && inst.gameObject.activeInHierarchy;
    }
}
