/*
 * Keeps its object at the top-left of a camera's view, using uiCam.UICam() if no camera is set,
 * rounded to whole world units with its own z kept. Start places it, and Update re-places it
 * whenever orthographicSize changes.
 */
using UnityEngine;

public class topLeftCamCorner : MonoBehaviour {
    float orthoSize;
    public Camera overrideCam;

    // Use this for initialization
    void Start() {
        if (overrideCam == null) {
            overrideCam = uiCam.UICam();
        }
        Reposition();
    }

    public void Reposition() {
        Vector3 v3 = overrideCam.ScreenToWorldPoint(new Vector2(0, Screen.height));
        Vector2 temp = new Vector2(v3.x, v3.y);


        transform.position = new Vector3(Mathf.Round(temp.x), Mathf.Round(temp.y), transform.position.z);

    }

    // Update is called once per frame
    void Update() {

        if (overrideCam.orthographicSize != orthoSize) {
            Reposition();
            orthoSize = overrideCam.orthographicSize;
        }
    }
}
