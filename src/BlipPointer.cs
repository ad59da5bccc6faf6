/*
 * Rotates this object to face its travel direction, taken from the per-frame position change
 * unless explicitDirection is set, and keeps a shadow object at its starting offset with matching
 * rotation.
 */
using UnityEngine;

public class BlipPointer : MonoBehaviour {

	public bool explicitDirection;
	public Vector2 direction;
	Vector3 prevPos;
	public GameObject shadow;
	Vector3 toShadow;
	
	void Start () {
		// The offset is captured once, so the shadow keeps this distance however far the object
		// moves.
		toShadow = shadow.transform.position-transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (explicitDirection) {
			
		}
		else {
			direction = transform.position - prevPos; 
			prevPos = transform.position;
		}
		transform.right = direction;
	}
	
	void LateUpdate() {
		// Runs in LateUpdate so the shadow uses the position and rotation already set this frame.
		shadow.transform.position = transform.position + toShadow;
		shadow.transform.rotation = transform.rotation;
	}
}
