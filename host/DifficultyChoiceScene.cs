// Builds the "DifficultyChoice" scene, the new game's step after the tutorial choice: the game's
// DifficultyChoice with a button per Difficulty.Type (its hover text from menuMouseOver), which
// writes the clicked one to the save and then loads the world map.
using System;
using UnityEngine;

public static class DifficultyChoiceScene
{
	public static void Build()
	{
		TitleScene.MainCamera();
		GameObject g = new GameObject("DifficultyChoice");
		g.SetActive(false);
		DifficultyChoice choice = g.AddComponent<DifficultyChoice>();
		choice.sceneToLoad = "abbolMap";
		TitleScene.Text("question", g.transform, 0, 70, "Choose a difficulty");
		Difficulty.Type[] types = (Difficulty.Type[])Enum.GetValues(typeof(Difficulty.Type));
		// Mild (-1) first, as the type declares them.
		Array.Sort(types);
		choice.buttons = new DifficultyChoice.Button[types.Length];
		for (int i = 0; i < types.Length; i++) {
			choice.buttons[i] = new DifficultyChoice.Button();
			choice.buttons[i].button = TitleScene.Button(types[i].ToString(), g.transform, 0, 40 - i * 20);
			choice.buttons[i].button.gameObject.AddComponent<menuMouseOver>();
			choice.buttons[i].value = types[i];
		}
		g.SetActive(true);
	}
}
