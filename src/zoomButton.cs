using UnityEngine;

/// <summary>
/// The battle camera's zoom buttons, kept at the top right of the screen, offset by displace.
/// Clicking zoomIn or zoomOut steps camScript's zoom; a button that cannot zoom further is dimmed.
/// No clicks are taken during menus and cutscenes.
/// </summary>
public class zoomButton : MonoBehaviour {
	public static zoomButton inst;

	public SpriteRenderer zoomIn;
	public SpriteRenderer zoomOut;

	public Vector2 displace = new Vector2(-67f, -44f);

	void Awake () {
		inst = this;
	}

	void Update () {
		Camera cam = uiCam.UICam();
		// Anchors to the screen's top-right corner on whole world units.
		Vector2 target = (Vector2)cam.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height)) + displace;
		transform.position = new Vector3(Mathf.Round(target.x), Mathf.Round(target.y), transform.position.z);

		tools.SetAlpha(zoomIn, camScript.CanZoomIn() ? 1f : 0.3f);
		tools.SetAlpha(zoomOut, camScript.CanZoomOut() ? 1f : 0.3f);

		if (manager.MenuOrCutscene() || !FInput.GetMouseButtonDown(0)) {
			return;
		}
		Vector2 mousePosition = cam.ScreenToWorldPoint(FInput.mousePosition);
		if (camScript.CanZoomIn() && zoomIn.GetComponent<Collider2D>().OverlapPoint(mousePosition)) {
			camScript.Zoom(true);
		} else if (camScript.CanZoomOut() && zoomOut.GetComponent<Collider2D>().OverlapPoint(mousePosition)) {
			camScript.Zoom(false);
		}
	}
}
