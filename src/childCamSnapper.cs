using UnityEngine;

public class childCamSnapper : MonoBehaviour {

	public Vector2 truePos;
	// Use this for initialization
	void Start () {
		truePos = transform.localPosition; //Relative truePosition
	}
	// LateUpdate is the last thing to run so we just set the snapped position here
	void LateUpdate () {
		transform.position = tools.FloorVector((Vector2)(transform.parent.position) + truePos, transform.position.z);
	}
}
