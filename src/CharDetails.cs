/*
 * Holds a character's eye position offset, defaulting to (12, -10).
 */
using UnityEngine;

public class CharDetails : MonoBehaviour
{
    public Vector2 eyePosition = new Vector2(12, -10);
}
