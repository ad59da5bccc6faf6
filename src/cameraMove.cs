/*
 * Moves the main camera to target with the tools camera-move coroutine. After the move finishes,
 * it deactivates and activates the optional objects.
 */
using UnityEngine;
using System.Collections;

public class cameraMove : MonoBehaviour {
	public bool forced;
	bool playing;
	public Vector2 target;
	public float maxSpd;
	public float minSpd = 5f;
	
	public GameObject activateAfterFinished;
	public GameObject deActivateAfterFinished;
	public bool playOnStart = true;
	
	void Start () {
		// With playOnStart off, something else must call DoMove.
		if (playOnStart) {DoMove();}
	}
	
	public void DoMove() {
		StartCoroutine(Do());
	}
	
	public IEnumerator Do() {
		// Yielding on the nested coroutine waits for the move to finish before the objects are
		// toggled.
		yield return StartCoroutine(tools.SmoothMainCamMove(Camera.main.transform.position, target, maxSpd, minSpd, true, null, true));
		if (deActivateAfterFinished != null) {
			deActivateAfterFinished.SetActive(false);
		}
		if (activateAfterFinished != null) {
			activateAfterFinished.SetActive(true);
		}
	}
}
