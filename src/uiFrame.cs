/*
 * Draws a four-sided frame around the UI camera's view that fades in while the manager's state is
 * 0 and fades out otherwise.
 */
using UnityEngine;

public class uiFrame : MonoBehaviour {
	public SpriteRenderer top;
	public SpriteRenderer bottom;
	public SpriteRenderer left;
	public SpriteRenderer right;

	int EDGE = 10;
	int thickness = 1;
	float lastOrth = -1;
	Color onColor;

	/// <summary>
	/// The top edge's starting colour is kept as the visible colour before the frame is hidden.
	/// </summary>
	void Start () {
		transform.position = Vector3.zero;
		onColor = top.color;
		SetColor(Color.clear);
	}

	void SetColor(Color c) {
		top.color = c;
		bottom.color = c;
		left.color = c;
		right.color = c;
	}

	/// <summary>
	/// Edges sit EDGE units inside the view. With orthographic size 128 on a 1920x1080 screen, y =
	/// 128 and x = floor(1.777 × 128) = 227, giving edges at ±118 and ±217, sides of 1 by 119, and
	/// a top and bottom of 216 by 1.
	/// </summary>
	public void Configure() {
		int x;
		int y = Mathf.FloorToInt(uiCam.UICam().orthographicSize);
		x = Mathf.FloorToInt((float)Screen.width / Screen.height * y);
		x -= EDGE;
		y -= EDGE;
		top.transform.localPosition = new Vector3(0, y);
		bottom.transform.localPosition = new Vector3(0, -y);
		left.transform.localPosition = new Vector3(-x, 0);
		right.transform.localPosition = new Vector3(x, 0);
		left.transform.localScale = new Vector3(thickness, y + thickness, 1);
		right.transform.localScale = left.transform.localScale;
		top.transform.localScale = new Vector3(x - thickness, thickness);
		bottom.transform.localScale = top.transform.localScale;
	}

	void Update () {
		if (lastOrth != uiCam.UICam().orthographicSize) {
			Configure();
		}
		if (manager.GetCurrentState() == 0) {
			// Lerping by deltaTime × 3 each frame closes a share of the remaining gap, so the fade
			// eases out rather than ending at a set time.
			SetColor(Color.Lerp(top.color, onColor, Time.deltaTime * 3));
		} else {
			SetColor(Color.Lerp(top.color, Color.clear, Time.deltaTime * 3));
		}
	}
}
