// Builds the old world map ("worldMap") in place of its scene file: the camera that follows the
// avatar, the plains tiles (mapGen, mapTiles), the location names, and the map itself (worldMap)
// with zoneGen placing the locations and the avatar that walks to the one clicked. The game it
// draws from is currentGame's, made and loaded with the default game when none is there.
using UnityEngine;

public static class WorldMapScene
{
	// The map runs from the origin to here; zoneGen places the locations in it.
	static readonly Vector2 SIZE = new Vector2(480, 320);

	public static void Build()
	{
		OldGame();
		TitleScene.MainCamera().gameObject.AddComponent<mapCam>().transform.position = new Vector3(0, 0, -150);

		GameObject tiles = new GameObject("mapTiles");
		tiles.AddComponent<mapTiles>().plains = new Sprite[] { Resources.Load<Sprite>("worldmap/plains") };
		GameObject ground = new GameObject("mapGen");
		ground.SetActive(false);
		mapGen mg = ground.AddComponent<mapGen>();
		mg.width = (int)SIZE.x / 16;
		mg.height = (int)SIZE.y / 16;
		mg.origin = new Vector3(8, 8, 20);
		TitleScene.Obj("groundCover", ground.transform, 0, 0).AddComponent<SpriteRenderer>();
		TitleScene.Obj("allCover", ground.transform, 0, 0).AddComponent<SpriteRenderer>();
		ground.SetActive(true);

		GameObject names = new GameObject("locationNames");
		names.SetActive(false);
		locationNames ln = names.AddComponent<locationNames>();
		ln.castlePre = Resources.Load<TextAsset>("worldmap/castlePre");
		ln.castleSuf = Resources.Load<TextAsset>("worldmap/castleSuf");
		ln.townPre = Resources.Load<TextAsset>("worldmap/townPre");
		ln.townSuf = Resources.Load<TextAsset>("worldmap/townSuf");
		names.SetActive(true);

		GameObject root = new GameObject("worldMap");
		root.SetActive(false);
		worldMap wm = root.AddComponent<worldMap>();
		// The locations are on the Default layer; the avatar is not, so it never hides them.
		wm.locationMask = 1;
		wm.locationTag = TitleScene.Obj("locationTag", root.transform, 0, 0).AddComponent<SpriteRenderer>();
		wm.tagText = TitleScene.Text("tagText", wm.locationTag.transform, 0, 0, "");
		wm.selector = TitleScene.Obj("selector", root.transform, 0, 0).transform;

		zoneGen zg = TitleScene.Obj("zoneGen", root.transform, 0, 0).AddComponent<zoneGen>();
		zg.size = SIZE;
		zg.locationPrefab = Resources.Load<mapLocationOLD>("worldmap/mapLocationOLD");

		GameObject avatar = TitleScene.Obj("mapAvatar", root.transform, 0, 0);
		avatar.layer = LayerMask.NameToLayer("Ignore Raycast");
		avatar.AddComponent<unitDrawer>();
		avatar.AddComponent<Rigidbody2D>();
		avatar.AddComponent<CircleCollider2D>().radius = 2;
		mapAvatar ma = avatar.AddComponent<mapAvatar>();
		ma.runSpeed = 60;
		ma.forestCover = TitleScene.Obj("forestCover", avatar.transform, 0, 0).AddComponent<SpriteRenderer>();
		anim2D cover = ma.forestCover.gameObject.AddComponent<anim2D>();
		cover.frames = new Sprite[] { Resources.Load<Sprite>("worldmap/forestCover") };
		cover.loop = true;
		cover.autoKill = false;
		root.SetActive(true);
	}

	/// <summary>
	/// The old flow's persistent game (the scene that made it is not built): currentGame, with the
	/// default game loaded when no game is. Its name is kept short, as currentGame destroys itself
	/// on a longer one.
	/// </summary>
	internal static void OldGame()
	{
		if (currentGame.inst == null) {
			GameObject g = new GameObject("game");
			g.SetActive(false);
			g.AddComponent<currentGame>().possibleFollowerJobs = new int[] { (int)fjob.Archer, (int)fjob.Medic, (int)fjob.Swordsman, (int)fjob.Thief };
			g.SetActive(true);
		}
		if (currentGame.inst.currentSave == null)
			currentGame.LoadDefault();
	}
}
