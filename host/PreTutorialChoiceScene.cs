// Builds the "PreTutorialChoice" scene: a GeneralChoice that writes the save's TutorialSkip value
// (Play or Skip; newTutorial skips the tutorial on "Skip") and then loads the difficulty choice.
using UnityEngine;

public static class PreTutorialChoiceScene
{
	public static void Build()
	{
		TitleScene.MainCamera();
		GameObject g = new GameObject("PreTutorialChoice");
		g.SetActive(false);
		GeneralChoice choice = g.AddComponent<GeneralChoice>();
		choice.key = "TutorialSkip";
		choice.sceneToLoad = "DifficultyChoice";
		TitleScene.Text("question", g.transform, 0, 40, "Play the tutorial?");
		choice.buttons = new GeneralChoice.Button[] { Choice("Play", g.transform, -40), Choice("Skip", g.transform, 40) };
		g.SetActive(true);
	}

	static GeneralChoice.Button Choice(string value, Transform parent, float x)
	{
		GeneralChoice.Button b = new GeneralChoice.Button();
		b.button = TitleScene.Button(value, parent, x, 0);
		b.value = value;
		return b;
	}
}
