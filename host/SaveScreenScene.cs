// Builds the save screen ("saveScreen", opened by the party menu's LOAD entry) from the game's own classes: the
// camera and saveScreen, with its new game button, the chapter buttons and the card it copies for each save (saveCard:
// name, last location, completion, time, delete and copy). A click on a card loads that save. Places are chosen
// plainly.
using UnityEngine;

public static class SaveScreenScene
{
	public static void Build()
	{
		// In front of the cards, which saveScreen brings forward to z -80 and above.
		TitleScene.MainCamera().transform.position = new Vector3(0, 0, -100);
		GameObject root = new GameObject("saveScreen");
		root.SetActive(false);
		root.AddComponent<AudioSource>();
		saveScreen ss = root.AddComponent<saveScreen>();
		ss.loadSound = Resources.Load<AudioClip>("sounds/goToBattle");
		ss.loadSound2 = Resources.Load<AudioClip>("sounds/spotted_friendly");
		ss.newGameButton = TitleScene.Text("newGameButton", root.transform, 600, 0, "NEW GAME").gameObject;
		ss.newGameButton.AddComponent<BoxCollider2D>().size = new Vector2(100, 40);
		TitleScene.Obj("highlight", ss.newGameButton.transform, 0, 0).AddComponent<SpriteRenderer>();
		ss.chapter2Button = TitleScene.Button("chapter2Button", root.transform, -60, 110);
		ss.chapter3Button = TitleScene.Button("chapter3Button", root.transform, 60, 110);

		// The card, kept off the scene's objects: each copy is a save's.
		GameObject holder = TitleScene.Obj("templates", root.transform, 0, 0);
		holder.SetActive(false);
		saveCard card = TitleScene.Obj("saveCard", holder.transform, 0, 0).AddComponent<saveCard>();
		card.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(110, 80);
		card.portrait = MapMenus.Part<SpriteRenderer>("portrait", card.transform, 0, 20);
		card.highlight = MapMenus.Part<SpriteRenderer>("highlight", card.transform, 0, 0);
		card.shadow = MapMenus.Part<SpriteRenderer>("shadow", card.transform, -13, 18);
		card.name = TitleScene.Text("saveName", card.transform, 0, 0, "");
		card.lastLoc = TitleScene.Text("lastLoc", card.transform, 0, -10, "");
		card.completion = TitleScene.Text("completion", card.transform, 0, -20, "");
		card.time = TitleScene.Text("time", card.transform, 0, -30, "");
		card.delete = MapMenus.Part<SpriteRenderer>("delete", card.transform, -30, -55);
		card.delete.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(44, 12);
		card.deleteHighlight = MapMenus.Part<SpriteRenderer>("deleteHighlight", card.delete.transform, 0, 0);
		card.deleteText = TitleScene.Text("deleteText", card.delete.transform, 0, 0, "DELETE");
		card.copy = MapMenus.Part<SpriteRenderer>("copy", card.transform, 30, -55);
		card.copy.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(44, 12);
		card.copyHighlight = MapMenus.Part<SpriteRenderer>("copyHighlight", card.copy.transform, 0, 0);
		card.copyText = TitleScene.Text("copyText", card.copy.transform, 0, 0, "COPY");
		ss.saveCardPrefab = card.gameObject;
		root.SetActive(true);
	}
}
