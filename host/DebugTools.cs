// Adds the debug tools that a map scene held, after the scene's own builder: debugLeveler (Win+Up:
// a button per party member that levels it once, and one that adds the next of toAdd, the
// characters in the order they join the party, as debugLeveler adds from the party's size), kept on
// the screen as a child of the camera, and the persistent debugSpeedPlayer (Win+F3).
using UnityEngine;
using UnityEngine.SceneManagement;

public static class DebugTools
{
	public static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name != "abbolMap")
			return;
		GameObject g = TitleScene.Obj("debugLeveler", Camera.main.transform, 0, 0);
		g.SetActive(false);
		debugLeveler dl = g.AddComponent<debugLeveler>();
		dl.addButton = TitleScene.Text("debugLevelerAdd", g.transform, -219, 125, "");
		dl.addButton.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(80, 12);
		dl.toAdd = CampScene.PARTY;
		g.transform.localPosition = new Vector3(0, 0, 10);
		g.SetActive(true);
		new GameObject("debugSpeedPlayer").AddComponent<debugSpeedPlayer>();
	}
}
