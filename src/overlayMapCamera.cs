/*
 * Keeps this overlay parented to the main camera, 5 units ahead of it, and scales it each frame to
 * fill the view.
 */
using UnityEngine;

public class overlayMapCamera : MonoBehaviour {

    void Start()
    {
        transform.parent = Camera.main.transform;
        transform.localPosition = new Vector3(0, 0, 5f);

    }

    // Update is called once per frame
    void Update () {

        float aspect = (float)Screen.width / (float)Screen.height;

        // Scale is orthographicSize / 358 tall and that times the aspect wide; size 358 at
        // 1920x1080 gives (1.78, 1, 1).
        float s = Camera.main.orthographicSize / 358f;
        transform.localScale = new Vector3(s*aspect, s, 1);
	}
}
