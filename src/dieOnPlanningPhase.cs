using UnityEngine;

public class dieOnPlanningPhase : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Effect objects are removed when the battle returns to planning.
        if(manager.GetCurrentState() == 0)
        {
            Destroy(gameObject);
        }
    }
}
