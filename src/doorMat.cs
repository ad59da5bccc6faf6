using UnityEngine;

/// <summary>
/// This component does nothing; it may serve only as a marker.
/// </summary>
public class doorMat : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
