// Builds the "camp" scene, which the camp path of every peaceful area loads: the area's camera,
// avatar and dialogue box, a road back to the map, and the campfire with the game's campConvoMenu,
// its cutsceneActionReader and a fixed seat (campfireAlly) per character who joins the party,
// each with a talk button (with its displaceAnim) and an exit button; campfireAlly switches off
// the seat of a character not in the caravan. A talk then another ally's talk plays the pair's
// Resources/conversations/<a>_x_<b> text.
using UnityEngine;

public static class CampScene
{
	// The characters who join the party, in the order they join it (as the chapter saves hold them).
	public static readonly flamChar[] PARTY = { flamChar.Logan, flamChar.Arberine, flamChar.Hommel, flamChar.Deliah, flamChar.Mott, flamChar.Roland };

	public static void Build()
	{
		GameObject root = PeacefulScene.Area("camp");
		PeacefulScene.Door("road", root.transform, 0, -100, 400, 40, "abbolMap", "");

		GameObject fire = TitleScene.Obj("campfire", root.transform, 0, 60);
		PeacefulScene.Reader(fire, "").runOnStart = false;
		fire.AddComponent<campConvoMenu>();

		for (int i = 0; i < PARTY.Length; i++) {
			string name = PARTY[i].ToString();
			GameObject seat = TitleScene.Obj(name, fire.transform, (i - (PARTY.Length - 1) / 2f) * 50, 0);
			seat.AddComponent<manRef>();
			campfireAlly ally = seat.AddComponent<campfireAlly>();
			ally.character = PARTY[i];
			ally.talkButton = Button("talk_" + name, seat.transform);
			displaceAnim bob = ally.talkButton.gameObject.AddComponent<displaceAnim>();
			bob.frames = new Vector2[] { Vector2.zero, Vector2.up };
			bob.frameLengthMs = 300;
			bob.loop = true;
			ally.exitButton = Button("exit_" + name, seat.transform);
		}
		root.SetActive(true);
	}

	static button Button(string name, Transform parent)
	{
		GameObject g = TitleScene.Obj(name, parent, 0, 24);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<BoxCollider2D>().size = new Vector2(20, 12);
		return g.AddComponent<button>();
	}
}
