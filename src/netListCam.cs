/*
 * Exposes the last awakened instance through a static field.
 */
using UnityEngine;

public class netListCam : MonoBehaviour {

	public static netListCam inst;

	void Awake () {
		inst = this;
	}
}
