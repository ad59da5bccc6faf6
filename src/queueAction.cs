/*
 * Holds a move target, a unit or a position; the constructor sets only the position.
 */
using UnityEngine;

public class queueAction : MonoBehaviour
{
    public unit targetUnit;
    public Vector2 targetPosition;

    public queueAction(Vector2 v)
    {
        targetUnit = null;
        targetPosition = v;
    }
}
