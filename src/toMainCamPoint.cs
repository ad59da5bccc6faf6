/*
 * At start, moves to the world point under the screen pixel point, rounded, keeping its own z.
 */
using UnityEngine;

public class toMainCamPoint : MonoBehaviour {

	public Vector2 point;

	void Start () {
		transform.position = tools.RoundVector((Vector2)Camera.main.ScreenToWorldPoint (point), transform.position.z);
	}

	void Update () {
		
	}
}
