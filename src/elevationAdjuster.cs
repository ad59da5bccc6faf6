/*
 * Moves units onto this region's elevation. DoFixedUpdate, an updateMe override, checks every unit
 * at a different elevation against this object's collider, and during planning LateUpdate also
 * runs it each frame. A matched unit takes the new elevation and is repositioned at its rounded
 * true position.
 */
using UnityEngine;

public class elevationAdjuster : updateMe
{
    public int elevation;
    private float upV = -25;
    private float backV = 25;

    private void LateUpdate()
    {
        if(manager.GetCurrentState() == 0)
        {
            DoFixedUpdate();
        }
    }

    public override void DoFixedUpdate()
    {
        for(int i = 0; i < manager.numUnits; i++)
        {
            unit u = manager.allUnits[i];
            if(u.elevation != elevation)
            {
                // Planning tests the drag point, while acting tests the true position; other
                // states change nothing.
                if((manager.GetCurrentState() == 1 
                    && GetComponent<Collider2D>().OverlapPoint(u.truePos))
                    || (manager.GetCurrentState() == 0
                    && GetComponent<Collider2D>().OverlapPoint(u.GetCurrentDragPoint())))
                {
                    u.elevation = elevation;
                    // z is 0.01 of y minus the elevation: truePos.y 200 at elevation 2 gives z = 2
                    // - 2 = 0.
                    u.transform.position = tools.RoundVector(u.truePos, u.truePos.y * 0.01f - u.elevation);
                }
            }
        }
    }
}
