// The party menu as a scene holds it (the map's, and battle preparation's where the player drafts the party): the
// partyMenu with its own camera, the main character panel, a character button and an item button that it copies per
// member and item, the slot highlights, the sort buttons and the item details, with only the fields its code reads.
// It reads the current save every frame, so it is built into scenes that have one, never onto fgm.
using UnityEngine;

public static class PartyMenuPiece
{
	// Far from the battlefield and the other menus; the menu's own camera looks at it.
	static readonly Vector3 AT = new Vector3(0, -3000, 0);

	public static partyMenu Build(bool preparation)
	{
		GameObject root = new GameObject("partyMenu");
		root.SetActive(false);
		root.transform.position = AT;
		partyMenu pm = root.AddComponent<partyMenu>();
		pm.preparationMenu = preparation;
		GameObject camObj = TitleScene.Obj("cam", root.transform, 0, 0);
		camObj.transform.localPosition = new Vector3(0, 0, -10);
		pm.cam = camObj.AddComponent<Camera>();
		pm.cam.orthographic = true;
		pm.cam.orthographicSize = 135;
		pm.cam.depth = 8;
		pm.darkOverlay = TitleScene.Obj("darkOverlay", root.transform, 0, 0).AddComponent<SpriteRenderer>();
		pm.silver = TitleScene.Text("silver", root.transform, 180, 110, "");
		pm.numDraftedText = TitleScene.Text("numDrafted", root.transform, 180, 95, "");
		pm.spaceBetweenCharButtons = new Vector2(40, -40);
		pm.spaceBetweenItemButtons = new Vector2(40, -24);

		// The main character panel, with the three equipment slots and their highlights.
		partyMenuMainCharDisplay main = TitleScene.Obj("mainChar", root.transform, -150, 40).AddComponent<partyMenuMainCharDisplay>();
		main.level = TitleScene.Text("level", main.transform, 0, 30, "");
		main.name = TitleScene.Text("name", main.transform, 0, 20, "");
		main.name.gameObject.AddComponent<readOut>();
		main.job = TitleScene.Text("job", main.transform, 0, 10, "");
		main.job.gameObject.AddComponent<readOut>();
		GameObject face = TitleScene.Obj("face", main.transform, 0, 50);
		face.AddComponent<SpriteRenderer>();
		main.mainChar = face.AddComponent<dialogue_speaker>();
		face.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
		face.AddComponent<menuMouseOver>();
		main.backColorer = TitleScene.Obj("back", main.transform, 0, 0).AddComponent<SpriteRenderer>();
		main.hp = TitleScene.Text("hp", main.transform, 0, 0, "");
		main.str = TitleScene.Text("str", main.transform, 0, -10, "");
		main.def = TitleScene.Text("def", main.transform, 0, -20, "");
		main.spd = TitleScene.Text("spd", main.transform, 0, -30, "");
		main.rng = TitleScene.Text("rng", main.transform, 0, -40, "");
		main.items = new SpriteRenderer[3];
		SpriteRenderer[] highlights = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++) {
			main.items[i] = Slot("item" + i, main.transform, -20 + 20 * i, -60);
			highlights[i] = Slot("itemHL" + i, main.transform, -20 + 20 * i, -60);
		}
		pm.mainChar = main;
		pm.wepHL = highlights[0];
		pm.accHL = highlights[1];
		pm.conHL = highlights[2];

		// The promotion panel stays off until a member can be promoted and the player asks.
		GameObject upgrade = TitleScene.Obj("classUpgrade", root.transform, 0, 0);
		upgrade.SetActive(false);
		pm.classUpgrade = upgrade.AddComponent<rankUpScreen>();
		pm.rankUpButton = TitleScene.Button("rankUpButton", root.transform, -150, -80);

		// Character button 0 is the template the menu copies for each member.
		partyMenuChar pmc = TitleScene.Obj("charButton", root.transform, -40, 80).AddComponent<partyMenuChar>();
		pmc.level = TitleScene.Text("level", pmc.transform, 10, -10, "");
		pmc.name = TitleScene.Text("name", pmc.transform, 0, -16, "");
		pmc.items = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++)
			pmc.items[i] = TitleScene.Obj("item" + i, pmc.transform, -8 + 8 * i, -24).AddComponent<SpriteRenderer>();
		pmc.drawerParent = TitleScene.Obj("drawerParent", pmc.transform, 0, 0);
		pmc.drawer = TitleScene.Obj("drawer", pmc.drawerParent.transform, 0, 0).AddComponent<manDrawer>();
		pmc.mobDraw = TitleScene.Obj("mobDraw", pmc.transform, 0, 0).AddComponent<SpriteRenderer>();
		pmc.front = TitleScene.Obj("front", pmc.transform, 0, 0).AddComponent<SpriteRenderer>();
		pmc.back = TitleScene.Obj("back", pmc.transform, 0, 0).AddComponent<SpriteRenderer>();
		pmc.pin = TitleScene.Obj("pin", pmc.transform, 0, 12).AddComponent<SpriteRenderer>();
		pmc.selected = TitleScene.Obj("selected", pmc.transform, 0, 0).AddComponent<SpriteRenderer>();
		pmc.draftParticles = TitleScene.Obj("draftParticles", pmc.transform, 0, 0).AddComponent<ParticleSystem>();
		pmc.col = pmc.gameObject.AddComponent<BoxCollider2D>();
		((BoxCollider2D)pmc.col).size = new Vector2(32, 32);
		pm.initialCharacterButton = pmc;

		// The item list: the spot the first item takes, the item button template and the page buttons.
		pm.allItemStuff = TitleScene.Obj("allItemStuff", root.transform, 60, 0);
		pm.initialItemSpotObject = TitleScene.Obj("itemSpot", pm.allItemStuff.transform, -40, 20);
		pm.emptyNotifier = TitleScene.Text("emptyNotifier", pm.allItemStuff.transform, 0, 0, "");
		pm.pageDisplay = TitleScene.Text("pageDisplay", pm.allItemStuff.transform, 0, -90, "");
		pm.pageUp = TitleScene.Button("pageUp", pm.allItemStuff.transform, -40, -90);
		pm.pageDown = TitleScene.Button("pageDown", pm.allItemStuff.transform, 40, -90);
		pm.pageUp.overrideCam = pm.pageDown.overrideCam = pm.rankUpButton.overrideCam = pm.cam;
		partyMenuItem item = TitleScene.Obj("itemBtn", pm.allItemStuff.transform, 0, 200).AddComponent<partyMenuItem>();
		item.itemSprite = TitleScene.Obj("sprite", item.transform, 0, 0).AddComponent<SpriteRenderer>();
		item.fore = TitleScene.Obj("fore", item.transform, 0, 0).AddComponent<SpriteRenderer>();
		item.back = TitleScene.Obj("back", item.transform, 0, 0).AddComponent<SpriteRenderer>();
		item.name = TitleScene.Text("name", item.transform, 0, -8, "");
		item.smallDesc = TitleScene.Text("smallDesc", item.transform, 0, -14, "");
		item.currentEquipper = TitleScene.Obj("equipper", item.transform, 10, 0).AddComponent<manDrawer>();
		item.currentEquipper.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(10, 16);
		item.currentEquipper.gameObject.AddComponent<menuMouseOver>();
		item.col = item.gameObject.AddComponent<BoxCollider2D>();
		((BoxCollider2D)item.col).size = new Vector2(36, 20);
		pm.initialItemButton = item;

		pm.sortButtons = new itemSortButton[5];
		for (int i = 0; i < 5; i++) {
			itemSortButton sort = TitleScene.Obj("sort" + i, pm.allItemStuff.transform, -60 + 30 * i, 50).AddComponent<itemSortButton>();
			sort.fore = TitleScene.Obj("fore", sort.transform, 0, 0).AddComponent<SpriteRenderer>();
			sort.sprite = sort.gameObject.AddComponent<SpriteRenderer>();
			sort.col = sort.gameObject.AddComponent<BoxCollider2D>();
			((BoxCollider2D)sort.col).size = new Vector2(24, 14);
			pm.sortButtons[i] = sort;
		}

		itemDisplay details = TitleScene.Obj("selectedItem", root.transform, 150, -60).AddComponent<itemDisplay>();
		details.nameMesh = TitleScene.Text("name", details.transform, 0, 10, "");
		details.descMesh = TitleScene.Text("desc", details.transform, 0, 0, "");
		details.imageRend = TitleScene.Obj("image", details.transform, -30, 10).AddComponent<SpriteRenderer>();
		details.boxRend = details.gameObject.AddComponent<SpriteRenderer>();
		pm.selectedItem = details;

		root.SetActive(true);
		return pm;
	}

	/// <summary>
	/// An equipment slot: a sprite that a click on its collider empties.
	/// </summary>
	static SpriteRenderer Slot(string name, Transform parent, float x, float y)
	{
		GameObject g = TitleScene.Obj(name, parent, x, y);
		g.AddComponent<BoxCollider2D>().size = new Vector2(16, 16);
		return g.AddComponent<SpriteRenderer>();
	}
}
