/*
 * Fades the highlight and the shine in while the mouse is over the collider and out when it is
 * not, at 12 alpha per second, clamped to 0..1. Click reports a left press only while the mouse is
 * over.
 */
using UnityEngine;

public class shineButton : MonoBehaviour 
{
	public SpriteRenderer highlight;
	public SpriteRenderer shine;
	public Camera overrideCamera;

	float a;
	bool mouseover;

	void Start () 
	{
		if (overrideCamera == null)
			overrideCamera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The colour is applied before this frame's alpha change, so what is shown lags one frame
		// behind a.
		Color c = new Color(1, 1, 1, a);
		highlight.color = c;
		shine.color = c;

		Vector2 mPos = overrideCamera.ScreenToWorldPoint(FInput.mousePosition);

		if (GetComponent<Collider2D>().OverlapPoint(mPos))
		{
			a += Time.deltaTime * 12;
			mouseover = true;
			if (a > 1)
				a = 1;
		}
		else
		{
			mouseover = false;
			a -= Time.deltaTime * 12;
			if (a < 0)
				a = 0;
		}
	}

	public bool Click()
	{
		return (mouseover && FInput.GetMouseButtonDown(0));
	}
}
