/*
 * Holds references for a class upgrade screen (job tiles, sprites, colors and a line color) and
 * runs in edit mode, but its Update does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class classUpgradeScreen : MonoBehaviour {
    public jobTile[] allClasses;
    public Sprite[] allSprites;

    public Color[] colors; // full, used colors
    public bool randomizeColors;

    void Update() {

    }
    public Color lineColor = Color.white;
}
