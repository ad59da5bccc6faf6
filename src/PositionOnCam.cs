/*
 * Places the object at a screen fraction (fromLeft, fromBottom) converted to world space through
 * cam, or the main camera if none is set, optionally rounded, at zFromCam beyond the camera's z.
 * This happens only once, in Start.
 */
using UnityEngine;

public class PositionOnCam : MonoBehaviour
{
	public Camera cam;
	public float fromLeft;
	public float fromBottom;
	public float zFromCam = 50;
	public bool snap = true;
	bool autoAdjustToResolutionChange = true;
	Resolution prevResolution;
	void Start()
	{
		Reposition();
	}
	void Reposition()
	{
		prevResolution = Screen.currentResolution;
		if(cam == null)
		{
			cam = Camera.main;
		}
		// Fractions are of the screen size, so 0.5, 0.5 maps to the screen center.
		Vector3 pos = cam.ScreenToWorldPoint((new Vector3(Screen.width*fromLeft,Screen.height*fromBottom,0)));
		if(snap)
		{
			pos = tools.RoundVector(pos);
		}
		pos.z = (cam.transform.position.z+zFromCam);
		transform.position = pos;
	}
	void Update()
	{



	}
}
