/*
 * Holds the loading screen up when a scene opens. After timeToAllow elapses it lets the screen
 * fade. Once the cover is fully gone, it switches objectToActivate on and disables itself.
 */
using UnityEngine;

public class loadingInActivator : MonoBehaviour {
	public float timeToAllow;
	public float timeToActivate;
	public GameObject objectToActivate;
	public static loadingInActivator inst;
	public bool cutsceneOnStart = true;
	void Awake(){
		// This runs in Awake so the fade is blocked before the loading screen's first Update.
		loadingScreen.AllowToFade(false);
		inst = this;
	}
	void Start(){
		if (cutsceneOnStart && manager.inst != null)
		{
			// Input is locked and a cutscene is flagged, but only when a manager exists.
			manager.cannotExecute = true;
			manager.cutscene = true;
		}
	}
	void Update(){
		timeToAllow -= Time.deltaTime;
		timeToActivate -= Time.deltaTime;
		if (timeToAllow <= 0)
			loadingScreen.AllowToFade(true);
		// The swap waits until the loading screen's alpha reaches zero, not merely until it is
		// allowed to fade.
		if (!loadingScreen.LoadingScreenStillUp() && objectToActivate != null){
			objectToActivate.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
