using UnityEngine;

/// <summary>
/// Fits the camera on this object to the screen: its orthographic size is set from desired by
/// GetOrth when it starts and again after a resolution change.
/// </summary>
public class fitWithScreen : MonoBehaviour {
	public float desired = 128;
	public bool atLeastDesired = true;
	public bool pixelPerfect = true;

	void Start () {
		AutoAdjust();
	}

	public void AutoAdjust () {
		GetComponent<Camera>().orthographicSize = GetOrth(desired, atLeastDesired, pixelPerfect);
	}

	/// <summary>
	/// Every fitWithScreen in the scene refits its camera; run once the new resolution is in
	/// place.
	/// </summary>
	public static void AllAutoAdjustToResChange () {
		foreach (fitWithScreen f in FindObjectsOfType<fitWithScreen>()) {
			f.AutoAdjust();
		}
	}

	/// <summary>
	/// Orthographic size near desired at which each world unit takes a whole number of screen
	/// pixels, as camScript's zooms do: the screen height over twice a whole scale. With
	/// atLeastDesired the scale rounds down so the size is never below desired, otherwise it
	/// rounds to the nearest; the scale is at least 1. For example a height of 1080 with 128 gives
	/// scale 4 and size 135. Without pixelPerfect the size is desired itself.
	/// </summary>
	public static float GetOrth (float desired, bool atLeastDesired, bool pixelPerfect = true) {
		if (!pixelPerfect) {
			return desired;
		}
		float scale = Screen.height / (2f * desired);
		int s;
		if (atLeastDesired) {
			s = Mathf.FloorToInt(scale);
		} else {
			s = Mathf.RoundToInt(scale);
		}
		if (s < 1) {
			s = 1;
		}
		return Screen.height / (2f * s);
	}
}
