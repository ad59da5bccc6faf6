// The start: a console program that does the engine's part for the game's scripts. It loads the
// first scene, builds what that scene needs from the game's own classes, runs frames and takes the
// player's input as typed commands (see README).
using System;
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
		Application.logMessageReceived += (condition, stackTrace, type) => Out.WriteLine(type == LogType.Exception ? condition + "\n" + stackTrace : condition);
		SceneManager.sceneLoaded += (scene, mode) => {
			Out.WriteLine("scene: " + scene.name);
			if (scene.name == "newTitle")
				TitleScene.Build();
			else if (scene.name == "DebugScreen")
				DebugScreenScene.Build();
			else if (scene.name == "Showreel")
				DebugScreenScene.BuildShowreel();
			else if (scene.name == "worldMap")
				WorldMapScene.Build();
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
		switch (verb)
		{
			case "click":
				GameObject target = FindActive(arg);
				if (target == null) {
					Out.WriteLine("nothing active is named " + arg);
					return;
				}
				for (int i = 0; i < 6; i++) {
					// Aimed every frame, since menus slide while they settle.
					Input.SetMousePosition(ScreenPoint(target));
					Input.SetMouseButton(0, i >= 2 && i < 4);
					Frames(1);
				}
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
				Input.SetKey(key, true);
				Frames(1);
				Input.SetKey(key, false);
				Frames(1);
				break;
			case "type":
				Input.SetInputString(arg);
				Frames(1);
				break;
			case "wait":
				Frames((int)Math.Ceiling(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) * 60));
				break;
			case "show":
				Out.WriteLine("scene: " + SceneManager.GetActiveScene().name);
				foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
					TextMesh tm = g.GetComponent<TextMesh>();
					Out.WriteLine("  " + g.name + (tm != null ? ": " + tm.text : ""));
				}
				break;
			case "quit":
				Application.Quit();
				break;
			case "":
				break;
			default:
				Out.WriteLine("commands: click NAME, key KEYCODE, type TEXT, wait SECONDS, show, quit");
				break;
		}
	}

	static GameObject FindActive(string name)
	{
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
			if (g.name == name)
				return g;
		return null;
	}

	static Vector3 ScreenPoint(GameObject target)
	{
		menuButton mb = target.GetComponent<menuButton>();
		Camera cam = mb != null ? mb.Cam() : Camera.main;
		return cam.WorldToScreenPoint(target.transform.position);
	}
}
