using UnityEngine;

public class bright : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// The colour is read once at start.
		this.GetComponent<SpriteRenderer>().color = locationInfo.brightColor;
	}
}
