// The menus a player manages the party with between battles, as the map's scene held them, built from the game's own
// classes with only the fields their code reads: the party menu's further parts (its system entries, the main
// character's abilities, the promotion panel, the caravan's inventory), the totem powers, the shop with its button,
// the dream visions and the help notes. Each reads the loaded save, so they are built into scenes that have one; the
// button strip that opens them is persistent, on the fgm prefab. Totems() and Helps() serve battle preparation too.
// Chosen plainly, as no file names them: the shop (at Nochwood, kept by Olin, once he is saved), its stock and
// greetings, the visions, the tips' words, the totem tree's links and where everything stands.
using System.Collections.Generic;
using UnityEngine;

public static class MapMenus
{
	public static readonly string[] POWERS = { "surge", "fortify", "twilight", "restoration" };

	/// <summary>
	/// The map's menus: the party menu, the totems, the shop at its location, the visions and the help notes.
	/// </summary>
	public static void Build(currentMap map)
	{
		PartyMenuPiece.Build(false);
		Totems();
		Helps();
		Shop(map);
		Dreams();
	}

	public static T Part<T>(string name, Transform parent, float x, float y) where T : Component
	{
		return TitleScene.Obj(name, parent, x, y).AddComponent<T>();
	}

	static readOut Read(string name, Transform parent, float x, float y)
	{
		return TitleScene.Text(name, parent, x, y, "").gameObject.AddComponent<readOut>();
	}

	static menuButton Button(string name, Transform parent, float x, float y, Camera cam, float w = 60, float h = 14)
	{
		menuButton mb = TitleScene.Button(name, parent, x, y);
		mb.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
		mb.overrideCam = cam;
		return mb;
	}

	/// <summary>
	/// A menu's own camera, drawn over the map's: its menu stands around it, far from the map.
	/// </summary>
	static Camera Cam(string name, Transform parent, float y, float depth)
	{
		Camera cam = TitleScene.Obj(name, parent, 0, y).AddComponent<Camera>();
		cam.transform.localPosition += new Vector3(0, 0, -10);
		cam.orthographic = true;
		cam.orthographicSize = 135;
		cam.depth = depth;
		return cam;
	}

	static itemDisplay ItemDisplay(string name, Transform parent, float x, float y)
	{
		itemDisplay d = Part<SpriteRenderer>(name, parent, x, y).gameObject.AddComponent<itemDisplay>();
		d.boxRend = d.GetComponent<SpriteRenderer>();
		d.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
		d.nameMesh = TitleScene.Text("name", d.transform, 0, -12, "");
		d.descMesh = TitleScene.Text("desc", d.transform, 0, -20, "");
		d.imageRend = Part<SpriteRenderer>("image", d.transform, 0, 0);
		return d;
	}

	static manDrawer Drawer(string name, Transform parent, float x, float y)
	{
		return Part<manDrawer>(name, parent, x, y);
	}

	/// <summary>
	/// The party menu's parts past its lists: the save, load and title entries (partySystemMenu), the main
	/// character's abilities, the promotion panel and the caravan's inventory.
	/// </summary>
	public static void PartyParts(partyMenu pm)
	{
		Transform root = pm.transform;
		partySystemMenu sys = Part<partySystemMenu>("partySystemMenu", root, -205, 0);
		sys.buttons = new menuButton[] { Button("partySave", sys.transform, 0, 125, pm.cam), Button("partyLoad", sys.transform, 0, 110, pm.cam), Button("partyTitle", sys.transform, 0, 95, pm.cam) };
		sys.location = Read("location", sys.transform, 0, -100).GetComponent<TextMesh>();
		sys.time = Read("time", sys.transform, 0, -110).GetComponent<TextMesh>();

		// The abilities of the member shown: under the item lists, which the menu switches on once they are filled.
		pm.allItemStuff.SetActive(false);
		PartyMenuMainCharAbilities abs = Part<PartyMenuMainCharAbilities>("abilities", pm.allItemStuff.transform, -234, -45);
		abs.mainChar = pm.mainChar;
		abs.partyMenuItemDisplay = pm.selectedItem;
		abs.abilityBtns = new menuButton[4];
		for (int i = 0; i < 4; i++) {
			abs.abilityBtns[i] = Button("ability" + i, abs.transform, 16 * i, 0, pm.cam, 14, 14);
			Part<SpriteRenderer>("Overlay", abs.abilityBtns[i].transform, 0, 0);
		}
		// The hovered ability's tip (UI_AbilityCastInfo in party menu mode), above the ability buttons.
		UI_AbilityCastInfo tip = Part<UI_AbilityCastInfo>("abilityTip", abs.transform, 24, 40);
		tip.partyMenu = true;
		tip.bg = Part<SpriteRenderer>("bg", tip.transform, 0, 0);
		tip.bg.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(130, 60);
		tip.display = AbilityDisplay("display", tip.transform, -50, 15);
		tip.actualDamageNumber = TitleScene.Text("tipDamage", tip.transform, 40, -20, "");
		tip.firingMode = TitleScene.Text("tipFiringMode", tip.transform, 40, -10, "");

		RankUp(pm, pm.classUpgrade);
		Caravan(pm);
	}

	/// <summary>
	/// The promotion panel (rankUpScreen): the three jobs a member may rank up to, the chosen job's stats and ability,
	/// and the button that promotes.
	/// </summary>
	static void RankUp(partyMenu pm, rankUpScreen up)
	{
		Transform u = up.transform;
		up.parent = pm;
		up.overrideCam = pm.cam;
		pm.cam.gameObject.AddComponent<CamCanRumble>();
		up.choices = new manButton[3];
		for (int i = 0; i < 3; i++) {
			manButton mb = Part<manButton>("promotion" + i, u, 30 + 50 * i, 15);
			mb.drawer = Drawer("drawer", mb.transform, 0, 0);
			mb.front = Part<SpriteRenderer>("front", mb.transform, 0, 0);
			mb.back = Part<SpriteRenderer>("back", mb.transform, 0, 0);
			mb.col = mb.gameObject.AddComponent<BoxCollider2D>();
			((BoxCollider2D)mb.col).size = new Vector2(30, 30);
			mb.overrideCam = pm.cam;
			up.choices[i] = mb;
		}
		up.current = Drawer("current", u, -20, 15);
		up.classUpDrawer = Drawer("classUpDrawer", u, 80, -60);
		up.newAbility = Part<SpriteRenderer>("newAbility", u, 40, -60);
		up.jobTitle = Read("jobTitle", u, 80, 45);
		up.abilityName = Read("abilityName", u, 80, -45);
		up.abilityDescription = Read("abilityDescription", u, 80, -55);
		up.bigPromotion = TitleScene.Text("bigPromotion", u, 80, 60, "");
		up.promoteFire = Part<ParticleSystem>("promoteFire", u, 80, 60);
		up.clickToPromote = Button("clickToPromote", u, 80, -20, pm.cam);
		up.statViewer = Part<levelUpValueViewer>("statViewer", u, 190, 20);
		foreach (string stat in new string[] { "vitStats", "strStats", "defStats", "spdStats", "rngStats" })
			TitleScene.Text(stat, up.statViewer.transform, 0, 0, "");

		up.abDisplay = AbilityDisplay("abDisplay", u, 150, -80);
	}

	/// <summary>
	/// An ability's panel (abilityDisplay): icon, name, description and the lower half with damage, cooldown, hits and
	/// firing modes.
	/// </summary>
	static abilityDisplay AbilityDisplay(string name, Transform parent, float x, float y)
	{
		abilityDisplay ad = Part<abilityDisplay>(name, parent, x, y);
		ad.icon = Part<SpriteRenderer>("icon", ad.transform, 0, 0);
		ad.nameText = Read("name", ad.transform, 20, 0);
		ad.description = Read("description", ad.transform, 20, -10);
		ad.lowerHalf = TitleScene.Obj("lowerHalf", ad.transform, 0, -20);
		Transform low = ad.lowerHalf.transform;
		ad.moveAfterCast = TitleScene.Obj("moveAfterCast", low, 0, 0);
		ad.actAfterCast = TitleScene.Obj("actAfterCast", low, 10, 0);
		ad.dmgParent = TitleScene.Obj("dmg", low, 20, 0);
		ad.cdParent = TitleScene.Obj("cd", low, 40, 0);
		ad.dmgNum = TitleScene.Text("dmgNum", ad.dmgParent.transform, 0, 0, "");
		ad.cdNum = TitleScene.Text("cdNum", ad.cdParent.transform, 0, 0, "");
		ad.xNum = TitleScene.Text("xNum", low, 60, 0, "");
		ad.infinSymbol = Part<SpriteRenderer>("infinity", low, 60, 0);
		ad.auto = TitleScene.Text("auto", low, 0, -10, "AUTO");
		ad.manual = TitleScene.Text("manual", low, 20, -10, "MANUAL");
		ad.adjusted = TitleScene.Text("adjusted", low, 40, -10, "ADJUSTED");
		return ad;
	}

	/// <summary>
	/// The caravan's inventory (caravanMenu), seen through the party menu's camera at the menu's right edge and
	/// bottom: five items, the party to pick from (caravan_characterDisplay, whose row of copies stands at the bottom
	/// right, clear of the card and of the map's button strip) and the picked member's card. A right click on an item
	/// equips the picked member; one on the card's item sends it back.
	/// </summary>
	static void Caravan(partyMenu pm)
	{
		GameObject g = TitleScene.Obj("caravanMenu", pm.transform, 0, 0);
		caravanMenu cm = g.AddComponent<caravanMenu>();
		cm.caravanCam = pm.cam;
		cm.list = TitleScene.Obj("list", g.transform, 0, 0);
		cm.firstItemMarker = TitleScene.Obj("firstItem", cm.list.transform, 225, 110);
		cm.selectedDisplay = ItemDisplay("caravanSelected", g.transform, 225, -20);

		caravan_characterDisplay cd = Part<caravan_characterDisplay>("caravanParty", g.transform, 248, 20);
		cd.parent = cm;
		cd.selector = Part<SpriteRenderer>("selector", cd.transform, 0, 0);
		cd.highlighter = Part<SpriteRenderer>("highlighter", cd.transform, 0, 0);
		cd.flashScreen = Part<SpriteRenderer>("flashScreen", cd.transform, 0, 0);
		// The drawer copied per member, kept off the scene's objects.
		GameObject holder = TitleScene.Obj("templates", g.transform, 0, 0);
		holder.SetActive(false);
		cd.mandrawprefab = Drawer("caravanMember", holder.transform, 0, 0).gameObject;
		cd.mandrawprefab.AddComponent<BoxCollider2D>().size = new Vector2(16, 24);
		characterCard card = Part<characterCard>("caravanCard", g.transform, 0, -118);
		card.name = TitleScene.Text("name", card.transform, -20, 6, "");
		card.level = TitleScene.Text("level", card.transform, -20, -2, "");
		card.job = TitleScene.Text("job", card.transform, -20, -10, "");
		card.characterRenderer = Part<SpriteRenderer>("face", card.transform, -40, 0);
		card.weaponDisplay = ItemDisplay("caravanWeapon", card.transform, 30, 0);
		card.accessoryDisplay = ItemDisplay("caravanAccessory", card.transform, 55, 0);
		card.consumableDisplay = ItemDisplay("caravanConsumable", card.transform, 80, 0);
		cd.selected = card;
		cm.charDisplay = cd;
	}

	/// <summary>
	/// The totem menu (TotemMenu) with its tree of powers (TotemPowerButtons, a button per power named after it), the
	/// three equip slots and the cost panel; opened by the totem button of the map's strip or of battle preparation.
	/// </summary>
	public static TotemMenu Totems()
	{
		GameObject root = new GameObject("TotemMenu");
		root.SetActive(false);
		root.transform.position = new Vector3(0, 6000, 0);
		TotemMenu tm = root.AddComponent<TotemMenu>();
		tm.cam = Cam("totemCam", root.transform, 0, 8);
		tm.cam.gameObject.AddComponent<CamCanRumble>();

		// The powers before the slots: an equipped slot takes its power's name, and the power's button comes first. They
		// stand in the lower half, clear of the tip box, since the totem menu's own tips show as it opens.
		TotemPowerButtons tree = Part<TotemPowerButtons>("TotemPowerButtons", root.transform, -90, -40);
		tree.lineObj = Part<LineRenderer>("line", tree.transform, 0, 0).gameObject;
		tree.flashingBorder = Part<SpriteRenderer>("flashingBorder", root.transform, 0, 400).gameObject;
		tree.buyColor = new Color(1, 0.9f, 0.5f, 1);
		tree.obtainedColor = Color.white;
		tree.unavailableColor = new Color(0.5f, 0.5f, 0.5f, 1);
		tree.links = new TotemPowerButtons.Link[] { Link("surge", "fortify"), Link("surge", "twilight"), Link("fortify", "restoration") };
		Vector2[] at = { new Vector2(0, 0), new Vector2(70, 30), new Vector2(70, -30), new Vector2(140, 30) };
		for (int i = 0; i < POWERS.Length; i++) {
			menuButton mb = Button(POWERS[i], tree.transform, at[i].x, at[i].y, tm.cam, 50, 20);
			mb.gameObject.AddComponent<menuMouseOver>();
			foreach (string part in new string[] { "Dark BG", "Foreground", "Power" })
				Part<SpriteRenderer>(part, mb.transform, 0, 0);
		}
		tm.buttons = tree;

		tm.totemName = Read("totemName", root.transform, -60, 110);
		tm.totemDescs = new readOut[] { Read("totemDesc0", root.transform, -60, 98), Read("totemDesc1", root.transform, -60, 88) };
		tm.particles = Part<ParticleSystem>("unlockParticles", root.transform, 0, 0);
		tm.selectParticles = Part<ParticleSystem>("equipParticles", root.transform, 0, 0);
		tm.equipped = new TotemPowerButtonMenu[3];
		tm.equipBlocked = new SpriteRenderer[3];
		tm.equipShines = new ParticleSystem[3];
		for (int i = 0; i < 3; i++) {
			menuButton slot = Button("equipped" + i, root.transform, 190, 60 - 30 * i, tm.cam, 40, 20);
			Part<SpriteRenderer>("Power", slot.transform, 0, 0);
			Part<SpriteRenderer>("Power2", slot.transform, 0, 0);
			tm.equipped[i] = slot.gameObject.AddComponent<TotemPowerButtonMenu>();
			tm.equipBlocked[i] = Part<SpriteRenderer>("equipBlocked" + i, root.transform, 190, 60 - 30 * i);
			tm.equipShines[i] = Part<ParticleSystem>("equipShine" + i, root.transform, 190, 60 - 30 * i);
		}
		tm.equipNum = TitleScene.Text("equipNum", root.transform, 190, 90, "");
		tm.costHolder = TitleScene.Obj("costHolder", root.transform, -60, 75);
		TitleScene.Text("RedCost", tm.costHolder.transform, 0, 0, "");
		TitleScene.Text("GoldCost", tm.costHolder.transform, 20, 0, "");
		TitleScene.Text("BlueCost", tm.costHolder.transform, 40, 0, "");
		root.SetActive(true);
		return tm;
	}

	static TotemPowerButtons.Link Link(string a, string b)
	{
		TotemPowerButtons.Link l = new TotemPowerButtons.Link();
		l.a = a;
		l.b = b;
		return l;
	}

	/// <summary>
	/// The help notes that read the save: Help_Totems (on the map once a totem is held, in the totem menu, in battle
	/// with a power equipped) and Help_Promotions (in a peaceful area or a battle once a member may be promoted).
	/// </summary>
	public static void Helps()
	{
		GameObject g = new GameObject("help");
		Help_Totems ht = g.AddComponent<Help_Totems>();
		ht.tips_totems = Tips("Totems", "A totem lends you its powers in battle.");
		ht.tips_menu = Tips("Totem Powers", "Double-click a power to equip it.", "Totem Powers", "Each totem held opens a slot.");
		ht.tips_inbattle = Tips("Totem Powers", "Your equipped powers wait in the corner.");
		g.AddComponent<Help_Promotions>().tips_promotions = Tips("Promotions", "A member may be promoted in the party menu.");
	}

	static List<Tooltip.Tip> Tips(params string[] titlesAndTexts)
	{
		List<Tooltip.Tip> tips = new List<Tooltip.Tip>();
		for (int i = 0; i + 1 < titlesAndTexts.Length; i += 2)
			tips.Add(new Tooltip.Tip(titlesAndTexts[i], titlesAndTexts[i + 1]));
		return tips;
	}

	/// <summary>
	/// The shop (buy only) with its camera, and on the map its button (shopButton), shown while the avatar stands at a
	/// location that shopLocation lists. routine_doShop opens the same shop from a cutscene.
	/// </summary>
	public static shop Shop(currentMap map)
	{
		GameObject root = new GameObject("shop");
		root.SetActive(false);
		root.transform.position = new Vector3(3000, 0, 0);
		shop s = root.AddComponent<shop>();
		// Where the shop keeps it while closed: 700 above its place.
		s.cam = Cam("shopCam", root.transform, 697, 9);
		s.keeperNameText = TitleScene.Text("keeperName", root.transform, -150, 100, "");
		s.dialogue = Read("shopDialogue", root.transform, -60, 100);
		GameObject speaker = TitleScene.Obj("shopkeeper", root.transform, -180, 60);
		speaker.AddComponent<SpriteRenderer>();
		s.speaker = speaker.AddComponent<dialogue_speaker>();
		s.itemButtons = new menuButton[5];
		s.itemNums = new TextMesh[5];
		for (int i = 0; i < 5; i++) {
			s.itemButtons[i] = Button("shopItem" + i, root.transform, -100 + 50 * i, 30, s.cam, 40, 30);
			s.itemNums[i] = TitleScene.Text("count", s.itemButtons[i].transform, 15, -12, "");
		}
		s.currentItemDisplay = ItemDisplay("shopItemDisplay", root.transform, 0, -40);
		s.currentItemDisplay.silver = TitleScene.Text("price", s.currentItemDisplay.transform, 40, 0, "");
		s.silver = TitleScene.Text("shopSilver", root.transform, 150, 100, "");
		s.silverIcon = TitleScene.Text("shopSilverIcon", root.transform, 135, 100, "");
		s.bg = Part<SpriteRenderer>("shopBg", root.transform, 0, 0);
		s.closeButton = Part<SpriteRenderer>("shopClose", root.transform, 170, -110).gameObject.AddComponent<button>();
		s.closeButton.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(50, 14);
		s.closeButton.gameObject.AddComponent<TextMesh>().text = "CLOSE";
		s.closeButton.overrideCam = s.cam;
		root.SetActive(true);

		GameObject nochwood = GameObject.Find("nochwood");
		if (map == null || nochwood == null)
			return s;
		GameObject b = TitleScene.Obj("shopButton", map.transform, 150, -115);
		b.AddComponent<SpriteRenderer>();
		b.AddComponent<BoxCollider2D>().size = new Vector2(40, 16);
		b.AddComponent<shopButton>();
		shopLocation.inst.locations = new worldMapNode[] { nochwood.GetComponent<mapLocation>() };
		shop.shopState state = new shop.shopState();
		state.ID = 1;
		state.shopkeeper = flamChar.Olin;
		state.greetings = new string[] { "Welcome. Take your time.", "Back again? Have a look." };
		state.conditions = new string[0];
		keyValPair saved = new keyValPair();
		saved.key = "sidechar_olin";
		saved.value = "saved";
		state.requirements = new keyValPair[] { saved };
		string[] stock = { "longsword", "longbow", "woodshield", "vulnerary", "earthshaker" };
		int[] costs = { 60, 60, 30, 15, 200 };
		for (int i = 0; i < 5; i++) {
			state.items[i] = new shop.shopItem();
			state.items[i].itemName = stock[i];
			state.items[i].cost = costs[i];
		}
		state.items[4].numAvailable = 1;
		shopLocation.inst.shopStates = new shop.shopState[] { state };
		return s;
	}

	/// <summary>
	/// The dream visions (DreamMenu): a button on the map opens them; a vision shows once the save holds the fact
	/// VisionUnlocked_&lt;name&gt;, and a click on it loads its battle. A locked one shows a placeholder in its place.
	/// </summary>
	static void Dreams()
	{
		GameObject root = new GameObject("DreamMenu");
		root.SetActive(false);
		root.AddComponent<AudioSource>();
		DreamMenu dm = root.AddComponent<DreamMenu>();
		dm.button = Button("dreamButton", root.transform, -165, -115, null, 50, 14);
		dm.mask = Part<SpriteMask>("mask", root.transform, 0, 0);
		// The visions stand far off, seen through their own camera, in a column at its left edge.
		GameObject view = TitleScene.Obj("visions", root.transform, -3000, 0);
		dm.cam = Cam("dreamCam", view.transform, 0, 7);
		dm.selector = Part<LineRenderer>("selector", view.transform, 0, 0);
		dm.selectorText = Read("visionName", dm.selector.transform, 0, 10);
		dm.selectorTextAbb = Read("visionAbb", dm.selector.transform, 0, 0);
		dm.unavailableVisionObj = Part<SpriteRenderer>("unavailableVision", view.transform, 0, 300).gameObject;
		string[,] visions = { { "Forest Edge", "FE", "forestEdge" }, { "Abandoned Tower", "AT", "abandonedTower" }, { "Crossing", "CR", "crossing" } };
		dm.visions = new List<DreamMenu.Vision>();
		for (int i = 0; i < visions.GetLength(0); i++) {
			DreamMenu.Vision v = new DreamMenu.Vision();
			v.name = visions[i, 0];
			v.abName = visions[i, 1];
			v.levelString = visions[i, 2];
			v.button = Button("vision" + v.abName, view.transform, -200, 60 - 40 * i, dm.cam, 30, 30);
			dm.visions.Add(v);
		}
		root.SetActive(true);
	}
}
