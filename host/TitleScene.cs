// Builds what the title scene ("newTitle") needs from the game's own classes, in place of the scene
// file that was never part of this repository: the main camera, Cleanup (which makes fgm), the
// persistent loading fader, and the title menu with its panels, buttons and texts.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every object here is placed by local position under its parent through Obj. Build adds a new
/// camera and a new Cleanup on each call, so it belongs once per load of the scene.
/// </summary>
public static class TitleScene
{
	// Panels sit this far apart, so only the one under the camera is on the screen.
	const float PANELGAP = 400;
	/// <summary>
	/// This layer is given to the loading screen's cover and icon and is also its camera's culling
	/// mask. 31 is the last of Unity's 32 layers, so 1 &lt;&lt; 31 is still a valid mask, though it
	/// is negative as an int.
	/// </summary>
	const int LOADINGLAYER = 31;

	public static void Build()
	{
		MainCamera();

		new GameObject("Cleanup").AddComponent<Cleanup>();

		// The loading screen is made only while loadingScreen.inst is null, so a screen that
		// already exists is reused rather than doubled.
		if (loadingScreen.inst == null)
			BuildLoadingScreen();

		GameObject root = new GameObject("TitleMenu");
		// The root stays inactive while it is filled, so no component under it gets Awake or
		// OnEnable before its fields are set. The SetActive(true) at the end wakes them all
		// together.
		root.SetActive(false);
		TitleMenu tm = root.AddComponent<TitleMenu>();
		string[] panelNames = { "splash", "main", "campaign", "newGame", "loadGame", "challenge", "development" };
		tm.menus = new GameObject[panelNames.Length];
		// Splash (index 0) has no back button, so backButtons[i - 1] belongs to menus[i]. For
		// example, the newGame panel at i = 3 gets backButtons[2].
		tm.backButtons = new menuButton[panelNames.Length - 1];
		for (int i = 0; i < panelNames.Length; i++) {
			// Panel i sits at x = i * PANELGAP, so splash is at 0 and loadGame (i = 4) is at 1600.
			tm.menus[i] = Obj(panelNames[i], root.transform, i * PANELGAP, 0);
			if (i > 0)
				tm.backButtons[i - 1] = Button(panelNames[i] + "_backBtn", tm.menus[i].transform, -150, -110);
		}
		// Both backgrounds hang from the root at the origin, outside every panel, and get no
		// sprite here.
		tm.mainBG = Obj("mainBG", root.transform, 0, 0).AddComponent<SpriteRenderer>();
		tm.eyeBG = Obj("eyeBG", root.transform, 0, 0).AddComponent<SpriteRenderer>();

		Text("pressAnyKey", tm.menus[0].transform, 0, -60, "Press any key");

		Transform main = tm.menus[1].transform;
		// The main buttons step 30 apart, from 60 down to -60, so their 14-high colliders never
		// touch.
		tm.main_campaignBtn = Button("main_campaignBtn", main, 0, 60);
		tm.main_multiplayerBtn = Button("main_multiplayerBtn", main, 0, 30);
		tm.main_challengeBtn = Button("main_challengeBtn", main, 0, 0);
		tm.main_settingsBtn = Button("main_settingsBtn", main, 0, -30);
		tm.main_quitBtn = Button("main_quitBtn", main, 0, -60);

		TitleMenu_CampaignMenu campaign = tm.menus[2].AddComponent<TitleMenu_CampaignMenu>();
		campaign.newGameButton = Button("newGameButton", campaign.transform, 0, 40);
		campaign.loadGameButton = Button("loadGameButton", campaign.transform, 0, 0);
		campaign.loadGameUnavailable = Text("loadGameUnavailable", campaign.transform, 0, -10, "No saved games").gameObject;
		campaign.devButton = Button("devButton", campaign.transform, 0, -40);

		TitleMenu_NewGameMenu newGame = tm.menus[3].AddComponent<TitleMenu_NewGameMenu>();
		newGame.nameEntryBtn = Button("nameEntryBtn", newGame.transform, 0, 60);
		newGame.nameEntryText = Text("nameEntryText", newGame.transform, 0, 40, "");
		// skip2 and skip3 are children of skipHolder, so deactivating or moving the holder hides
		// or moves both at once.
		newGame.skipHolder = Obj("skipHolder", newGame.transform, 0, 0);
		// start and startUnavailable share the position (0, 10), so their colliders lie exactly on
		// top of each other.
		newGame.start = Button("start", newGame.transform, 0, 10);
		newGame.skip2 = Button("skip2", newGame.skipHolder.transform, 0, -20);
		newGame.skip3 = Button("skip3", newGame.skipHolder.transform, 0, -50);
		newGame.startUnavailable = Button("startUnavailable", newGame.transform, 0, 10);

		TitleMenu_LoadGameMenu load = tm.menus[4].AddComponent<TitleMenu_LoadGameMenu>();
		load.gameObject.AddComponent<Shaker>();
		// The slots form two columns of three: the regular ones at x -80 and the older ones at 80.
		// Both columns get faces rather than edit buttons.
		load.regButtons = SaveSlots("loadSlot", load.transform, -80, false);
		load.deprecButtons = SaveSlots("oldSlot", load.transform, 80, false);
		load.upBtn = Button("loadUpBtn", load.transform, 150, 60);
		load.downBtn = Button("loadDownBtn", load.transform, 150, -60);
		load.pageDisplay = Text("loadPage", load.transform, 150, 0, "");
		load.deleteBtn = Button("loadDeleteBtn", load.transform, 150, -90);
		// This is an empty child named X, with no component of its own.
		Obj("X", load.deleteBtn.transform, 0, 0);
		load.deleteConfirmation = Text("loadDeleteConfirmation", load.transform, 0, 0, "Delete this save?").gameObject;
		load.folderBtn = Button("loadFolderBtn", load.transform, 150, -110);
		// The load menu gets clips loaded right now, which are null if the resource is missing, as
		// Resources.Load gives. The challenge menu below gets only the path strings.
		load.loadSound = Resources.Load<AudioClip>("sounds/goToBattle");
		load.loadSound2 = Resources.Load<AudioClip>("sounds/spotted_friendly");

		TitleMenu_ChallengeMenu challenge = tm.menus[5].AddComponent<TitleMenu_ChallengeMenu>();
		challenge.gameObject.AddComponent<Shaker>();
		// The challenge slots are one column at x 0. With edit true, each carries an EditBtn and a
		// menuMouseOver instead of a face.
		challenge.regButtons = SaveSlots("challengeSlot", challenge.transform, 0, true);
		challenge.upBtn = Button("challengeUpBtn", challenge.transform, 150, 60);
		challenge.downBtn = Button("challengeDownBtn", challenge.transform, 150, -60);
		challenge.pageDisplay = Text("challengePage", challenge.transform, 150, 0, "");
		challenge.deleteBtn = Button("challengeDeleteBtn", challenge.transform, 150, -90);
		Obj("X", challenge.deleteBtn.transform, 0, 0);
		challenge.deleteConfirmation = Text("challengeDeleteConfirmation", challenge.transform, 0, 0, "Delete this challenge?").gameObject;
		challenge.createBtn = Button("challengeCreateBtn", challenge.transform, -80, -90);
		menuButton field = Button("challengeNameField", challenge.transform, -80, -60);
		// The name field is an ordinary button that also gets a menuTextField. myText is a UI Text
		// added to the same object, beside the TextMesh that Button gave it. The character count
		// sits 60 to its right.
		challenge.createTextField = field.gameObject.AddComponent<menuTextField>();
		challenge.createTextField.myText = field.gameObject.AddComponent<Text>();
		challenge.createTextField.characterCount = Text("challengeNameCount", field.transform, 60, 0, "");
		challenge.folderButton = Button("challengeFolderBtn", challenge.transform, 150, -110);
		challenge.loadSound = "sounds/goToBattle";
		challenge.loadSound2 = "sounds/spotted_friendly";

		TitleMenu_DevelopmentInfo dev = tm.menus[6].AddComponent<TitleMenu_DevelopmentInfo>();
		// Both cards sit at (0, 20), on top of each other, flanked by the left and right buttons
		// at x -120 and 120.
		dev.cards = new GameObject[] {
			Text("About", dev.transform, 0, 20, "This build is still in development.").gameObject,
			Text("Feedback", dev.transform, 0, 20, "Send us what you think.").gameObject
		};
		dev.leftBtn = Button("devLeftBtn", dev.transform, -120, 20);
		dev.leftBtn.gameObject.AddComponent<menuMouseOver>();
		dev.rightBtn = Button("devRightBtn", dev.transform, 120, 20);
		dev.rightBtn.gameObject.AddComponent<menuMouseOver>();
		dev.feedbackBtn = Button("feedbackBtn", dev.transform, 0, -40);

		GameObject music = Obj("titleMusic", root.transform, 0, 0);
		music.AddComponent<AudioSource>();
		music.AddComponent<TitleMenu_Music>();
		GameObject player = Obj("titleMusicPlayer", root.transform, 0, 0);
		player.AddComponent<AudioSource>();
		TitleMusicPlayer tmp = player.AddComponent<TitleMusicPlayer>();
		// The list holds a single song, titled "Title" with filename "title".
		tmp.songs = new TitleMusicPlayer.TitleFilePair[] { new TitleMusicPlayer.TitleFilePair { title = "Title", filename = "title" } };
		tmp.songTitle = Text("songTitle", player.transform, 0, -125, "");
		// Pause and play share (100, -125), with back 20 units to the left and forward 20 units to
		// the right.
		tmp.pauseBtn = Button("musicPauseBtn", player.transform, 100, -125);
		tmp.playBtn = Button("musicPlayBtn", player.transform, 100, -125);
		tmp.backBtn = Button("musicBackBtn", player.transform, 80, -125);
		tmp.fwdBtn = Button("musicFwdBtn", player.transform, 120, -125);

		// Every component under the root wakes here, now that all its fields are filled.
		root.SetActive(true);
	}

	/// <summary>
	/// As with the menu root, this object stays inactive while its camera, loadingScreen and
	/// sprites are set, and it is switched on last.
	/// </summary>
	public static void BuildLoadingScreen()
	{
		GameObject g = new GameObject("loadingScreen");
		g.SetActive(false);
		g.transform.position = new Vector3(0, 0, -500);
		Camera cam = g.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 135;
		// It draws only its cover and icon, on a layer of their own (no code names it), not the world around the origin.
		cam.cullingMask = 1 << LOADINGLAYER;
		loadingScreen ls = g.AddComponent<loadingScreen>();
		ls.cover = Obj("cover", g.transform, 0, 0).AddComponent<SpriteRenderer>();
		// The cover starts as black with alpha 0, so it is fully transparent.
		ls.cover.color = new Color(0, 0, 0, 0);
		ls.icon = Obj("icon", g.transform, 0, 0).AddComponent<SpriteRenderer>();
		// The chained assignment puts both sprites on the one layer the camera's mask lets
		// through.
		ls.cover.gameObject.layer = ls.icon.gameObject.layer = LOADINGLAYER;
		g.SetActive(true);
	}

	/// <summary>
	/// Three slots of a save list, each a button with the texts (and face) that the list fills in.
	/// </summary>
	static menuButton[] SaveSlots(string name, Transform parent, float x, bool edit)
	{
		menuButton[] slots = new menuButton[3];
		for (int i = 0; i < slots.Length; i++) {
			// Slot i sits at y = 60 - i * 40, giving 60, 20 and -20, with names such as loadSlot0
			// to loadSlot2.
			menuButton mb = Button(name + i, parent, x, 60 - i * 40);
			Text("Save Name", mb.transform, 0, 6, "");
			Text("Last Location", mb.transform, 0, -6, "");
			Text("Time", mb.transform, 40, 0, "");
			if (edit) {
				// The edit button is renamed EditBtn after Button has already set its label. Its
				// TextMesh therefore still reads the first name, such as challengeSlot0_edit.
				Button(name + i + "_edit", mb.transform, 70, 0).name = "EditBtn";
				mb.gameObject.AddComponent<menuMouseOver>();
			} else {
				// Slots without edit get a Face child carrying a UI Image instead.
				Obj("Face", mb.transform, -40, 0).AddComponent<Image>();
			}
			slots[i] = mb;
		}
		return slots;
	}

	/// <summary>
	/// The main camera that the scenes' objects are seen and clicked through.
	/// </summary>
	public static Camera MainCamera()
	{
		GameObject camObj = new GameObject("Main Camera");
		// The MainCamera tag is what Camera.main looks for.
		camObj.tag = "MainCamera";
		// At z -10 the camera sits in front of the menu objects, which are all placed at z 0.
		// orthographicSize 135 shows 270 world units from top to bottom.
		camObj.transform.position = new Vector3(0, 0, -10);
		Camera cam = camObj.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 135;
		return cam;
	}

	public static GameObject Obj(string name, Transform parent, float x, float y)
	{
		GameObject g = new GameObject(name);
		// With worldPositionStays false, the given coordinates stay local to the parent, and a
		// null parent makes a root object. z is always 0.
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	public static TextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		TextMesh t = Obj(name, parent, x, y).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// A button: a sprite, a collider to be clicked and a text that says what it does.
	/// </summary>
	public static menuButton Button(string name, Transform parent, float x, float y)
	{
		GameObject g = Obj(name, parent, x, y);
		SpriteRenderer sr = g.AddComponent<SpriteRenderer>();
		// Every button gets the same 60 by 14 collider in local units, whatever its label says.
		g.AddComponent<BoxCollider2D>().size = new Vector2(60, 14);
		TextMesh t = g.AddComponent<TextMesh>();
		// The visible label is the object's own name, such as main_quitBtn.
		t.text = name;
		// menuButton is added before its arrays are filled. Under the inactive root it cannot wake
		// until sprites and texts are set.
		menuButton mb = g.AddComponent<menuButton>();
		mb.sprites = new SpriteRenderer[] { sr };
		mb.texts = new TextMesh[] { t };
		return mb;
	}
}
