/*
 * Holds the fence and rock-wall sprite arrays that plainsMaker fetches.
 */
using UnityEngine;

public class plainsSprites : MonoBehaviour
{
    public Sprite[] fence;
    public Sprite[] rockWall;
}
