// Builds what the battles hold for teaching, in place of their scene files: unless the save's TutorialSkip is "Skip",
// the tutorial of a new game's first battle (forestEdge with newTutorial) and the two that follow in otherTutorial's
// cases (the Crossing's lessons; the tower where Hommel joins, with script_hommelTower), each with the map its steps
// walk through; and in every battle the help tips (helpfulTip, Tip_PrepScreen, Tip_Nochwood_VisionCircles,
// Help_Bleed, Help_Death). Where the code names places (cameras, the ambusher's drop, the clouds' heights) the layout
// follows it; the rest of the layout, the enemies and the words are chosen plainly (see README).
using System.Collections.Generic;
using UnityEngine;

public static class TutorialPiece
{
	// A tip for the preparation screen (mapInfo.tip, shown by helpfulTip), by battle location.
	static readonly Dictionary<string, string> tips = new Dictionary<string, string> {
		{ "forestEdge", "Drag a unit onto an enemy's path and let it come to you." },
		{ "abandonedTower", "Archers hit hard from afar: close in on them first." },
		{ "crossing", "The timeline shows how long each ally's turn runs." },
	};

	/// <summary>
	/// Adds the help tips to a battle and, where the battle is a tutorial, the tutorial with its enemies: then it
	/// returns true, and the battle holds no others.
	/// </summary>
	public static bool Build(string scene)
	{
		HelpTips(scene);
		if (gameSave.GetString("TutorialSkip") == "Skip")
			return false;
		if (scene == "forestEdge")
			ForestEdge();
		else if (scene == "crossing")
			Crossing();
		else if (scene == "abandonedTower")
			HommelTower();
		else
			return false;
		return true;
	}

	static void HelpTips(string scene)
	{
		string tip;
		if (tips.TryGetValue(scene, out tip))
			mapInfo.inst.tip = tip;
		GameObject help = new GameObject("help");
		help.layer = LayerMask.NameToLayer("UI");
		TitleScene.Text("helpfulTip", help.transform, 0, 100, "").gameObject.AddComponent<readOut>();
		help.transform.Find("helpfulTip").gameObject.AddComponent<helpfulTip>();
		new GameObject("Tip_PrepScreen").AddComponent<Tip_PrepScreen>();
		if (scene == "boulder" || scene == "hilt")
			new GameObject("Tip_Nochwood_VisionCircles").AddComponent<Tip_Nochwood_VisionCircles>();
		help.AddComponent<Help_Bleed>().tips = new List<Tooltip.Tip> {
			new Tooltip.Tip("Bleeding", "An ally is wounded. Each turn a wound bleeds: greatest health drops by 1 toward health."),
			new Tooltip.Tip("Bleeding", "Heal a wound (a VULNERARY heals) before it bleeds away."),
		};
		help.AddComponent<Help_Death>().tips = new List<Tooltip.Tip> {
			new Tooltip.Tip("Fallen Ally", "An ally has fallen. The battle is lost when every ally has fallen."),
		};
	}

	/// <summary>
	/// The tutorial of Forest Edge. Logan starts in the south; a cloud (mainBlocker) hides the first enemy until the
	/// move is learnt, then the clearing (the ambush, the midterm enemy), then Arberine's clearing to the north, with a
	/// gap (fireable over, not walkable) and two archers beyond it; a second cloud (sideBlocker) closes the way round
	/// the gap until the end, when both clouds lift from the last two enemies.
	/// </summary>
	static void ForestEdge()
	{
		newTutorial tut = Tutorial<newTutorial>(-24, -200);

		tut.moveCircle = Circle("moveCircle", -24, -150, 10);
		tut.moveCircle.AddComponent<ParticleSystem>();
		tut.circle2 = Circle("clearingCircle", -24, -78, 16);
		tut.cam1pos = new Vector2(-24, -100);

		tut.mainBlocker = Wall("mainBlocker", 0, -110, 1000, "obstacle");
		tut.main1 = 10;
		tut.main2 = 330;
		tut.sideBlocker = Wall("sideBlocker", 325, 180, 350, "obstacle");
		Wall("gap", -175, 180, 650, "obstFireable");

		tut.enemy1spawner = Enemy(fjob.Soldier, -24, -60, 3);
		tut.enemy2spawner = Enemy(fjob.Archer, -40, 230, 2);
		tut.enemy3spawner = Enemy(fjob.Archer, 40, 230, 2);
		tut.midtermSpawner = BattleScene.Spawner(new BattleScene.Enemy(fjob.Soldier, 1, 39, -45, 2));
		tut.midtermSpawner.spawnOnStart = false;
		tut.finalEnemies = new SpawnsUnit[] {
			BattleScene.Spawner(new BattleScene.Enemy(fjob.Soldier, 1, 0, 420, 2)),
			BattleScene.Spawner(new BattleScene.Enemy(fjob.Soldier, 1, 60, 440, 2)),
		};

		// Walking into the clearing's strip in the acting phase brings Arberine: her arrow fells the soldier there.
		GameObject clearing = TitleScene.Obj("arberineClearing", null, 0, 60);
		clearing.AddComponent<BoxCollider2D>().size = new Vector2(1000, 30);
		clearing_arberine arb = clearing.AddComponent<clearing_arberine>();
		arb.arb = TitleScene.Obj("arberineFigure", null, 0, 130);
		arb.arb.AddComponent<SpriteRenderer>();
		arb.enemyToKill = Enemy(fjob.Soldier, 30, 110, 3);
		arb.dialogue = Dialogue("arberineDialogue", "/speaker:left:arberine\nThat one won't trouble you again.\n/speaker:right:logan\nThank you. Will you come with me?\n");
		// A third soldier, not held back with the last two, keeps the battle from ending before they are let go.
		Enemy(fjob.Soldier, 30, 480, 2);
		new GameObject("assureCharacterJoin").AddComponent<assureCharacterJoin>().characters = new assureCharacterJoin.assuredCharacter[] {
			new assureCharacterJoin.assuredCharacter { character = flamChar.Arberine, level = 1 },
		};

		Finish(tut);
	}

	/// <summary>
	/// The Crossing's tutorial (otherTutorial, CROSSING): the timeline, then, once the first two soldiers fall, the
	/// vulnerary; the cloud lifts to the code's 52 from the next two, then to its 580 from the lever that lowers the
	/// drawbridge over the moat, beyond which two soldiers wait.
	/// </summary>
	static void Crossing()
	{
		otherTutorial tut = Tutorial<otherTutorial>(0, -200);
		tut.type = otherTutorial.tutorialType.CROSSING;
		tut.mainBlocker = Wall("mainBlocker", 0, -60, 1000, "obstacle");
		tut.firstSet = new enemySpawner[] { Enemy(fjob.Soldier, -40, -120, 3), Enemy(fjob.Soldier, 40, -110, 3) };
		tut.secondSet = new enemySpawner[] { Enemy(fjob.Soldier, -40, 0, 3), Enemy(fjob.Archer, 40, 10, 3) };

		Wall("moat", -255, 130, 490, "obstacle");
		Wall("moat", 265, 130, 470, "obstacle");
		GameObject up = Wall("drawbridge_UP", 10, 130, 40, "obstacle");
		GameObject down = TitleScene.Obj("drawbridge_DOWN", null, 10, 130);
		down.SetActive(false);
		down.AddComponent<SpriteRenderer>();
		down.AddComponent<RefreshGridmap>();
		GameObject leverObj = TitleScene.Obj("lever", null, -25, 75);
		leverObj.SetActive(false);
		leverObj.AddComponent<SpriteRenderer>();
		enablerDisabler lever = leverObj.AddComponent<enablerDisabler>();
		lever.toEnable = down;
		lever.toDisable = up;
		lever.useString = "Lower";
		leverObj.SetActive(true);
		Enemy(fjob.Soldier, 0, 220, 3);
		Enemy(fjob.Soldier, 40, 240, 3);
		Finish(tut);
	}

	/// <summary>
	/// The tower where Hommel joins (script_hommelTower, with otherTutorial's HOMMEL case for its parry lesson): the
	/// first two soldiers fall, Hommel drops in, a third soldier goes for him alone and his parry is taught, he joins,
	/// and the last two come; the battle can be won only then.
	/// </summary>
	static void HommelTower()
	{
		otherTutorial tut = Tutorial<otherTutorial>(0, -200);
		tut.type = otherTutorial.tutorialType.HOMMEL;
		tut.mainBlocker = TitleScene.Obj("mainBlocker", null, 0, 0);
		GameObject tower = TitleScene.Obj("hommelTower", null, 150, -30);
		tower.SetActive(false);
		tower.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
		script_hommelTower script = tower.AddComponent<script_hommelTower>();
		script.tutWindowThing = tut;
		script.hommelDown = TitleScene.Obj("hommelFigure", null, 150, -30);
		script.hommelDown.AddComponent<SpriteRenderer>();
		script.firstWave = new newSpawner[] { Soldier(-40, 60, true), Soldier(40, 60, true) };
		script.nextGuy = Soldier(200, 40, false);
		script.secondWave = new newSpawner[] { Soldier(120, 80, false), Soldier(220, 80, false) };
		script.dialogue1 = Dialogue("hommelDialogue1", "/speaker:right:hommel\nStand aside. This one is mine.\n");
		script.dialogue2 = Dialogue("hommelDialogue2", "/speaker:right:hommel\nI owe you. My sword is yours.\n/speaker:left:logan\nWelcome, Hommel.\n");
		tower.SetActive(true);
		Finish(tut);
	}

	static newSpawner Soldier(float x, float y, bool onStart)
	{
		newSpawner s = BattleScene.Spawner(new BattleScene.Enemy(fjob.Soldier, 1, x, y, 3));
		s.spawnOnStart = onStart;
		return s;
	}

	/// <summary>
	/// A few lines on the dialogue screen, played when the object is switched on.
	/// </summary>
	static GameObject Dialogue(string name, string script)
	{
		GameObject g = TitleScene.Obj(name, null, 0, 0);
		g.SetActive(false);
		PeacefulScene.Reader(g, script);
		return g;
	}

	/// <summary>
	/// A tutorial's object (inactive, for the caller to fill): its window, text, click-to-continue and range arrow. The
	/// battle skips preparation (the tutorial drives the phases), the party starts at x, y and the camera over it.
	/// </summary>
	static T Tutorial<T>(float x, float y) where T : newTutorial
	{
		mapInfo.inst.skipPreparation = true;
		spawnAllies.inst.transform.position = new Vector3(x, y, 0);
		camScript.inst.truePos = new Vector2(x, y + 30);

		GameObject root = new GameObject(typeof(T).Name);
		root.SetActive(false);
		root.AddComponent<AudioSource>();
		T tut = root.AddComponent<T>();
		tut.window = TitleScene.Obj("tutorialWindow", root.transform, 0, 0).AddComponent<SpriteRenderer>();
		tut.window.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(160, 50);
		tut.clickToContinue = TitleScene.Obj("tutorialContinue", root.transform, 60, -20).AddComponent<SpriteRenderer>();
		tut.mainText = TitleScene.Text("tutorialText", root.transform, 0, 0, "").gameObject.AddComponent<readOut>();
		tut.attackRangeArrow = TitleScene.Obj("attackRangeArrow", root.transform, 0, 0);
		tut.attackRangeArrow.AddComponent<SpriteRenderer>();
		return tut;
	}

	/// <summary>
	/// The grid spans the tutorial's whole map, gaps as closed to walking as clouds; then the tutorial starts.
	/// </summary>
	static void Finish(newTutorial tut)
	{
		Gridmap grid = Gridmap.inst;
		grid.scanMask = abilityPrefabs.inst.fullObstMask;
		grid.scanOrigin = new Vector2(-500, -550);
		grid.scanWidth = 1000;
		grid.scanHeight = 1300;
		grid.DoScan();
		tut.gameObject.SetActive(true);
	}

	static GameObject Circle(string name, float x, float y, float r)
	{
		GameObject g = TitleScene.Obj(name, null, x, y);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<CircleCollider2D>().radius = r;
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// A band across the map, 24 high, on the given layer: its collider is a child's, as MoveVisionCloud looks for.
	/// </summary>
	static GameObject Wall(string name, float x, float y, float w, string layer)
	{
		GameObject g = TitleScene.Obj(name, null, x, y);
		GameObject box = TitleScene.Obj("cover", g.transform, 0, 0);
		box.layer = LayerMask.NameToLayer(layer);
		box.AddComponent<SpriteRenderer>();
		box.AddComponent<BoxCollider2D>().size = new Vector2(w, 24);
		return g;
	}

	static enemySpawner Enemy(fjob job, float x, float y, int health)
	{
		enemySpawner s = TitleScene.Obj(job + " spawner", null, x, y).AddComponent<enemySpawner>();
		s.job = job;
		s.level = 1;
		s.team = 1;
		s.healthOverride = health;
		return s;
	}
}
