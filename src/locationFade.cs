/*
 * Fades a text in, holds it, then fades it out. Alpha rises at 1 per second, stays at 1 for two
 * seconds, then falls. Reset restarts the sequence from invisible.
 */
using UnityEngine;

public class locationFade : MonoBehaviour {
	Color c;
	float a,t = 2f;
	public void Reset(){
		a = 0f;
		t = 2f;
		c = GetComponent<TextMesh>().color;
		GetComponent<TextMesh>().color = new Color(c.r,c.g,c.b,a);
	}
	public void SetText(string s){
		GetComponent<TextMesh>().text = s;
	}
	// Use this for initialization
	void Start () {
		c = GetComponent<TextMesh>().color;
		GetComponent<TextMesh>().color = new Color(c.r,c.g,c.b,a);
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<TextMesh>().color = new Color(c.r,c.g,c.b,a);

		if (t > 0f){
			a += Time.deltaTime;
			if (a >= 1f){
				// The hold timer runs only once alpha has reached 1.
				t -= Time.deltaTime;
				a = 1f;
			}
		}
		else {
			a -= Time.deltaTime;
		}
	}
}
