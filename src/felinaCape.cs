/*
 * Once an object named felina exists, attaches to that unit's draw body. It then plays the
 * particle system while the unit moves and pauses it otherwise, and hides its own sprite every
 * frame.
 */
using UnityEngine;

public class felinaCape : MonoBehaviour {
	public Sprite[] frames;
	float frameT = 0.5f;
	Vector2 prevPos;
	float t;
	int currentFrame;
	bool b;
	SpriteRenderer sr;
	Transform parent;
	unit u;

	public ParticleSystem ps;

	// Use this for initialization
	void Start () {
		frameT = 0;
		sr = GetComponent<SpriteRenderer>();
	}

	void Update () {
		// The lookup repeats each frame until a parent is set, so the cape may exist before felina
		// does.
		if (parent == null && GameObject.Find("felina") != null) {
			u = GameObject.Find("felina").GetComponent<unit>();
			parent = u.drawer.drawBody;
			transform.parent = parent;
			transform.localPosition = new Vector3(0,0,-0.1f);
		}
	}

	void LateUpdate () {
		if (u != null) {
			if (u.moving) { ps.Play(); }else { ps.Pause(); }
		}
		sr.enabled = false;
	}
}
