/*
 * Calls Gridmap.StaticCreateFromColliderTest and logs it whenever this component is enabled.
 */
using UnityEngine;

public class RefreshGridmap : MonoBehaviour {
    void OnEnable()
    {
        Debug.Log("Refreshed Gridmap");
        Gridmap.StaticCreateFromColliderTest();
    }
}
