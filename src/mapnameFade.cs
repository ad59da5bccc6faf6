/*
 * Scales this object once at start to 1.6 times the screen's aspect ratio, about 2.84 at 1920 by
 * 1080.
 */
using UnityEngine;

public class mapnameFade : MonoBehaviour {

	// Use this for initialization
	void Start () {
        transform.localScale = new Vector3(((float)Screen.width / Screen.height) * 1.6f,
            ((float)Screen.width / Screen.height) * 1.6f, 1);
	}
}
