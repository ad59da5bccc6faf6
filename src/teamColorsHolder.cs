/*
 * Holds an array of colors that can be set in the Unity inspector.
 */
using UnityEngine;

public class teamColorsHolder : MonoBehaviour {
    public Color[] teamColors;
}
