using UnityEngine;

public class fastForwardReference : MonoBehaviour {
	TextMesh tm;
	Color c;
	float a;

	// Use this for initialization
	void Start () {
		tm = GetComponent<TextMesh>();
		c = tm.color;
	}

	// Update is called once per frame
	void Update () {
		// Text fades in over a tenth of a second while a unit is acting and out the same way
		// otherwise.
		if (manager.GetCurrentState() == 1) {
			a += Time.deltaTime * 10;
			if (a > 1) { a = 1; }
		}else {
			a -= Time.deltaTime * 10;
			if (a < 0) { a = 0; }
		}
		tm.color = new Color(c.r, c.g, c.b, a);
	}
}
