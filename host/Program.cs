// The start: a console program that does the engine's part for the game's scripts. It loads the
// first scene, builds what that scene needs from the game's own classes, runs frames and takes the
// player's input as typed commands (see README).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	public static TextWriter Out = Console.Out;

	/// <summary>Frames run after the input ends, unless the game quits first.</summary>
	public static int frameLimit = 60 * 60 * 10;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "newTitle");
		Run(Console.In);
	}

	static bool started;

	public static void Start(string firstScene = "newTitle")
	{
		if (!started)
			Listen();
		SceneManager.LoadScene(firstScene);
		EngineLoop.RunFrame();
	}

	static void Listen()
	{
		started = true;
		if (Environment.GetEnvironmentVariable("GAME_DATA_PATH") == null)
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "data"));
		// The game's folder: the old flow keeps its saves in "savegame/" under the working folder.
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "savegame"));
		Directory.SetCurrentDirectory(Application.persistentDataPath);
		// The build settings' scene list (loads by build index, e.g. a restart), from the game's own copy of it.
		foreach (string line in Resources.Load<TextAsset>("CopyOfBuildSettings").text.Split('\n'))
			if (line.Contains("path:"))
				SceneManager.buildScenes.Add(Path.GetFileNameWithoutExtension(line.Trim()));
		Application.logMessageReceived += (condition, stackTrace, type) => Out.WriteLine(type == LogType.Exception ? condition + "\n" + stackTrace : condition);
		SceneManager.sceneLoaded += (scene, mode) => {
			Out.WriteLine("scene: " + scene.name);
			if (scene.name == "newTitle")
				TitleScene.Build();
			else if (scene.name.StartsWith("challenge"))
				ChallengeScene.Build(scene.name);
			else if (scene.name == "developmentNotice")
				DevelopmentNoticeScene.Build();
			else if (scene.name == "PreTutorialChoice")
				PreTutorialChoiceScene.Build();
			else if (scene.name == "DifficultyChoice")
				DifficultyChoiceScene.Build();
			else if (scene.name == "abbolMap")
				AbbolMapScene.Build();
			else if (scene.name.EndsWith("Peaceful"))
				PeacefulScene.Build(scene.name);
			else if (scene.name == "camp")
				CampScene.Build();
			else if (scene.name == "saveScreen")
				SaveScreenScene.Build();
			else if (scene.name == "DebugScreen")
				DebugScreenScene.Build();
			else if (scene.name == "Showreel")
				DebugScreenScene.BuildShowreel();
			else if (scene.name == "worldMap")
				WorldMapScene.Build();
			else if (scene.name == "battle02")
				Battle02Scene.Build();
			else if (BattleScene.Builds(scene.name))
				BattleScene.Build(scene.name);
			else
				Out.WriteLine("the host doesn't build scene " + scene.name + " yet: it loads empty");
		};
		SceneManager.sceneLoaded += DebugTools.OnSceneLoaded;
	}

	public static void Run(TextReader input)
	{
		string line;
		while (!Application.quitRequested && (line = input.ReadLine()) != null)
			Command(line.Trim());
		for (int i = 0; i < frameLimit && !Application.quitRequested; i++)
			EngineLoop.RunFrame();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Application.quitRequested; i++)
			EngineLoop.RunFrame();
	}

	public static void Command(string line)
	{
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1);
		string[] words = arg.Split(' ');
		int last = words.Length - 1;
		switch (verb)
		{
			case "click":
			case "drag":
				string name = verb == "drag" ? string.Join(" ", words, 0, Math.Max(0, last - 1)) : arg;
				GameObject target = Find(name);
				if (target == null) {
					Out.WriteLine("nothing active is named " + name);
					return;
				}
				Camera cam = CameraOf(target);
				if (cam == null) {
					Out.WriteLine("no camera shows " + name + " on the screen");
					return;
				}
				if (verb == "click") {
					// Aimed every frame, since menus slide while they settle.
					Press(0, 6, i => cam.WorldToScreenPoint(Aim(target)));
					break;
				}
				Vector3 from = cam.WorldToScreenPoint(Aim(target)), to = cam.WorldToScreenPoint(new Vector3(F(words[last - 1]), F(words[last]), 0));
				Press(0, 16, i => Vector3.Lerp(from, to, (i - 2) / 10f));
				break;
			case "clickat":
			case "rclickat":
			case "move":
				Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(F(words[0]), F(words[1]), 0));
				if (verb == "move") {
					Input.SetMousePosition(at);
					Frames(1);
					break;
				}
				Press(verb == "clickat" ? 0 : 1, 6, i => at);
				break;
			case "key":
			case "hold":
				// KEY+KEY presses keys together, for a combination (key LeftWindows+UpArrow).
				string[] keys = words[0].Split('+');
				foreach (string k in keys)
					Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), k, true), true);
				if (words.Length > 3) {
					// hold KEY SECONDS X Y: meanwhile the mouse moves evenly by X Y world units as the main camera sees them.
					Vector3 start = Input.mousePosition, end = Camera.main.WorldToScreenPoint(Camera.main.ScreenToWorldPoint(start) + new Vector3(F(words[2]), F(words[3]), 0));
					int n = Seconds(words[1]);
					for (int i = 1; i <= n && !Application.quitRequested; i++) {
						Input.SetMousePosition(Vector3.Lerp(start, end, (float)i / n));
						Frames(1);
					}
				} else
					Frames(verb == "key" ? 1 : Seconds(words[1]));
				foreach (string k in keys)
					Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), k, true), false);
				Frames(1);
				break;
			case "type":
				Input.SetInputString(arg);
				Frames(1);
				break;
			case "wait":
				Frames(Seconds(arg));
				break;
			case "show":
				if (arg != "") {
					GameObject g = Find(arg) ?? FindInactive(arg);
					Out.WriteLine(g == null ? "nothing is named " + arg : arg + " at " + g.transform.position + (g.activeInHierarchy ? ", active" : ", inactive") + (TextOf(g) != null ? ": " + TextOf(g) : ""));
					break;
				}
				Out.WriteLine("scene: " + SceneManager.GetActiveScene().name);
				foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
					Out.WriteLine("  " + g.name + (TextOf(g) != null ? ": " + TextOf(g) : ""));
				break;
			case "quit":
				Application.Quit();
				break;
			case "":
				break;
			default:
				Out.WriteLine("commands: click NAME[#N], drag NAME X Y, clickat X Y, rclickat X Y, move X Y, key KEYCODE, hold KEYCODE SECONDS [X Y], type TEXT, wait SECONDS, show [NAME[#N]], quit");
				break;
		}
	}

	static float F(string s)
	{
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	static int Seconds(string s)
	{
		return (int)Math.Ceiling(F(s) * 60);
	}

	/// <summary>
	/// A press of a mouse button over some frames: the mouse rests at the first point for two frames, the button is
	/// held from the third frame to the third-last, then released.
	/// </summary>
	static void Press(int button, int frames, Func<int, Vector3> screenPoint)
	{
		for (int i = 0; i < frames; i++) {
			Input.SetMousePosition(screenPoint(i));
			Input.SetMouseButton(button, i >= 2 && i < frames - 2);
			Frames(1);
		}
	}

	/// <summary>
	/// NAME is the first active object of that name, NAME#N the N-th (from 1), in the order they were made.
	/// </summary>
	static GameObject Find(string name)
	{
		int n = Number(ref name);
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
			if (g.name == name && --n == 0)
				return g;
		return null;
	}

	static int Number(ref string name)
	{
		int hash = name.LastIndexOf('#'), n;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) {
			name = name.Substring(0, hash);
			return n;
		}
		return 1;
	}

	/// <summary>
	/// An inactive object of that name (the N-th) under the scene's roots or an active object's root.
	/// </summary>
	static GameObject FindInactive(string name)
	{
		int n = Number(ref name);
		HashSet<Transform> roots = new HashSet<Transform>();
		foreach (GameObject g in SceneManager.GetActiveScene().GetRootGameObjects())
			roots.Add(g.transform);
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
			roots.Add(g.transform.root);
		foreach (Transform root in roots)
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
				if (!t.gameObject.activeInHierarchy && t.name == name && --n == 0)
					return t.gameObject;
		return null;
	}

	static string TextOf(GameObject g)
	{
		TextMesh tm = g.GetComponent<TextMesh>();
		UnityEngine.UI.Text t = g.GetComponent<UnityEngine.UI.Text>();
		TMPro.TMP_Text tmp = g.GetComponent<TMPro.TMP_Text>();
		return tm != null ? tm.text : t != null ? t.text : tmp != null ? tmp.text : null;
	}

	/// <summary>
	/// Where a click on the object lands: the centre of its collider, else its position.
	/// </summary>
	static Vector3 Aim(GameObject g)
	{
		Collider2D col = g.GetComponent<Collider2D>();
		return col != null ? col.bounds.center : g.transform.position;
	}

	/// <summary>
	/// The camera the object is clicked through: a menuButton's own Cam(), else the deepest enabled camera whose view
	/// and culling mask hold it (the main camera on a tie); null when no camera shows it on the screen.
	/// </summary>
	static Camera CameraOf(GameObject g)
	{
		menuButton mb = g.GetComponent<menuButton>();
		if (mb != null)
			return mb.Cam();
		Camera best = Sees(Camera.main, g) ? Camera.main : null;
		foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
			if (Sees(c, g) && (best == null || c.depth > best.depth))
				best = c;
		return best;
	}

	static bool Sees(Camera c, GameObject g)
	{
		if (c == null || !c.enabled || (c.cullingMask & 1 << g.layer) == 0)
			return false;
		Vector3 v = c.WorldToViewportPoint(g.transform.position);
		return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1 && v.z >= 0;
	}
}
