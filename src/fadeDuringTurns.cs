using UnityEngine;

public class fadeDuringTurns : MonoBehaviour {
	public float dAdT;
	public bool onlyOnActingPhase = true;
	float a;
	Color c;

	// Use this for initialization
	void Start () {
		c = GetComponent<SpriteRenderer>().color;
		a = c.a;
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha falls by dAdT per unit of game time; a negative dAdT makes the sprite appear
		// instead, clamped to 0..1.
		if (!onlyOnActingPhase || manager.GetCurrentState() == 1) {
			a -= dAdT * unit.dt();
			if (a < 0) { a = 0; }
			if (a > 1) { a = 1; }
			GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, a);
		}
	}
}
