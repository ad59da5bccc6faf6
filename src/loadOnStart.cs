using UnityEngine;

public class loadOnStart : MonoBehaviour {
	public string levelName;
	void Start () {
		// Queues the named scene through the fader as soon as this object starts.
		loadingScreen.LoadLevel (-1, levelName);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
