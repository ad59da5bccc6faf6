using UnityEngine;

/// <summary>
/// Blinks the renderer on this object: timer counts down and wraps by flashTimer, and the
/// renderer is hidden while timer is below invisBelow. For example flashTimer 0.1 with invisBelow
/// 0.05 shows and hides it every 0.05 seconds.
/// </summary>
public class flash : MonoBehaviour {
	public float flashTimer = 1f;
	public float invisBelow = 0.5f;
	public float timer = 1f;

	Renderer rend;

	void Awake () {
		rend = GetComponent<Renderer>();
	}

	void Update () {
		timer -= unit.dt();
		// Wraps rather than resets, so a long frame keeps the blink in step.
		while (timer < 0f) {
			timer += flashTimer;
		}
		rend.enabled = timer >= invisBelow;
	}
}
