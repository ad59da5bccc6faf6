// Builds the "developmentNotice" scene that a new game opens on: no file of the game names its
// contents, so it is the game's shortScreen with a plain notice, moving on to "PreTutorialChoice"
// (where fgm.DEMO would have sent the game at once) after its time or sooner on key presses.
using UnityEngine;

public static class DevelopmentNoticeScene
{
	public static void Build()
	{
		TitleScene.MainCamera();
		GameObject g = new GameObject("developmentNotice");
		g.AddComponent<shortScreen>().nextScene = "PreTutorialChoice";
		TitleScene.Text("notice", g.transform, 0, 0, "This game is still in development.");
	}
}
