/*
 * Sways the object sideways up to 3 units either side of its start position; one full swing takes
 * about 25 seconds.
 */
using UnityEngine;

public class SwayBackAndForth : MonoBehaviour {

	Vector3 v;
	float t;

	void Start () {
		v = transform.position;
	}
	
	void Update () {
		t += Time.deltaTime*0.25f;
		Vector3 s = v;
		s.x = v.x + Mathf.Sin(t)*3;
		transform.position = s;
	}
}
