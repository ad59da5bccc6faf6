/*
 * Drives an orthographic UI camera held at a fixed position, caching the mouse's world position
 * and reporting through overlapGUI whether the cursor is over a collider on uiMask. While deprec
 * is set, the object destroys itself in Awake, OnEnable and Start before any setup. The static
 * UICam and GetMousePosition give other scripts the camera and cached mouse point; UICam returns
 * null when no instance has registered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class uiCam : MonoBehaviour {
	public static uiCam inst;
	public static readonly float desired = 128;
	public static readonly bool atLeastDesired = true;
	Vector2 truePos;
	int prevWidth;
	public LayerMask uiMask;
	public static bool overlapGUI;
	public bool deprec = true;

	static Vector3 mousePosition;

	void Awake() {
		if (deprec) {
			Destroy(gameObject);
			return;
		}
		inst = this;
		transform.parent = null;
		transform.position = new Vector3(-0.1f, -0.1f, -450);
		GetComponent<Camera>().orthographicSize = fitWithScreen.GetOrth(desired, atLeastDesired);
	}

	void OnEnable() {
		if (deprec) {
			Destroy(gameObject);
			return;
		}
		inst = this;
		transform.position = new Vector3(-0.1f, -0.1f, -450);
		GetComponent<Camera>().farClipPlane = 5000;
		truePos = transform.position;
		GetComponent<Camera>().depth = 6;
	}

	void Start () {
		if (deprec) {
			Destroy(gameObject);
			return;
		}
		Instantiate(Resources.Load("debugSpawn"));
	}

	void Update () {
		// Stored in a static field, so MousePosition and GetMousePosition return this frame's
		// value to every caller until the next Update.
		mousePosition = GetComponent<Camera>().ScreenToWorldPoint(FInput.mousePosition);
		if (totalUI.inst != null) {
			totalUI.inst.gameObject.SetActive(!manager.MenuOrCutscene());
		}
		if (Screen.width != prevWidth) {
			prevWidth = Screen.width;
		}

		// A 0.1-unit ray from the cursor on uiMask decides overlapGUI; colliders tagged
		// NoOverlapGUI are ignored, and a hit also calls player.PermitClick.
		RaycastHit2D hit = Physics2D.Raycast(GetComponent<Camera>().ScreenToWorldPoint(FInput.mousePosition), Vector2.one, 0.1f, uiMask);
		if (hit && hit.collider != null && hit.collider.gameObject.tag != "NoOverlapGUI") {
			overlapGUI = true;
			player.PermitClick();
		} else {
			overlapGUI = false;
		}

		// The orthographic size is recomputed from fitWithScreen whenever it differs from the main
		// camera's orthZoomMid.
		if (camScript.inst.orthZoomMid != GetComponent<Camera>().orthographicSize) {
			GetComponent<Camera>().orthographicSize = fitWithScreen.GetOrth(desired, atLeastDesired);
		}
	}
	void LateUpdate () {
		transform.position = new Vector3(-0.1f, -0.1f, -450);
	}

	void SizeUpdate() {
		float ui = 0;
	}

	public static Camera UICam() {
		if (inst == null) {
			return null;
		}
		return inst.GetComponent<Camera>();
	}
	
	/// <summary>
	/// A rumble started here first stops any earlier one started here, so they do not overlap.
	/// </summary>
	public void StartRumble(float maxMagnitude, float duration, float frequency) {
		if (rumbleRoutine != null) StopCoroutine(rumbleRoutine);
		rumbleVec = Vector2.zero;
		rumbleRoutine = StartCoroutine(Rumble(maxMagnitude, duration, frequency));
	}
	public void StopRumble() {
		if (rumbleRoutine != null) StopCoroutine(rumbleRoutine);
		rumbleRoutine = null;
		rumbleVec = Vector2.zero;
	}
	Vector2 rumbleVec;
	Coroutine rumbleRoutine;
	/// <summary>
	/// Picks a new random offset of up to maxMagnitude every 1/frequency seconds for duration
	/// seconds; with frequency 30 that is about every 0.033 s. The offset is cleared when the time
	/// runs out.
	/// </summary>
	public IEnumerator Rumble(float maxMagnitude, float duration, float frequency) {
		rumbleVec = Random.insideUnitCircle * maxMagnitude;
		float timer = duration;
		float fTimer = 1f / frequency;
		while (timer > 0) {
			timer -= Time.deltaTime;
			fTimer -= Time.deltaTime;
			if (fTimer <= 0) {
				fTimer = 1f / frequency;
				rumbleVec = Random.insideUnitCircle * maxMagnitude;
			}
			transform.position = tools.RoundVector(truePos + rumbleVec, -120) + new Vector3(0.1f, 0.1f, -500);
			yield return true;
		}
		rumbleVec = Vector2.zero;
		yield break;
	}

	
	public Vector3 MousePosition() {
		return mousePosition;
	}

	public static Vector3 GetMousePosition() {
		return mousePosition;
	}
}
