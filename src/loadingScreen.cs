/*
 * A persistent cover and loading icon that carry out scene changes. LoadLevel only records the
 * request. Update then raises the cover alpha and lowers audio, waits preTimer once the screen is
 * covered, and starts an async load. When nothing is pending and fading is allowed, it notifies
 * registered recipients after the load finishes and fades the cover out. Overlay and AllowToFade
 * can hold the cover up, and LateUpdate restores volume once loading ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class loadingScreen : MonoBehaviour {
	private int levelToLoad = -1;
	private string pathToLoad = string.Empty;
	public Texture2D[] frames;
	private float timer;
	public float timeBetweenFrames;
	int frame;
	public Font f;
	/// <summary>
	/// Until done is true, the cover is pinned at full alpha.
	/// </summary>
	public static bool done = true;
	public static bool levelIsGenerating = false;
	/// <summary>
	/// This counts down only while done is false and no level is generating.
	/// </summary>
	private static float bufferTimer = 0.3f;
	private bool loading;
	Color currentColor;
	public bool go;
	public string lastLoadedPath;
	public SpriteRenderer cover;
	public SpriteRenderer icon;
	public float preTimer;
	public static bool isLoading = false;
	public static float maxVolume = 1f;
	public bool allowedToFadeOut = true;
	private float a;
	public static loadingScreen inst;
	AsyncOperation currentOperation;
	public static bool covered = false;
	private bool doOverlay;
	private bool reviveAll = true;
	public string GetCurrentPathToLoad(){
		return pathToLoad;
	}
	public bool superFast;
	static bool AlwaysLoadFast()
	{
		return SuperfastPlayer.Active();
	}
	private static List<MonoBehaviour> onSceneLoadRecipients = new List<MonoBehaviour>();
	public static void AddRecipient(MonoBehaviour mb){
		if (onSceneLoadRecipients == null)
			onSceneLoadRecipients = new List<MonoBehaviour>();
		onSceneLoadRecipients.Add(mb);
	}
	public float GetAlpha(){
		return a;
	}
	void Awake(){
		if (inst == null)
			inst = this;
		DontDestroyOnLoad (gameObject);
		currentColor = new Color(1f,1f,1f,0f);
	}
	void Start () {
		maxVolume = PlayerPrefs.GetFloat("volumeActual",1f);
		// The icon sits at the bottom-right screen corner, offset 12 left, 8 up and 40 deep.
		icon.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width,0f,0f))+new Vector3(-12f,8f,40f);
		DontDestroyOnLoad(gameObject);
	}
	public IEnumerator Overlay(bool active){
		if (active){
			doOverlay = true;
			// The fade runs at 6 per second and stops early if a load begins, since loading takes
			// over the alpha.
			while (a < 1f && !isLoading){
				a += unit.dt() * 6f;
				if (a > 1f)
					a = 1f;
				yield return 1;
			}
		} else {
			doOverlay = false;
			while (a > 0f && !isLoading){
				a -= unit.dt() * 6f;
				if (a < 0f)
					a = 0f;
				yield return 1;
			}
		}
	}
	void Update () {
		// Other code treats the screen as covered once alpha passes 0.15.
		covered = a > 0.15f;
		if (inst == null)
			inst = this;
		if (!done && !levelIsGenerating) {
			bufferTimer -= unit.dt ();
			if (bufferTimer < 0f) {
				done = true;
			}
		}
		isLoading = false;
		if (done) {
			// Any pending level number, pending path, unfinished async load or loading challenge
			// keeps the fade-in going.
			if (levelToLoad != -1 || pathToLoad != string.Empty || (currentOperation != null && !currentOperation.isDone) || (challengePlayer.inst != null && challengePlayer.loading))
			{
				isLoading = true;
				a += unit.dt () * 1f;
				// Volume follows 1 - a. At a = 0.5 the volume is half the master volume.
				AudioListener.volume = fgm.GetMasterVolume() * (1f - a);
				if (a >= 1f || superFast) {
					AudioListener.volume = 0f;
					// Pinning alpha at 2 means the later fade-out at 3 per second holds the cover
					// opaque for about 0.33 s and clears it after about 0.67 s.
					a = 2f;
					preTimer -= Time.deltaTime;
					if (preTimer <= 0 && !dialogueScreen.fadingOut) {
						// A level number takes precedence over a path. Clearing each field after
						// use stops the same load from starting twice.
						if (levelToLoad != -1) {
							currentOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelToLoad);
							levelToLoad = -1;
						}
						else if (pathToLoad != string.Empty) {
							currentOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(pathToLoad);
							pathToLoad = string.Empty;
						}
					}
				}
			} else if (!doOverlay){
				if (allowedToFadeOut){
					if (currentOperation != null && currentOperation.isDone)
					{
						// Notification happens once, on the first fade-out frame after the async
						// load is finished.
						Cleanup.EndMenus();
						NotifySceneLoad();
						currentOperation = null;
					}
					a -= unit.dt () * 3;
					if (a < 0f)
						a = 0f;
				}
				else{
					a = 1f;
				}
			}
		} else {
			a = 1f;
		}
		cover.color = new Color (cover.color.r, cover.color.g, cover.color.b, a);

		if (isLoading)
			icon.color = new Color (icon.color.r, icon.color.g, icon.color.b, a);
		else
			icon.color = new Color (icon.color.r, icon.color.g, icon.color.b, 0f);
	}
	void LateUpdate(){
		if (!isLoading)
			AudioListener.volume = tools.MoveFloatTowards(AudioListener.volume,fgm.GetMasterVolume(),Time.deltaTime*0.6f);
	}
	private static void NotifySceneLoad(){
		Debug.Log("Notifying several objects that a new scene has been loaded...");
		if (onSceneLoadRecipients != null){
			// Recipients that are destroyed, disabled or inactive are skipped.
			foreach (MonoBehaviour mb in onSceneLoadRecipients){
				if (mb == null)
					continue;
				if (mb != null){
					if (mb.gameObject == null || !mb.enabled || !mb.gameObject.activeInHierarchy)
						continue;
				}
				NotifyOnSceneLoad nosl = (NotifyOnSceneLoad)mb;
				if (nosl != null)
					nosl.OnSceneLoad();
				else
					Debug.Log("Can't find NOSL");
			}
		}
	}
	public static bool LoadingScreenStillUp(){
		// The screen counts as still up while any alpha is left.
		return inst.a > 0f;
	}
	public static void AllowToFade(bool b){
		if (inst != null)
			inst.allowedToFadeOut = b;
	}
	public static void Go(){
		inst.go = true;
	}
	public static void LoadLevel (int levelNum = -1, string path = "", int conditionInt = 0, bool castle = true, bool fast = false) {
		// SuperfastPlayer mode forces every load to be fast and hides the castle icon.
		if (AlwaysLoadFast())
		{
			castle = false;
			fast = true;
		}
		fgm.inst.returnToChallenge = false;
		if (!isLoading)
			maxVolume = PlayerPrefs.GetFloat ("volumeActual",1f);
		worldMapNode.numNodes = 0;
		mapLocation.numLocations = 0;
		fgm.cutscene = false;
		systemMenu.active = false;
		if (path != string.Empty && inst != null)
			inst.lastLoadedPath = path;
		// Without a loading screen instance, the scene loads at once with no fade.
		if (inst == null) {
			if (levelNum != -1) {
				Application.LoadLevel (levelNum);
			}
			else if (path != string.Empty)
				Application.LoadLevel (path);
			return;
		}
		// A normal load waits 1 s once covered, and done takes 2 s of buffer to come back. A fast
		// load uses 0.1 s and 0 s.
		bufferTimer = 2f;
		inst.preTimer = 1f;
		if (fast){
			bufferTimer = 0f;
			inst.preTimer = 0.1f;
		}
		if (inst.reviveAll && currentGame.inst != null)
			currentGame.inst.ResetDead();
		inst.icon.enabled = castle;
		inst.levelToLoad = levelNum;
		inst.pathToLoad = path;
	}
}
