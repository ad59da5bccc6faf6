// Builds the battle scenes from the game's own classes, in place of their scene files, which were never part of this
// repository: one builder for every battle location the world map loads, told apart by name. The pieces every
// battle has (camera, manager, grid with its pathfinder, mapInfo) are in Common, for the other battles to reuse; a
// campaign battle adds the party's preparation (spawnAllies, the party menu's draft), its enemies (newSpawners) and,
// as every location's scene, setCurrentlyVisiting.
// Which enemies a location holds and where was only in its scene: they are chosen plainly here (see README).
using System.Collections.Generic;
using UnityEngine;

public static class BattleScene
{
	/// <summary>
	/// One enemy of a location: job, level and where it stands (the party sets up around the origin).
	/// </summary>
	public class Enemy
	{
		public fjob job;
		public int level;
		public Vector2 at;
		// Health at the start of the battle, when lower than the job's (newSpawner.startingHealthOverride).
		public int health;
		public Enemy(fjob job, int level, float x, float y, int health = -1)
		{
			this.job = job;
			this.level = level;
			at = new Vector2(x, y);
			this.health = health;
		}
	}

	class Location
	{
		public string title;
		public Enemy[] enemies;
		public Location(string title, params Enemy[] enemies)
		{
			this.title = title;
			this.enemies = enemies;
		}
	}

	// The battle locations, by the scene name the saves and the map call them.
	static readonly Dictionary<string, Location> locations = new Dictionary<string, Location> {
		{ "forestEdge", new Location("Forest Edge", new Enemy(fjob.Soldier, 1, 0, 70, 3)) },
		{ "abandonedTower", Pair("Abandoned Tower", fjob.Soldier, fjob.Archer, 3) },
		{ "crossing", Pair("Crossing", fjob.Soldier, fjob.Swordsman, 3) },
		{ "cottage", Pair("Cottage", fjob.Soldier, fjob.Archer, 4) },
		{ "boulder", Pair("Boulder", fjob.Soldier, fjob.Swordsman, 5) },
		{ "hilt", Pair("Hilt", fjob.Soldier, fjob.Archer, 6) },
		{ "underforest01", Pair("Underforest", fjob.Swordsman, fjob.Archer, 7) },
		{ "underforest02", Pair("Underforest", fjob.Swordsman, fjob.Archer, 8) },
		{ "meadow", Pair("Meadow", fjob.Soldier, fjob.Archer, 8) },
	};

	// The battles whose visions the dream menu replays.
	static readonly string[] VISIONS = { "forestEdge", "abandonedTower", "crossing" };

	// Two enemies of one level side by side, the second a little further back.
	static Location Pair(string title, fjob first, fjob second, int level)
	{
		return new Location(title, new Enemy(first, level, -30, 80), new Enemy(second, level, 30, 90));
	}

	public static bool Builds(string scene)
	{
		return locations.ContainsKey(scene);
	}

	public static void Build(string scene)
	{
		Location loc = locations[scene];
		PartyMenuPiece.Build(true);
		Common(loc.title, Vector2.zero);
		// Preparation's totem button opens the totem menu, whose equipped powers the battle's totem abilities read.
		MapMenus.Totems();
		MapMenus.Helps();

		// The location as the map names it (the scene's name), kept as the save's last location; a battle the dream
		// visions replay unlocks its vision (DreamMenu) once entered (chosen plainly).
		GameObject visit = new GameObject("visiting");
		visit.SetActive(false);
		visit.AddComponent<setCurrentlyVisiting>().toVisit = scene;
		if (System.Array.IndexOf(VISIONS, scene) >= 0)
			visit.AddComponent<setSaveValue>().factsToAdd = new string[] { "VisionUnlocked_" + loc.title };
		visit.SetActive(true);

		GameObject zone = new GameObject("spawnAllies");
		zone.SetActive(false);
		zone.transform.position = new Vector3(0, -40, 0);
		zone.AddComponent<radialReticle>().dotObject = Resources.Load<GameObject>("reticleDot");
		zone.AddComponent<spawnAllies>();
		zone.SetActive(true);

		// A tutorial battle (TutorialPiece) places its own enemies.
		if (TutorialPiece.Build(scene))
			return;
		foreach (Enemy e in loc.enemies)
			Spawner(e);
	}

	/// <summary>
	/// What every battle holds: the main camera (camScript reads camInBounds), the manager (which brings the battle UI,
	/// TOTALUI, with the UI camera), the grid the pathfinder searches, and mapInfo, built last so that its Awake sees
	/// whatever the caller built before (a challengePlayer). The camera starts over centre.
	/// </summary>
	public static Gridmap Common(string title, Vector2 centre)
	{
		GameObject camObj = new GameObject("Main Camera");
		camObj.SetActive(false);
		camObj.tag = "MainCamera";
		camObj.transform.position = new Vector3(centre.x, centre.y, -500);
		Camera cam = camObj.AddComponent<Camera>();
		cam.orthographic = true;
		camObj.AddComponent<camInBounds>();
		camObj.AddComponent<camScript>();
		camObj.SetActive(true);

		new GameObject("manager").AddComponent<manager>();

		GameObject gridObj = new GameObject("Gridmap");
		gridObj.SetActive(false);
		Gridmap grid = gridObj.AddComponent<Gridmap>();
		grid.autoStart = true;
		grid.createFromScan = true;
		grid.scanMask = LayerMask.GetMask("obstacle");
		// 1400 by 1400 (chosen plainly): the circles a look at a unit draws, up to 225 (a level-11 unit's movement
		// range), stay on it around a unit up to 475 from the centre, where the battles' units start and meet.
		grid.scanOrigin = centre - new Vector2(700, 700);
		grid.scanWidth = 1400;
		grid.scanHeight = 1400;
		gridObj.AddComponent<Pathfinder>().currentGrid = grid;
		gridObj.SetActive(true);

		GameObject info = new GameObject("mapInfo");
		info.SetActive(false);
		info.AddComponent<mapInfo>().name = title;
		info.SetActive(true);
		return grid;
	}

	/// <summary>
	/// An enemy as a scene holds it: a newSpawner that spawns onto its own object, with the grunt AI and the colliders
	/// of a unit (as unitPrefab has them: a root collider, the unitSelector and the hitbox).
	/// </summary>
	public static newSpawner Spawner(Enemy e)
	{
		GameObject g = new GameObject(e.job + " spawn");
		g.SetActive(false);
		g.transform.position = e.at;
		newSpawner s = g.AddComponent<newSpawner>();
		s.spawnToThisObject = true;
		s.job = e.job;
		s.level = e.level;
		s.team = 1;
		s.startingHealthOverride = e.health;
		// Only the job's attack, as enemySpawner gives the enemies it makes.
		s.maxAbilities = 1;
		g.AddComponent<gruntAI>();
		Box(g, "unit", 0, 1, 4, 4);
		Box(TitleScene.Obj("unitSelector", g.transform, 0, 0), "unitSelector", 0, 7, 24, 24).gameObject.AddComponent<menuButton>().wobble = false;
		Box(TitleScene.Obj("hitbox", g.transform, 0, 0), "hitbox", 0, 6, 10, 18);
		g.SetActive(true);
		return s;
	}

	/// <summary>
	/// A trigger box on the object, which goes on that layer.
	/// </summary>
	static BoxCollider2D Box(GameObject g, string layer, float x, float y, float w, float h)
	{
		g.layer = LayerMask.NameToLayer(layer);
		BoxCollider2D b = g.AddComponent<BoxCollider2D>();
		b.offset = new Vector2(x, y);
		b.size = new Vector2(w, h);
		b.isTrigger = true;
		return b;
	}
}
