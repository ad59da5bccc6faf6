using UnityEngine;

public class highlightCam : MonoBehaviour
{
    public static Camera cam;
    // Use this for initialization
    void Awake()
    {
        cam = GetComponent<Camera>();
        // Centres the camera on its parent while keeping its depth.
        transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {
        // Toggles only while Win is held and H is pressed.
        if (Input.GetButton("Win") && Input.GetKeyDown(KeyCode.H))
        {
            GetComponent<Camera>().enabled = !GetComponent<Camera>().enabled;
        }
    }
}
