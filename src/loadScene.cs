using UnityEngine;

public class loadScene : MonoBehaviour {
	public string sceneName;
	public bool castle = true;
	// Use this for initialization
	void Start () {
		// Loads on start; castle sets whether the loading icon shows.
		loadingScreen.LoadLevel(-1,sceneName,0,castle);
	}
}
