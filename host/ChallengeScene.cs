// Builds the challenge scenes from the game's own classes, in place of the scene files that were
// never part of this repository: the editor ("challengeEditor"), a challenge's battle
// ("challengePlayer") and the challenge list a won challenge leads to ("challengeScreen").
using UnityEngine;
using static TitleScene;

public static class ChallengeScene
{
	// The maps a challenge is set on, as the challenge list names them (challengeScreen.mapNames):
	// plain open ground, with no layout of their own.
	static readonly string[] mapNames = { "nochwood", "cottage", "boulder", "hilt", "underforest 01", "underforest 02" };
	// No file of the game names the challenge music: two plain tracks.
	static readonly string[] musicNames = { "battle", "march" };
	const int UILAYER = 5;

	public static void Build(string scene)
	{
		if (scene == "challengeEditor")
			BuildEditor();
		else if (scene == "challengeScreen")
			BuildScreen();
		else if (scene == "challengePlayer")
			BuildPlayer();
	}

	/// <summary>
	/// A challenge's battle: challengePlayer, with the map switcher and the music, before the pieces
	/// of every battle, so that mapInfo sees it and skips the preparation. It spawns the units of the
	/// file itself.
	/// </summary>
	static void BuildPlayer()
	{
		GameObject g = new GameObject("challengePlayer");
		g.SetActive(false);
		challengePlayer cp = g.AddComponent<challengePlayer>();
		cp.switcher = Switcher();
		cp.musics = Musics();
		g.SetActive(true);
		cp.grid = BattleScene.Common(fgm.inst.currentChallenge.challengeName, Vector2.zero);
	}

	/// <summary>
	/// The list of challenges as cards, with the map of the card under the mouse behind them.
	/// </summary>
	static void BuildScreen()
	{
		// In front of the cards, which challengeScreen brings forward to z -80 and above.
		MainCamera().transform.position = new Vector3(0, 0, -100);
		Switcher();

		GameObject root = new GameObject("challengeScreen");
		root.SetActive(false);
		root.AddComponent<AudioSource>();
		challengeScreen cs = root.AddComponent<challengeScreen>();
		cs.newChallengeButton = Obj("newChallengeButton", root.transform, 0, 0);
		cs.newChallengeButton.AddComponent<BoxCollider2D>().size = new Vector2(100, 80);
		Text("newChallengeText", cs.newChallengeButton.transform, 0, 0, "");
		Obj("highlight", cs.newChallengeButton.transform, 0, 0).AddComponent<SpriteRenderer>();
		cs.challengePath = Button("challengePath", root.transform, 0, -110);

		// The card that each challenge is a copy of, kept under an object that stays off.
		Transform holder = Obj("cardTemplate", null, 0, 0).transform;
		holder.gameObject.SetActive(false);
		challengeCard card = Obj("challengeCard", holder, 0, 0).AddComponent<challengeCard>();
		card.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 80);
		card.portrait = Obj("portrait", card.transform, 0, 10).AddComponent<SpriteRenderer>();
		card.highlight = Obj("highlight", card.transform, 0, 0).AddComponent<SpriteRenderer>();
		card.shadow = Obj("shadow", card.transform, 0, 0).AddComponent<SpriteRenderer>();
		card.name = Text("name", card.transform, 0, 30, "");
		card.lastLoc = Text("lastLoc", card.transform, 0, -10, "");
		card.completion = Text("completion", card.transform, 0, -20, "");
		card.time = Text("time", card.transform, 0, -30, "");
		// Delete and edit sit under the card, off its collider, so a click on them doesn't play it.
		card.delete = CardButton("delete", card.transform, -25, out card.deleteHighlight, out card.deleteText);
		card.edit = CardButton("edit", card.transform, 25, out card.editHighlight, out card.editText);
		cs.challengeCardPrefab = card.gameObject;
		root.SetActive(true);
	}

	static SpriteRenderer CardButton(string name, Transform card, float x, out SpriteRenderer highlight, out TextMesh text)
	{
		GameObject g = Obj(name, card, x, -50);
		g.AddComponent<BoxCollider2D>().size = new Vector2(40, 12);
		text = g.AddComponent<TextMesh>();
		text.text = name.ToUpper();
		highlight = Obj("highlight", g.transform, 0, 0).AddComponent<SpriteRenderer>();
		return g.AddComponent<SpriteRenderer>();
	}

	static void BuildEditor()
	{
		EditorCamera();
		UICamera();
		mapSwitcher switcher = Switcher();

		GameObject root = new GameObject("challengeEditor");
		root.SetActive(false);
		challengeEditor ce = root.AddComponent<challengeEditor>();
		ce.switcher = switcher;
		ce.unitPin = Resources.Load<GameObject>("challengeEditor/unitPin");
		ce.saveButton = UIButton("challengeSave", root.transform);
		ce.savePlay = UIButton("saveAndPlay", root.transform);
		ce.cursor = Obj("cursor", root.transform, 0, 0);
		ce.cursor.AddComponent<BoxCollider2D>().size = new Vector2(8, 6);
		ce.noGo = Obj("noGo", ce.cursor.transform, 0, 0);
		ce.noGo.AddComponent<SpriteRenderer>();
		ce.unplayableNotifier = Text("unplayableNotifier", root.transform, 0, 120, "Place a unit of each team to play").gameObject;

		// The unit panel sits at the UI camera's bottom-right corner, the settings at its top-right.
		GameObject unitPanel = UIObj("challengeUnitEditor");
		challengeUnitEditor cue = unitPanel.AddComponent<challengeUnitEditor>();
		cue.typeText = Row("type", unitPanel.transform, 120, out cue.typeDec, out cue.typeInc);
		cue.mobRenderer = Obj("mobRenderer", unitPanel.transform, -110, 60).AddComponent<SpriteRenderer>();
		basicUnitEditor bue = Obj("basicUnitEditor", unitPanel.transform, 0, 0).AddComponent<basicUnitEditor>();
		cue.basics = bue;
		bue.colorButton = Button("colorButton", bue.transform, -110, 105);
		bue.class0 = Row("class0", bue.transform, 90, out bue.class0Decrement, out bue.class0Increment);
		bue.class1 = Row("class1", bue.transform, 75, out bue.class1Decrement, out bue.class1Increment);
		bue.class2 = Row("class2", bue.transform, 60, out bue.class2Decrement, out bue.class2Increment);
		bue.levelNum = Row("level", bue.transform, 45, out bue.levelDecrement, out bue.levelIncrement);
		bue.hpNum = Row("hp", bue.transform, 30, out bue.hpDecrement, out bue.hpIncrement);
		bue.abilityIcons = new SpriteRenderer[4];
		for (int i = 0; i < 4; i++)
			bue.abilityIcons[i] = Obj("abilityIcon" + i, bue.transform, -170 + i * 20, 12).AddComponent<SpriteRenderer>();
		UILayer(unitPanel);

		GameObject settingsPanel = UIObj("challengeSettings");
		challengeSettings cs = settingsPanel.AddComponent<challengeSettings>();
		cs.mapName = Row("map", settingsPanel.transform, -15, out cs.mapDecrement, out cs.mapIncrement);
		cs.musicName = Row("music", settingsPanel.transform, -30, out cs.musicDecrement, out cs.musicIncrement);
		cs.switcher = switcher;
		cs.musics = Musics();
		UILayer(settingsPanel);

		unitPanel.SetActive(true);
		settingsPanel.SetActive(true);
		root.SetActive(true);
	}

	/// <summary>
	/// The main camera, where the map and the units are; its bounds are not kept.
	/// </summary>
	static void EditorCamera()
	{
		GameObject camObj = new GameObject("Main Camera");
		camObj.tag = "MainCamera";
		Camera cam = camObj.AddComponent<Camera>();
		cam.orthographic = true;
		cam.cullingMask = ~(1 << UILAYER);
		camObj.AddComponent<camInBounds>().enabled = false;
		camObj.AddComponent<camScript>();
	}

	/// <summary>
	/// The camera the interface is seen through, with the UI layer as what it hits.
	/// </summary>
	static void UICamera()
	{
		GameObject g = new GameObject("uiCam");
		g.SetActive(false);
		Camera cam = g.AddComponent<Camera>();
		cam.orthographic = true;
		cam.cullingMask = 1 << UILAYER;
		uiCam ui = g.AddComponent<uiCam>();
		ui.deprec = false;
		ui.uiMask = 1 << UILAYER;
		g.SetActive(true);
	}

	/// <summary>
	/// One object per map, named after it, and the cover that hides the switch.
	/// </summary>
	static mapSwitcher Switcher()
	{
		GameObject g = new GameObject("mapSwitcher");
		mapSwitcher ms = g.AddComponent<mapSwitcher>();
		ms.maps = new GameObject[mapNames.Length];
		for (int i = 0; i < mapNames.Length; i++) {
			ms.maps[i] = Obj(mapNames[i], g.transform, 0, 0);
			ms.maps[i].SetActive(false);
		}
		ms.cover = Obj("cover", g.transform, 0, 0).AddComponent<SpriteRenderer>();
		ms.cover.color = Color.black;
		return ms;
	}

	/// <summary>
	/// A music object per track, off until it is picked: a musicPlayer with its two sources.
	/// </summary>
	static GameObject[] Musics()
	{
		GameObject[] musics = new GameObject[musicNames.Length];
		for (int i = 0; i < musics.Length; i++) {
			GameObject g = new GameObject(musicNames[i]);
			g.SetActive(false);
			musicPlayer mp = g.AddComponent<musicPlayer>();
			mp.song = Resources.Load<AudioClip>("Music/" + musicNames[i]);
			mp.audOne = Obj("audOne", g.transform, 0, 0).AddComponent<AudioSource>();
			mp.audTwo = Obj("audTwo", g.transform, 0, 0).AddComponent<AudioSource>();
			musics[i] = g;
		}
		return musics;
	}

	static GameObject UIObj(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		g.transform.position = new Vector3(0, 0, -400);
		return g;
	}

	/// <summary>
	/// A sprite with a collider on the UI layer, clicked through the UI camera.
	/// </summary>
	static SpriteRenderer UIButton(string name, Transform parent)
	{
		GameObject g = Obj(name, parent, 0, 0);
		g.layer = UILAYER;
		g.AddComponent<BoxCollider2D>().size = new Vector2(60, 14);
		return g.AddComponent<SpriteRenderer>();
	}

	/// <summary>
	/// A value between its down and up buttons, named NAMEDecrement and NAMEIncrement.
	/// </summary>
	static TextMesh Row(string name, Transform parent, float y, out menuButton dec, out menuButton inc)
	{
		dec = Button(name + "Decrement", parent, -170, y);
		inc = Button(name + "Increment", parent, -50, y);
		return Text(name, parent, -110, y, "");
	}

	static void UILayer(GameObject root)
	{
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			t.gameObject.layer = UILAYER;
	}
}
