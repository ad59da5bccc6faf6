/*
 * Publishes itself as inst in Awake, and in Start disables the highlight and UI cameras when their
 * flags are off.
 */
using UnityEngine;

public class gameOptions : MonoBehaviour {
	
	public static gameOptions inst;

	public bool highlight = true;
	public bool ui = true;


	// Use this for initialization
	void Awake () {
		inst = this;
	}

	void Start () {
		if(!highlight){
			highlightCam.cam.enabled = false;
		}
		if(!ui){
			uiCam.UICam().enabled = false;
		}
	}
	
}
