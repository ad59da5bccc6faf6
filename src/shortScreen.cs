/*
 * Shows a timed screen and then loads nextScene. While delayToLoad runs, the loading flags are
 * held on. After that, fullTime counts down with time, or only by 2 per key press when
 * onlyIfKeyPress is set, and each press past requiredPresses takes off another 2 seconds. While
 * time remains, the loading flags are cleared every frame.
 */
using UnityEngine;

public class shortScreen : MonoBehaviour {

	public string nextScene = string.Empty;
	public float fullTime = 8f;
	public bool keyPressToHurry = true;
	public int requiredPresses = 1;

	public float delayToLoad = 0;

	public bool onlyIfKeyPress = false;

	public bool quickLoad;

	int pressed = 0;
	
	public static shortScreen inst;
	void Awake()
	{
		inst = this;

	}

	public static bool Active()
	{
		return (inst != null && inst.gameObject.activeInHierarchy );
	}

	void Update () 
	{
		
		if (delayToLoad > 0)
		{
			delayToLoad -= Time.deltaTime;
			
			loadingScreen.levelIsGenerating = true;
			loadingScreen.isLoading = true;
			loadingScreen.inst.allowedToFadeOut = false;
			
			return;
		}

		if (onlyIfKeyPress)
		{
			if (Input.anyKeyDown)
				fullTime -= 2f;
		}
		else
		{
			fullTime -= Time.deltaTime;	
		}

		if (Input.anyKeyDown && keyPressToHurry)
		{
			pressed++;
			// With requiredPresses at 1, the first press only counts, and the second and every
			// later press each cut 2 seconds.
			if (pressed > requiredPresses)
				fullTime -= 2f;
		}

		if (fullTime <= 0)
		{
			// The isLoading check makes the load start only once, even though fullTime stays at
			// zero or below.
			if (!loadingScreen.isLoading)
				loadingScreen.LoadLevel(-1, nextScene, 0, false, quickLoad);
		}
		else
		{
			loadingScreen.levelIsGenerating = false;
			loadingScreen.isLoading = false;
			loadingScreen.inst.allowedToFadeOut = true;
		}
	}
}
