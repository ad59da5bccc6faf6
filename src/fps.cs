/*
 * Shows frames per second in a text mesh, toggled by holding Win and pressing FastForward. Frames
 * are counted over half-second windows. Activate parents the display to the UI camera, or to the
 * main camera when there is none.
 */
using UnityEngine;

public class fps : MonoBehaviour {
	
	public TextMesh self;

	private float timer;
	private int num;
	private int avg;
	public static fps inst;
	private bool active;

	private int b = 4;
	// Use this for initialization
	void Awake () {
		if(inst!= null && inst != this)
			Destroy(gameObject);
	}

	void Activate(){
		Camera cam = uiCam.UICam();

		// Layer 5 is Unity's built-in UI layer; the main-camera fallback uses the Default layer 0.
		gameObject.layer = 5;

		if(cam == null){
			cam = Camera.main;
			gameObject.layer = 0;
		}
		
		transform.parent = cam.transform;
		Vector2 pos = cam.ScreenToWorldPoint(new Vector3(5,Screen.height-5,0));
		transform.localPosition = new Vector3(pos.x,pos.y,10);
		active = true;
	}

	// Update is called once per frame
	void Update () {
		int rate = Mathf.CeilToInt(1/Time.deltaTime);
		self.text = avg.ToString();
		if(uiCam.UICam()!= null){
			transform.position = uiCam.UICam().transform.position + new Vector3(64,64,10);
		}
		

		GetComponent<Renderer>().enabled = active;
		if(Input.GetButton("Win") && Input.GetButtonDown("FastForward")){
			active = !active;
			if(active)
			Activate();
		}

		num++;
		timer -= Time.deltaTime;

		if(timer < 0){
			// Divides by the true elapsed time including overshoot: 31 frames with timer at -0.01
			// gives 31/0.51, about 61.
			avg = Mathf.RoundToInt(num/(.5f-timer));
			timer = .5f;
			num = 0;
		}

	}
}
