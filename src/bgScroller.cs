/*
 * Scrolls a background by velocity each frame and jumps it by bounceBack once it passes limit.
 * truePos keeps full precision, and only the displayed position is rounded.
 */
using UnityEngine;

public class bgScroller : MonoBehaviour {
	public Vector2 velocity;
	public Vector2 limit;
	public Vector2 bounceBack;
	public float pixScale = 1f;
	public float z = 25f;
	private Vector2 truePos;
	
	// Use this for initialization
	void Start () {
		truePos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		truePos = truePos + velocity*Time.deltaTime;
		// bounceBack is added, so it must point back against velocity to wrap. Only overruns above
		// limit are checked.
		if (truePos.x > limit.x) {truePos = truePos + new Vector2(bounceBack.x,0);}
		if (truePos.y > limit.y) {truePos = truePos + new Vector2(0,bounceBack.y);}
	}
	void LateUpdate() {
		// LateUpdate shows the rounded copy, so drift below one step still builds up in truePos.
		transform.localPosition = tools.RoundVector(truePos*pixScale, z)/pixScale;
	}
}
