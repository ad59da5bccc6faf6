using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The challenge panel of the title, the editor and the challenge battle, driven through the typed
// commands a player gives.
public class ChallengeHostTests
{
	StringWriter output = new StringWriter();

	public ChallengeHostTests()
	{
		Host.Out = output;
		Host.frameLimit = 0;
	}

	void Start(string commands)
	{
		EngineLoop.Reset();
		Host.Start();
		Host.Run(new StringReader("wait 3\nkey Space\nwait 1\nclick main_challengeBtn\nwait 1\n" + commands));
	}

	// Creates the challenge and edits it from its slot: a level 6 swordsman against a level 1 swordsman
	// with 3 hp (a third unit placed and removed, the first one dragged), on the second map; saving is
	// left to the caller.
	void CreateAndEdit(string name)
	{
		Start("click challengeNameField\ntype " + name + "\nwait 0.5\nclick challengeCreateBtn\nwait 1\n");
		string slot = Slot(name);
		Host.Run(new StringReader("click EditBtn#" + (slot[slot.Length - 1] - '0' + 1) + "\nwait 3\n"
			+ "click levelIncrement\nclick class0Increment\nclickat -20 0\nwait 0.5\n"
			+ "click colorButton\n" + Repeat("click levelDecrement\n", 5) + Repeat("click hpDecrement\n", 7)
			+ "clickat 40 0\nwait 0.5\nclickat 0 -40\nwait 0.5\nrclickat 0 -40\nwait 0.5\n"
			+ "drag unitPin(Clone) -30 0\nclick mapIncrement\nwait 1\n"));
	}

	// The slot of the title's challenge panel that lists the challenge of that name.
	static string Slot(string name)
	{
		foreach (TextMesh tm in Object.FindObjectsOfType<TextMesh>())
			if (tm.name == "Save Name" && tm.text == name)
				return tm.transform.parent.name;
		return null;
	}

	static string Repeat(string command, int times)
	{
		return string.Concat(System.Linq.Enumerable.Repeat(command, times));
	}

	[Fact]
	public void AnEditedChallengeIsSavedAndCreatingItsNameAgainKeepsIt()
	{
		CreateAndEdit("Arena");
		Host.Run(new StringReader("click challengeSave\nwait 1\n"));

		Assert.Equal("challengeEditor", SceneManager.GetActiveScene().name);
		string saved = File.ReadAllText(Path.Combine(flamChallengeLoader.dataPath, "Arena.flch"));
		flamChallenge fc = flamChallengeLoader.Load("Arena.flch");
		Assert.Equal("cottage", fc.mapName);
		Assert.False(fc.unplayable);
		Assert.Equal(2, fc.allUnits.Length);
		Assert.Equal(new[] { 0, 1 }, System.Array.ConvertAll(fc.allUnits, u => u.team));
		Assert.All(fc.allUnits, u => Assert.Equal(fjob.Swordsman, u.currentJob));
		Assert.Equal(new[] { 6, 1 }, System.Array.ConvertAll(fc.allUnits, u => u.level));
		Assert.Equal(3, fc.allUnits[1].health);
		Assert.Equal(new Vector2(-30, 0), fc.allUnits[0].position);

		Start("click challengeNameField\ntype Arena\nwait 0.5\nclick challengeCreateBtn\nwait 1\n");
		Assert.Contains("nothing active is named challengeCreateBtn", output.ToString());
		Assert.Equal(saved, File.ReadAllText(Path.Combine(flamChallengeLoader.dataPath, "Arena.flch")));
	}

	[Fact]
	public void AnUpgradeSteppedDownPastNoneAndUpAgainShowsTheFirstUpgrade()
	{
		Start("click challengeNameField\ntype Steps\nwait 0.5\nclick challengeCreateBtn\nwait 1\n");
		string slot = Slot("Steps");
		Host.Run(new StringReader("click EditBtn#" + (slot[slot.Length - 1] - '0' + 1) + "\nwait 3\n"
			+ "click class0Increment\nwait 0.5\nclick class1Decrement\nwait 0.5\nclick class1Increment\nwait 0.5\n"));

		Assert.DoesNotContain("Exception", output.ToString());
		Assert.Equal(basicUnitEditor.inst.GetClasses(1)[0].ToString(), basicUnitEditor.inst.class1.text);
	}

	// Each turn the swordsman aims his lunge at the enemy in the manual firing mode and the phase
	// button (two Fire1 presses) starts the acting, until the enemy falls; then any key leads on.
	void Fight()
	{
		for (int turn = 0; turn < 10 && !manager.HasWon(); turn++) {
			Host.Run(new StringReader("click Swordsman []\nkey Q\nkey V\nclick Swordsman []#2\nkey LeftControl\nkey LeftControl\nwait 8\n"));
			// Orders wait for the next planning phase and the last deaths: a key pressed after the victory leaves the battle.
			for (int w = 0; w < 30 && !manager.HasWon() && manager.GetCurrentState() != 0; w++)
				Host.Run(new StringReader("wait 1\n"));
			Host.Run(new StringReader("wait 2\n"));
		}
		Assert.True(manager.HasWon(), output.ToString());
		Host.Run(new StringReader("wait 2\nkey Space\nwait 4\n"));
	}

	[Fact]
	public void AChallengeIsWonByFightingFromItsEditorAndFromTheTitleAndDeletedFromTheListAndTheTitle()
	{
		CreateAndEdit("Duel");
		Host.Run(new StringReader("click saveAndPlay\nwait 6\n"));
		Assert.Equal("challengePlayer", SceneManager.GetActiveScene().name);
		Fight();
		Assert.Equal("challengeEditor", SceneManager.GetActiveScene().name);

		Start("");
		string slot = Slot("Duel");
		Host.Run(new StringReader("click " + slot + "\nwait 6\n"));
		Assert.Equal("challengePlayer", SceneManager.GetActiveScene().name);
		Fight();
		Assert.Equal("challengeScreen", SceneManager.GetActiveScene().name);

		// On the challenge list a card's delete takes two clicks; the file is then put back, for the title's delete.
		string file = Path.Combine(flamChallengeLoader.dataPath, "Duel.flch");
		byte[] kept = File.ReadAllBytes(file);
		int n = 0, duel = 0;
		foreach (GameObject g in Object.FindObjectsOfType<GameObject>()) {
			if (g.name != "delete")
				continue;
			n++;
			if (g.transform.parent.GetComponent<challengeCard>().currentChallenge.challengeName == "Duel")
				duel = n;
		}
		Host.Run(new StringReader("wait 2\nclick delete#" + duel + "\nwait 0.5\nclick delete#" + duel + "\nwait 1\n"));
		Assert.False(flamChallengeLoader.Exists("Duel.flch"), output.ToString());
		Assert.DoesNotContain(Object.FindObjectsOfType<challengeCard>(), c => c.currentChallenge.challengeName == "Duel");
		File.WriteAllBytes(file, kept);

		Start("click challengeDeleteBtn\nwait 0.5\nclick " + slot + "\nwait 0.5\nclick " + slot + "\nwait 1\n");
		Assert.False(flamChallengeLoader.Exists("Duel.flch"));
	}
}
