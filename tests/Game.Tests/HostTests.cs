using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start: the host's title scene driven through the same typed commands a player gives it.
public class HostTests
{
	StringWriter output = new StringWriter();

	public HostTests()
	{
		Host.Out = output;
		Host.frameLimit = 0;
	}

	// A restart: everything goes, and the title is built again from the same data folder.
	void Start(string commands)
	{
		EngineLoop.Reset();
		Host.Start();
		Host.Run(new StringReader("wait 3\nkey Space\nwait 1\n" + commands));
	}

	[Fact]
	public void NewGameMakesASaveThatTheLoadPanelListsAfterARestart()
	{
		string name = "host" + Guid.NewGuid().ToString("N").Substring(0, 6);

		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype " + name + "\nkey Return\nwait 0.5\nclick start\nwait 6\n");

		Assert.True(gameSaveLoader.Exists(name + ".flam"), output.ToString());
		Assert.Equal("developmentNotice", SceneManager.GetActiveScene().name);

		Start("click main_campaignBtn\nwait 1\nclick loadGameButton\nwait 1\n");
		string slot = null;
		foreach (TextMesh tm in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			if (tm.name == "Save Name" && tm.text == name)
				slot = tm.transform.parent.name;
		Assert.NotNull(slot);

		Host.Run(new StringReader("click " + slot + "\nwait 6\n"));
		Assert.Equal(name, fgm.CurrentSave().saveName);
		Assert.Equal("developmentNotice", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ChapterTwoSkipLoadsAPartyWithTheStatsOfTheirJobAndLevel()
	{
		string name = "ch2" + Guid.NewGuid().ToString("N").Substring(0, 6);

		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype " + name + "\nkey Return\nwait 0.5\nclick skip2\nwait 6\n");

		Assert.Equal("abbolMap", SceneManager.GetActiveScene().name);
		Assert.DoesNotContain("Exception", output.ToString());
		Assert.Equal(4, fgm.GetParty().Length);
		foreach (partyMember pm in fgm.GetParty()) {
			man m = pm.ToMan();
			Assert.Equal(characterManager.GetCharValues(pm.character).beginningJob, m.jobType);
			// The level-up table's starting stats, then its bonus for each level past the first.
			int[] expected = jobStatInfo.GetStartingStats(m.jobType);
			for (int level = 2; level <= pm.level; level++) {
				int[] boon = jobStatInfo.GetLevelBoon(m.jobType, level);
				for (int i = 0; i < 5; i++)
					expected[i] += boon[i];
			}
			Assert.Equal(expected, new int[] { pm.vitality, pm.strength, pm.defense, pm.speed, pm.range });
			Assert.True(m.GetFullHP() > 0);
		}
	}

	[Fact]
	public void ASettingChangedInTheOptionsIsKeptAfterARestart()
	{
		Start("click main_settingsBtn\nwait 1\nclick volume\nwait 0.5\nclick optionsBack\nwait 1\n");
		Assert.False(OptionsMenu.active);

		Start("");
		Assert.Equal(0.5f, fgm.GetMasterVolume(), 2);
	}

	[Fact]
	public void BackButtonsReturnToTheMainPanelAndQuitEndsTheGame()
	{
		Start("click main_challengeBtn\nwait 1\n");
		Assert.Equal(5, TitleMenu.inst.current);
		Host.Run(new StringReader("click challenge_backBtn\nwait 1\n"));
		Assert.Equal(1, TitleMenu.inst.current);

		Host.Run(new StringReader("click main_quitBtn\nwait 1\n"));
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void OnTheMapTheAvatarWalksToAClickedLocationAndItsGoButtonLoadsItsScene()
	{
		string name = "map" + Guid.NewGuid().ToString("N").Substring(0, 6);
		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype " + name + "\nkey Return\nwait 0.5\nclick skip2\nwait 6\n");
		Assert.Equal("abbolMap", SceneManager.GetActiveScene().name);
		// The chapter-two save was last at nochwood.
		Assert.Equal("nochwood", worldMapAvatar.inst.host.name);

		// Forest Edge is done ("noVisit"): the avatar walks there, and its go button does nothing.
		Host.Run(new StringReader("click forestEdge\nwait 6\nclick goButton\nwait 3\n"));
		Vector3 forestEdge = GameObject.Find("forestEdge").transform.position;
		Assert.Equal(forestEdge + new Vector3(0, 6, 0), (Vector3)(Vector2)worldMapAvatar.inst.transform.position);
		Assert.Equal("abbolMap", SceneManager.GetActiveScene().name);

		Host.Run(new StringReader("click nochwood\nwait 6\nclick goButton\nwait 4\n"));
		Assert.Equal("nochwoodPeaceful", SceneManager.GetActiveScene().name);
		Assert.Equal("nochwood", fgm.currentlyVisiting);
	}
}
