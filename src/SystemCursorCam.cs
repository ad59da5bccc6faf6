using UnityEngine;

public class SystemCursorCam : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Runs just before this camera culls, so the cursor is placed after all Update movement in the
	/// frame.
	/// </summary>
	void OnPreCull() {
		if (systemMenu.Inst() != null) {
			systemMenu.Inst().SetCursorPosition();
		}
	}



}
