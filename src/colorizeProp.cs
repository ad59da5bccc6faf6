/*
 * Applies color to colorizeThis once on Start, in the editor too because of ExecuteInEditMode, and
 * skips a null renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class colorizeProp : MonoBehaviour {

    public Color color = Color.white;
    public SpriteRenderer colorizeThis;

    void Start() {
        if (colorizeThis != null) {
            colorizeThis.color = color;
        }
    }


}
