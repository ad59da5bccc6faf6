/*
 * Hover sprite swap and click test against this object's collider, using a chosen camera.
 * ButtonUpdate runs by itself when updateOnOwn is set; otherwise an owner must call it. Click
 * works on its own.
 */
using UnityEngine;

public class button : MonoBehaviour {

	public Sprite lighter;
	public Sprite dark;
	Vector2 mousePosition;
	
	public bool mouseOver;
	
	public Camera overrideCam;
	
	public bool updateOnOwn;
	
	void Awake() {
		// Falls back to the UI camera and then the main camera, so a camera is set before any
		// mouse test.
		if (overrideCam == null) {
			overrideCam = uiCam.UICam();
		}
		
		if (overrideCam == null) {
			overrideCam = Camera.main;
		}
	}
	

	void Update () {
		if (updateOnOwn) {
			ButtonUpdate();
		}
	}
	
	public void ButtonUpdate () {
		mouseOver = false;
		mousePosition = overrideCam.ScreenToWorldPoint(FInput.mousePosition);
		if (GetComponent<Collider2D>().OverlapPoint(mousePosition)) {
			mouseOver = true;
		}
		
		if (mouseOver) {
			GetComponent<SpriteRenderer>().sprite = dark;
		}
		else {
			GetComponent<SpriteRenderer>().sprite = lighter;
		}
		// && binds tighter than ||, so PermitClick runs on a press over the button and on any
		// mouse release anywhere.
		if (mouseOver && FInput.GetMouseButtonDown(0) || FInput.GetMouseButtonUp(0)) {
			player.PermitClick();
		}
	}
	/// <summary>
	/// Does its own press and overlap check, returning true only on the frame of a press over the
	/// collider.
	/// </summary>
	public bool Click() {
		if (FInput.GetMouseButtonDown(0)) {
			mousePosition = overrideCam.ScreenToWorldPoint(FInput.mousePosition);
			if (GetComponent<Collider2D>().OverlapPoint(mousePosition)) {
				return true;
			}
		}
		
		return false;
	}
	
	
}
