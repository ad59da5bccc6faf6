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

	// Creates the challenge and edits it: a swordsman of level 6 on each team (a third unit placed
	// and removed, the first one dragged), the second map; saving is left to the caller.
	static string CreateAndEdit(string name)
	{
		return "click challengeNameField\ntype " + name + "\nwait 0.5\nclick challengeCreateBtn\nwait 1\n"
			+ "click EditBtn\nwait 3\nclick levelIncrement\nclick class0Increment\nclickat -60 20\nwait 0.5\n"
			+ "click colorButton\nclickat 60 20\nwait 0.5\nclickat 0 -40\nwait 0.5\nrclickat 0 -40\nwait 0.5\n"
			+ "drag unitPin(Clone) -70 30\nclick mapIncrement\nwait 1\n";
	}

	[Fact]
	public void AnEditedChallengeIsSavedAndCreatingItsNameAgainKeepsIt()
	{
		Start(CreateAndEdit("Arena") + "click saveButton\nwait 1\n");

		Assert.Equal("challengeEditor", SceneManager.GetActiveScene().name);
		string saved = File.ReadAllText(Path.Combine(flamChallengeLoader.dataPath, "Arena.flch"));
		flamChallenge fc = flamChallengeLoader.Load("Arena.flch");
		Assert.Equal("cottage", fc.mapName);
		Assert.False(fc.unplayable);
		Assert.Equal(2, fc.allUnits.Length);
		Assert.Equal(new[] { 0, 1 }, System.Array.ConvertAll(fc.allUnits, u => u.team));
		Assert.All(fc.allUnits, u => Assert.Equal(fjob.Swordsman, u.currentJob));
		Assert.All(fc.allUnits, u => Assert.Equal(6, u.level));
		Assert.Equal(new Vector2(-70, 30), fc.allUnits[0].position);

		Start("click challengeNameField\ntype Arena\nwait 0.5\nclick challengeCreateBtn\nwait 1\n");
		Assert.Contains("nothing active is named challengeCreateBtn", output.ToString());
		Assert.Equal(saved, File.ReadAllText(Path.Combine(flamChallengeLoader.dataPath, "Arena.flch")));
	}
}
