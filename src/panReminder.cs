/*
 * Shows a reminder until the player first moves the main camera outside menus and cutscenes, then
 * hides it for good.
 */
using UnityEngine;

public class panReminder : MonoBehaviour {

    bool panned;

    Vector2 prevPos;

    bool b = true;

    // Use this for initialization
    void Start () {
        transform.position = (Vector2)Camera.main.transform.position;
        prevPos = Camera.main.transform.position;
    }

	// Update is called once per frame
	void Update () {
        // Start places it at the camera position. On the first Update it moves to the bottom-left
        // screen corner in UI-camera world space.
        if (b)
        {
            b = false;
            transform.position = (Vector2)uiCam.UICam().ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
        }
        GetComponent<Renderer>().enabled = !panned && !manager.MenuOrCutscene();
        // Camera moves during a menu or cutscene don't count. prevPos is updated every frame, so
        // only a change from the previous frame counts.
        if (!manager.MenuOrCutscene() && (Vector2)Camera.main.transform.position != prevPos)
            panned = true;
        prevPos = Camera.main.transform.position;

	}
}
