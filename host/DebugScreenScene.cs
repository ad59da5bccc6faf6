// Builds the debug screen ("DebugScreen"), a first scene that lists the game's scenes from
// Resources/CopyOfBuildSettings as buttons, and the showreel ("Showreel") that a joystick
// combination on the debug screen opens, in place of scene files never part of this repository.
using UnityEngine;
using UnityEngine.Video;

public static class DebugScreenScene
{
	public static void Build()
	{
		TitleScene.MainCamera();
		if (loadingScreen.inst == null)
			TitleScene.BuildLoadingScreen();

		GameObject root = new GameObject("sceneList");
		root.SetActive(false);
		DebugScreen ds = root.AddComponent<DebugScreen>();
		// DebugScreen clones this button 10 units down per scene, so it is less than 10 high.
		ds.firstSceneButton = TitleScene.Button("firstSceneButton", root.transform, -200, 110);
		ds.firstSceneButton.GetComponent<BoxCollider2D>().size = new Vector2(90, 9);
		root.AddComponent<GoToShowreel>();
		root.SetActive(true);
	}

	public static void BuildShowreel()
	{
		TitleScene.MainCamera();
		GameObject g = new GameObject("Showreel");
		g.AddComponent<Showreel>();
		g.AddComponent<VideoPlayer>();
		g.AddComponent<Video_PlayAfterTime>().time = 1;
	}
}
