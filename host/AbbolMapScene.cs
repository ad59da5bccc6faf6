// Builds the node map "abbolMap" from the game's own classes: the camera, the map's managers
// (AbbolMap, currentMap, bossLevelsList, shopLocation, mapProgressor, a LocationBlocker), the
// same eleven mapLocations whatever the save holds (each hides itself while its mapState_<name>
// is unset, and that value is the scene that the location's go button loads), the worldMapNodes
// joining them, the go button and the avatar. No file of the game names the layout: the
// locations stand in the order the saves name them, along rows that turn back at each end, each
// joined to the next by a straight path of nodes.
using System.Text.RegularExpressions;
using UnityEngine;

public static class AbbolMapScene
{
	// The locations the game's saves name, one per state of worldmap/newGameValues, in the order the saves list
	// them (a save's playerLocation counts in it).
	static readonly string[] LOCATIONS = { "forestEdge", "abandonedTower", "crossing", "cottage", "nochwood", "boulder",
		"hilt", "passageEntrance", "underforest01", "underforest02", "meadow" };
	const int PERROW = 5;
	const float GAPX = 80, GAPY = 70;
	// Path nodes split each gap in this many steps, closer than the 24 units that join two nodes.
	const int STEPS = 4;

	public static void Build()
	{
		TitleScene.MainCamera();
		GameObject root = new GameObject("abbolMap");
		root.SetActive(false);
		root.AddComponent<AbbolMap>();
		// No boss levels: the scene held them and no file names them. The shop is the map menus'.
		root.AddComponent<bossLevelsList>();
		root.AddComponent<shopLocation>();
		// The victories are applied (mapProgressor's Awake) before the locations are read from the save, so
		// that a location a victory opens shows at once.
		GameObject progress = new GameObject("mapProgressor");
		progress.SetActive(false);
		progress.AddComponent<mapProgressor>().allEnactments = Victories();
		progress.SetActive(true);
		// Off the map, so it blocks no location; LocationBlocker.blockers is made in its Awake.
		GameObject blocker = TitleScene.Obj("locationBlocker", root.transform, 0, 400);
		blocker.AddComponent<BoxCollider2D>();
		blocker.AddComponent<LocationBlocker>();
		// Before the avatar, so that the avatar's own Start (the location being visited or the
		// save's last one) comes after currentMap's start at allLocations[0].
		currentMap map = root.AddComponent<currentMap>();
		GameObject go = TitleScene.Obj("goButton", root.transform, 200, -115);
		map.goButton = go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(40, 16);
		go.AddComponent<goButton>();

		map.allLocations = new mapLocation[LOCATIONS.Length];
		for (int i = 0; i < LOCATIONS.Length; i++) {
			if (i > 0)
				for (int s = 1; s < STEPS; s++)
					Node(root.transform, Vector2.Lerp(Place(i - 1), Place(i), s / (float)STEPS));
			map.allLocations[i] = Location(LOCATIONS[i], root.transform, Place(i));
		}

		GameObject av = TitleScene.Obj("worldMapAvatar", root.transform, 0, 0);
		worldMapAvatar avatar = av.AddComponent<worldMapAvatar>();
		avatar.sr = av.AddComponent<SpriteRenderer>();
		avatar.host = map.allLocations[0];
		root.SetActive(true);
		MapMenus.Build(map);
	}

	// What winning a battle location does to the map, which only the scene held: the location is done ("noVisit")
	// and the next one along the road opens, loading its battle (the battle scenes the host builds).
	static readonly string[,] VICTORIES = {
		{ "forestEdge", "abandonedTower" }, { "abandonedTower", "crossing" }, { "crossing", "cottage" },
		{ "boulder", "hilt" }, { "underforest01", "underforest02" }, { "underforest02", "meadow" }
	};

	static mapProgressor.victoryEnact[] Victories()
	{
		mapProgressor.victoryEnact[] all = new mapProgressor.victoryEnact[VICTORIES.GetLength(0)];
		for (int i = 0; i < all.Length; i++) {
			all[i] = new mapProgressor.victoryEnact();
			all[i].victoryAt = VICTORIES[i, 0];
			all[i].unlockLevel = all[i].nonDefaultCallString = VICTORIES[i, 1];
			all[i].setConditions = new saveCondition[0];
			all[i].requiredCondition = new saveCondition();
			all[i].requiredCondition.key = string.Empty;
		}
		return all;
	}

	/// <summary>
	/// Where the i-th location stands: five to a row, the rows turning back at each end.
	/// </summary>
	static Vector2 Place(int i)
	{
		int row = i / PERROW, col = i % PERROW;
		if (row % 2 == 1)
			col = PERROW - 1 - col;
		return new Vector2((col - (PERROW - 1) / 2f) * GAPX, 1.5f * GAPY - row * GAPY);
	}

	static void Node(Transform parent, Vector2 at)
	{
		GameObject g = TitleScene.Obj("worldMapNode", parent, at.x, at.y);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<worldMapNode>();
	}

	/// <summary>
	/// A location named after its save key, titled by splitting that name into words
	/// ("forestEdge": "Forest Edge"); the scene it would load by default has the same name, as a
	/// new game writes for forestEdge.
	/// </summary>
	static mapLocation Location(string name, Transform parent, Vector2 at)
	{
		GameObject g = TitleScene.Obj(name, parent, at.x, at.y);
		g.tag = "mapLocation";
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<CircleCollider2D>();
		mapLocation ml = g.AddComponent<mapLocation>();
		ml.title = TitleScene.Text("title", g.transform, 0, -14, "");
		ml.nameOnMap = Title(name);
		ml.mapCallString = name;
		return ml;
	}

	public static string Title(string name)
	{
		return char.ToUpper(name[0]) + Regex.Replace(name.Substring(1), "([A-Z])", " $1");
	}
}
