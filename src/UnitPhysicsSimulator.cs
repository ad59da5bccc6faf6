using UnityEngine;
/// <summary>
/// Puts this collider on the walking layer while its unit still moves and on the idle layer
/// otherwise, and always on the idle layer once the battle is over (state 2).
/// </summary>
public class UnitPhysicsSimulator : MonoBehaviour
{
    private int walkingLayer;
    private int idleLayer;
    public unit parent;

    private Collider2D col;

    private void Awake()
    {
        walkingLayer = LayerMask.NameToLayer("unitWalkingSimulator");
        idleLayer = LayerMask.NameToLayer("unitIdleSimulator");
        col = GetComponent<Collider2D>();
    }

    private void FixedUpdate()
    {
        if (manager.GetCurrentState() != 2)
        {
            if (parent.StillMoving())
            {
                gameObject.layer = walkingLayer;
            }
            else
            {
                gameObject.layer = idleLayer;
            }
        }
        else
        {
            gameObject.layer = idleLayer;
        }
    }
}
