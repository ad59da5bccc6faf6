/*
 * Blinks the renderer every flickerTimerMs milliseconds of unit.dt() time, and keeps it hidden
 * while show is false.
 */
using UnityEngine;

public class flicker : MonoBehaviour {
	private float timer;
	public float flickerTimerMs = 30f;
	public bool show = true;

	// Use this for initialization
	void Start () {
		timer = flickerTimerMs/1000f;
	}
	
	// Update is called once per frame
	void Update () {
		timer -= unit.dt();
		// Toggles once for each elapsed period, so a long frame catches up; a period of zero or
		// less never blinks.
		while(timer<0 && flickerTimerMs>0){
			timer += flickerTimerMs/1000f;
			GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
		}
		if(GetComponent<Renderer>().enabled && !show ){
			GetComponent<Renderer>().enabled = false;
		}

	}
}
