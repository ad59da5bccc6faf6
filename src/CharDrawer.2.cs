/*
 * Holds running, facing and position state that peaceActor sets each frame.
 */
using UnityEngine;

public class CharDrawer : MonoBehaviour
{
    public bool running, facingUp, facingLeft;
    public Vector2 truePos;
}
