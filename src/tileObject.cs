/*
 * Snaps the object to a 16-unit grid on start. Props then take z = (y + propAnchorY) * 0.01, so y
 * 32 with anchor -8 gives z 0.24.
 */
using UnityEngine;

public class tileObject : MonoBehaviour {

	public bool prop;
	public float propAnchorY;

	void Start () {
		transform.position = new Vector3 (Mathf.Round (transform.position.x / 16f) * 16f, Mathf.Round (transform.position.y / 16f) * 16f, Mathf.Round (transform.position.z / 16f) * 16f);
		if (prop) {
			transform.position = new Vector3 (transform.position.x, transform.position.y, (transform.position.y + propAnchorY)*0.01f);
		}
	}
}
