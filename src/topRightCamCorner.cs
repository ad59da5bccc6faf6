/*
 * Pins its object to the top-right of uiCam.UICam()'s view, rounded to whole units, and
 * repositions whenever orthographicSize changes.
 */
using UnityEngine;

public class topRightCamCorner : MonoBehaviour {
    float orthoSize;

    // Use this for initialization
    void Start() {
        Reposition();
    }

    public void Reposition() {
        Vector3 v3 = uiCam.UICam().ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        Vector2 temp = new Vector2(v3.x, v3.y);

        transform.position = new Vector3(Mathf.Round(temp.x), Mathf.Round(temp.y), transform.position.z);
    }

    // Update is called once per frame
    void Update() {

        if (uiCam.UICam().orthographicSize != orthoSize) {
            Reposition();
            orthoSize = uiCam.UICam().orthographicSize;
        }

        // Zero scale hides the object after a win or loss.
        if (manager.HasWon() || manager.HasLost()) {
            transform.localScale = Vector3.zero;
        }
    }
}
