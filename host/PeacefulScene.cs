// Builds every peaceful area, the "<location>Peaceful" scene that a location's save value names
// (nochwoodPeaceful, passageEntrancePeaceful...), from the game's own classes: the camera with
// camSnapper, the avatar (the save's first party member), the civilian dialogue box,
// setCurrentlyVisiting naming the location, the help notes (MapMenus.Helps), a villager with one
// line, a peacefulTrigger that starts a short cutscene, a road back to the map (a peacefulDoor),
// and bushes (a peacefulInteractable) that clear the path to the camp.
// No file of the game names an area's layout, lines or script; they are chosen plainly, the same
// for every area but for its name: the avatar starts at the origin, the villager stands east, the
// bushes and the camp path west, the cutscene's strip and then the road lie north.
using UnityEngine;

public static class PeacefulScene
{
	public static void Build(string scene)
	{
		string location = scene.Substring(0, scene.Length - "Peaceful".Length);
		string title = AbbolMapScene.Title(location);
		GameObject root = Area(scene);
		// The map's name for the area, which a game saved on the map afterwards keeps as its last location.
		root.AddComponent<setCurrentlyVisiting>().toVisit = location;
		// Help_Promotions and Help_Totems read the peaceful avatar.
		MapMenus.Helps();

		GameObject villager = Thing("villager", root.transform, 60, 0, 16, 24);
		civilian civ = villager.AddComponent<civilian>();
		civ.name = "Villager";
		civ.totalDialogues = new civilianDialogueString[] { new civilianDialogueString() };
		civ.totalDialogues[0].dialogues = new civilianDialogue[] { new civilianDialogue() };
		civ.totalDialogues[0].dialogues[0].words = "Welcome to " + title + ", traveller.";
		civ.totalDialogues[0].condition = new saveCondition();

		// Entered once the avatar walks north past y 60: the cutscene starts as it is switched on.
		GameObject cutscene = TitleScene.Obj("cutscene", root.transform, 0, 0);
		cutscene.SetActive(false);
		cutsceneActionReader reader = Reader(cutscene, Script(location, title));
		reader.paramObjects = new GameObject[] { villager };
		Thing("trigger", root.transform, 0, 80, 400, 40).AddComponent<peacefulTrigger>().toEnable = cutscene;

		Door("road", root.transform, 0, 150, 400, 40, "abbolMap", "");

		GameObject campPath = Door("campPath", root.transform, -60, 0, 16, 16, "camp", "Camp");
		campPath.SetActive(false);
		peacefulInteractable bushes = Thing("bushes", root.transform, -60, 0, 16, 16).AddComponent<peacefulInteractable>();
		bushes.sr = bushes.GetComponent<SpriteRenderer>();
		bushes.toEnable = campPath;

		root.SetActive(true);
	}

	/// <summary>
	/// The villager stops the party: the hero answers on the dialogue screen and the player's
	/// choice lands in the save as a fact, &lt;location&gt;_trail or &lt;location&gt;_waited. A later
	/// visit that finds either fact plays nothing.
	/// </summary>
	static string Script(string location, string title)
	{
		string hero = fgm.GetParty()[0].character.ToString().ToLower();
		return "/queryfact:" + location + "_trail\n/jumpif:true:#end\n/queryfact:" + location + "_waited\n/jumpif:true:#end\n"
			+ "/smallsay:0:Wait! The road out of " + title + " is flooded.\n"
			+ "/speaker:left:" + hero + "\nIs there another way through?\n"
			+ "/smallsay:0:The old trail, if you dare. Or wait for the water to fall.\n"
			+ "/choice:Take the trail:Wait\n/jumpif:wait:#wait\n"
			+ "/addfact:" + location + "_trail\nThe trail it is.\n/jump:#end\n"
			+ "#wait\n/addfact:" + location + "_waited\nWe will wait, then.\n#end\n";
	}

	/// <summary>
	/// What every peaceful scene holds, the camp too: the camera that follows the avatar, the
	/// civilian dialogue box and the avatar, under an inactive root that the caller switches on.
	/// </summary>
	public static GameObject Area(string name)
	{
		TitleScene.MainCamera().gameObject.AddComponent<camSnapper>();
		GameObject root = new GameObject(name);
		root.SetActive(false);

		civilianDialogueBox box = TitleScene.Obj("civilianDialogueBox", root.transform, 0, 0).AddComponent<civilianDialogueBox>();
		box.darkBox = TitleScene.Obj("darkBox", box.transform, 0, 0).AddComponent<SpriteRenderer>();
		box.nameText = TitleScene.Text("civilianName", box.transform, 0, 10, "");
		box.textReader = TitleScene.Text("civilianText", box.transform, 0, 0, "").gameObject.AddComponent<readOut>();

		GameObject av = TitleScene.Obj("peacefulAvatar", root.transform, 0, 0);
		av.AddComponent<peaceDrawer>();
		peacefulAvatar avatar = av.AddComponent<peacefulAvatar>();
		partyMember hero = fgm.GetParty()[0];
		avatar.overrideCharacter = hero.character;
		avatar.name = hero.character.ToString();
		avatar.job = hero.job;
		return root;
	}

	/// <summary>
	/// A cutscene reader that runs its one action when it starts.
	/// </summary>
	public static cutsceneActionReader Reader(GameObject g, string text)
	{
		cutsceneActionReader reader = g.AddComponent<cutsceneActionReader>();
		reader.runAfterPreparation = false;
		reader.arr = new cutsceneActionReader.action[] { new cutsceneActionReader.action() };
		reader.arr[0].text = text;
		return reader;
	}

	public static GameObject Door(string name, Transform parent, float x, float y, float w, float h, string toScene, string text)
	{
		GameObject g = Thing(name, parent, x, y, w, h);
		peacefulDoor door = g.AddComponent<peacefulDoor>();
		door.sr = g.GetComponent<SpriteRenderer>();
		door.toScene = toScene;
		door.overrideButtonText = text;
		return g;
	}

	/// <summary>
	/// Something that stands in the area: a sprite and a box of the given size.
	/// </summary>
	static GameObject Thing(string name, Transform parent, float x, float y, float w, float h)
	{
		GameObject g = TitleScene.Obj(name, parent, x, y);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return g;
	}
}
