using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The player id and match service for the host tests: the title asks it for the player's id.
public class MatchServiceFixture : IDisposable
{
	public readonly FeedbackService.Program service = new FeedbackService.Program();
	public readonly string url;
	readonly WebApplication app;

	public MatchServiceFixture()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		app = service.Build(new[] { "--urls", url, "--Logging:LogLevel:Default", "Warning" });
		app.StartAsync().GetAwaiter().GetResult();
	}

	public void Dispose()
	{
		app.StopAsync().GetAwaiter().GetResult();
		Environment.SetEnvironmentVariable("GAME_SERVICE_URL", null);
	}
}

// The start: the host's title scene driven through the same typed commands a player gives it.
public partial class HostTests : IClassFixture<MatchServiceFixture>
{
	StringWriter output = new StringWriter();
	MatchServiceFixture match;

	public HostTests(MatchServiceFixture match)
	{
		this.match = match;
		Environment.SetEnvironmentVariable("GAME_SERVICE_URL", match.url);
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

		Load(name);
		Assert.Equal(name, fgm.CurrentSave().saveName);
		Assert.Equal("developmentNotice", SceneManager.GetActiveScene().name);
	}

	// After a restart, loads the save of that name from the load panel.
	void Load(string name)
	{
		Start("click main_campaignBtn\nwait 1\nclick loadGameButton\nwait 1\n");
		string slot = null;
		foreach (TextMesh tm in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			if (tm.name == "Save Name" && tm.text == name)
				slot = tm.transform.parent.name;
		Assert.NotNull(slot);
		Host.Run(new StringReader("click " + slot + "\nwait 6\n"));
	}

	[Fact]
	public void ANewGameReachesTheMapPastTheNoticeTheTutorialChoiceAndTheDifficultyChoiceAndOnceSavedThereLoadsOnTheMap()
	{
		string name = "intro" + Guid.NewGuid().ToString("N").Substring(0, 6);

		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype " + name + "\nkey Return\nwait 0.5\nclick start\nwait 5\nkey Space\nkey Space\nwait 6\n");
		Assert.Equal("PreTutorialChoice", SceneManager.GetActiveScene().name);
		Host.Run(new StringReader("click Skip\nwait 5\n"));
		Assert.Equal("DifficultyChoice", SceneManager.GetActiveScene().name);
		Host.Run(new StringReader("click Mild\nwait 5\nkey Escape\nwait 1\nclick sysSave\nwait 1\n"));
		Assert.Equal("abbolMap", SceneManager.GetActiveScene().name);
		Assert.Equal("forestEdge", worldMapAvatar.inst.host.name);
		Assert.Equal("Skip", gameSave.GetString("TutorialSkip"));
		Assert.Equal(Difficulty.Type.Mild, gameSaveLoader.Load(name + ".flam").difficulty);

		Load(name);
		Assert.Equal("abbolMap", SceneManager.GetActiveScene().name);
		Assert.Equal("Skip", gameSave.GetString("TutorialSkip"));
		Assert.Equal(Difficulty.Type.Mild, fgm.CurrentSave().difficulty);
	}

	// The map's locations, by name and place.
	static string[] Locations()
	{
		return Array.ConvertAll(currentMap.inst.allLocations, l => l.name + " " + l.transform.position);
	}

	// The map holds the same locations in the same places whatever the save holds, and a location still locked hides
	// itself: for a new game, a chapter-two game and none (the debug screen's list).
	[Fact]
	public void TheMapHoldsTheSameLocationsForANewGameAChapterSaveAndNoSaveAndHidesTheLockedOnes()
	{
		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype fix" + Guid.NewGuid().ToString("N").Substring(0, 6) + "\nkey Return\nwait 0.5\nclick start\nwait 5\nkey Space\nkey Space\nwait 6\nclick Skip\nwait 5\nclick Standard\nwait 5\n");
		string[] places = Locations();
		Assert.Equal(11, places.Length);
		Assert.Null(GameObject.Find("abandonedTower"));

		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype fix" + Guid.NewGuid().ToString("N").Substring(0, 6) + "\nkey Return\nwait 0.5\nclick skip2\nwait 6\n");
		Assert.Equal(places, Locations());
		Assert.NotNull(GameObject.Find("abandonedTower"));

		EngineLoop.Reset();
		Host.Start("DebugScreen");
		Host.Run(new StringReader("wait 1\nclick abbolMap\nwait 2\n"));
		Assert.Equal(places, Locations());
		Assert.DoesNotContain("AbbolMapScene", output.ToString());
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
			Assert.Equal(TableStats(m.jobType, pm.level), new int[] { pm.vitality, pm.strength, pm.defense, pm.speed, pm.range });
			Assert.True(m.GetFullHP() > 0);
		}
	}

	[Fact]
	public void OnTheChapterTwoPartyTheDebugLevelerAddsACharacterNotYetInIt()
	{
		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype lvl" + Guid.NewGuid().ToString("N").Substring(0, 6) + "\nkey Return\nwait 0.5\nclick skip2\nwait 6\nkey LeftWindows+UpArrow\nwait 0.5\nclick debugLevelerAdd\nwait 0.5\nkey LeftWindows+UpArrow\nwait 0.5\n");
		partyMember[] party = fgm.GetParty();
		Assert.Equal(5, party.Length);
		Assert.Equal(flamChar.Mott, party[4].character);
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
	public void TheStickSensitivitySliderShowsTheSavedSettingAfterARestart()
	{
		Start("click main_settingsBtn\nwait 1\nclick stickSensitivity\nwait 0.5\nclick optionsBack\nwait 1\n");
		float saved = PlayerPrefs.GetFloat("JoystickSensitivity", 1);
		Assert.InRange(saved, 3.8f, 4.6f);

		Start("click main_settingsBtn\nwait 1\n");
		// Its track runs from x -40 to 40 for a sensitivity of 0.4 to 8.
		Transform selector = GameObject.Find("stickSensitivity").transform.Find("selector");
		Assert.Equal(-40 + 80 * (saved - 0.4f) / 7.6f, selector.localPosition.x, 0);
	}

	[Fact]
	public void UntickedInTheOptionsAnalyticsAsksForNoPlayerIdAfterARestartUntilTickedAgain()
	{
		PlayerPrefs.DeleteKey("Analytics");
		Start("click main_settingsBtn\nwait 1\nclick analytics\nwait 0.5\nclick optionsBack\nwait 1\n");
		Assert.Equal(0, PlayerPrefs.GetInt("Analytics", 1));

		// The service answers from another thread: frames run for a second of real time, then until an id comes.
		PlayerPrefs.DeleteKey("A_ID");
		Start("");
		Stopwatch sw = Stopwatch.StartNew();
		while (sw.Elapsed.TotalSeconds < 1)
			Host.Run(new StringReader("wait 0.1\n"));
		Assert.Equal("", Analytics.GetID());

		Host.Run(new StringReader("click main_settingsBtn\nwait 1\nclick analytics\nwait 0.5\nclick optionsBack\nwait 1\n"));
		Start("");
		sw.Restart();
		while (Analytics.GetID() == "" && sw.Elapsed.TotalSeconds < 10)
			Host.Run(new StringReader("wait 0.1\n"));
		Assert.True(match.service.documents["players"].ContainsKey(Analytics.GetID()));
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

	[Fact]
	public void ABattleFromTheMapIsWonByFightingAndItsExperienceSilverAndMatchAreKept()
	{
		PlayerPrefs.DeleteKey("Analytics");
		string name = ForestEdge("war");
		WinForestEdge();
		Assert.Contains("  damage: 1", output.ToString());

		// The after-battle screen counts the experience up (a level 1 soldier is worth 1), then saves and leaves, once
		// the help tip on Logan's wound (its two boxes) is closed.
		Host.Run(new StringReader("wait 6\nclick Tooltip\nwait 8\nclick Tooltip\nwait 2\n"));
		Assert.Equal("1/8", GameObject.Find("exp").GetComponent<TextMesh>().text);
		Host.Run(new StringReader("click saveButton\nwait 5\n"));
		Assert.Equal("abbolMap", SceneManager.GetActiveScene().name);
		// The victory opened the Abandoned Tower, hidden until then.
		Assert.NotNull(GameObject.Find("abandonedTower"));
		gameSave saved = gameSaveLoader.Load(name + ".flam");
		Assert.Equal(1, saved.saveCaravan.party[0].experience);
		Assert.Equal(1, saved.saveCaravan.silver);

		// The match went up under the id the title asked for.
		Assert.NotEqual("", Analytics.GetID());
		Stopwatch sw = Stopwatch.StartNew();
		while (!match.service.documents.ContainsKey("players/" + Analytics.GetID()) && sw.Elapsed.TotalSeconds < 10)
			Thread.Sleep(5);
		Dictionary<string, JsonNode> kept = match.service.documents["players/" + Analytics.GetID()];
		Assert.Contains(kept.Values, m => !(bool)m["loss"] && (int)m["numTurns"] > 0 && (int)m["drafted"][0]["character"] == (int)flamChar.Logan);
	}

	// Preparation ends with the phase button (two Fire1 presses); then each turn Logan aims his charge at the soldier
	// in the manual firing mode and the phase button starts the acting, until the soldier falls.
	void WinForestEdge()
	{
		Host.Run(new StringReader("key LeftControl\nkey LeftControl\nwait 5\n"));
		for (int turn = 0; turn < 10 && !manager.HasWon(); turn++)
			Host.Run(new StringReader("click LOGAN\nkey Q\nkey V\nclick Soldier []\nkey LeftControl\nkey LeftControl\nwait 1.5\nshow\nwait 6.5\n"));
		Assert.True(manager.HasWon(), output.ToString());
	}

	// Forest Edge, once entered, is a dream vision: after the win, from the map's dream menu, its battle starts with
	// the phase button shown, and a click on it readies the party.
	[Fact]
	public void AVisionsBattleFromTheDreamMenuShowsThePhaseButtonThatReadiesTheParty()
	{
		ForestEdge("dream");
		WinForestEdge();
		Host.Run(new StringReader("wait 6\nclick Tooltip\nwait 8\nclick Tooltip\nwait 2\nclick saveButton\nwait 5\nclick dreamButton\nwait 2\nclick visionFE\nwait 8\n"));
		Assert.Equal("forestEdge", SceneManager.GetActiveScene().name);
		Assert.NotNull(GameObject.Find("phaseLabel"));

		Host.Run(new StringReader("click NewPhaseButton\nwait 5\n"));
		Assert.False(preparationsMenu.preparing);
	}

	// A new game with the tutorial skipped, from the map into its first battle, Forest Edge, in preparation.
	string ForestEdge(string prefix)
	{
		string name = prefix + Guid.NewGuid().ToString("N").Substring(0, 6);
		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype " + name + "\nkey Return\nwait 0.5\nclick start\nwait 5\nkey Space\nkey Space\nwait 6\nclick Skip\nwait 5\nclick Standard\nwait 5\nclick goButton\nwait 5\n");
		Assert.Equal("forestEdge", SceneManager.GetActiveScene().name);
		return name;
	}

	// One click on the phase button readies the party, the next executes the turn; its label names what it does.
	[Fact]
	public void ThePhaseButtonReadiesThePartyThenExecutesTheTurnAndItsLabelFollowsThePhase()
	{
		ForestEdge("phase");
		Assert.True(preparationsMenu.preparing);
		Assert.StartsWith("READY", GameObject.Find("phaseLabel").GetComponent<TextMesh>().text);

		Host.Run(new StringReader("click NewPhaseButton\nwait 5\n"));
		Assert.False(preparationsMenu.preparing);
		Assert.Equal(0, manager.GetCurrentState());
		Assert.StartsWith("EXECUTE", GameObject.Find("phaseLabel").GetComponent<TextMesh>().text);

		Host.Run(new StringReader("click NewPhaseButton\nwait 1\n"));
		Assert.Equal(1, manager.GetCurrentState());
		Assert.StartsWith("ACTING", GameObject.Find("phaseLabel").GetComponent<TextMesh>().text);
	}

	// Right of and below the screen centre, where the debug palette's hidden buttons once caught the mouse, Logan's
	// marker is placed at (15,-30); there a click selects him and a drag orders his move.
	[Fact]
	public void AUnitStandingAt15Minus30IsSelectedAndDragged()
	{
		ForestEdge("click");
		Host.Run(new StringReader("click Tooltip\nwait 3\nclick Tooltip\nwait 3\nclick Tooltip\nwait 3\nclick Tooltip\nwait 3\ndrag allySpawnPoint(Clone) 15 -30\nwait 1\nkey LeftControl\nkey LeftControl\nwait 5\nclickat 15 -30\nwait 0.5\n"));
		Assert.Equal("LOGAN", player.inst.selected?.name);

		Host.Run(new StringReader("drag LOGAN 15 20\nwait 0.5\nkey LeftControl\nkey LeftControl\nwait 6\n"));
		Assert.InRange(GameObject.Find("LOGAN").transform.position.y, 0f, 25f);
	}

	// The tutorial's box: the tooltip's text, with the part still to be read out.
	static string TutorialBox()
	{
		return GameObject.Find("tipText").GetComponent<TextMesh>().text.Replace("<color=#ffffff00>", "").Replace("</color>", "");
	}

	[Fact]
	public void WithPlayTheFirstBattleIsTheTutorialWhoseNextBoxFollowsWhatThePlayerDoes()
	{
		string name = "tut" + Guid.NewGuid().ToString("N").Substring(0, 6);
		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype " + name + "\nkey Return\nwait 0.5\nclick start\nwait 5\nkey Space\nkey Space\nwait 6\nclick Play\nwait 5\nclick Standard\nwait 5\nclick goButton\nwait 8\n");
		Assert.Equal("forestEdge", SceneManager.GetActiveScene().name);
		Assert.Contains("Pan the camera around", TutorialBox());

		// The camera panned as the box says (Shift held while the mouse moves), then zoomed by the zoom buttons at the top right.
		Host.Run(new StringReader("hold LeftShift 0.5 -30 0\nwait 1\n"));
		Assert.Contains("zoom the camera", TutorialBox());
		Host.Run(new StringReader("click zoomIn\nwait 8\n"));
		Assert.Contains("Feel free to set the zoom", TutorialBox());

		// Three boxes closed by clicks lead to the planning phase; Logan dragged into the circle and the turn executed.
		Host.Run(new StringReader("click Tooltip\nwait 10\nclick Tooltip\nwait 12\nclick Tooltip\nwait 8\n"));
		Assert.Contains("Click and drag Logan to the circle.", TutorialBox());
		Host.Run(new StringReader("drag LOGAN -24 -145\nwait 1\n"));
		Assert.Contains("hit EXECUTE", TutorialBox());
		Host.Run(new StringReader("key LeftControl\nkey LeftControl\nwait 10\n"));
		Assert.Contains("Click Logan to select him.", TutorialBox());
		Assert.DoesNotContain("Exception", output.ToString());
	}

	// A chapter-two game from the title, on the map, into Nochwood's peaceful area.
	string StartInNochwood()
	{
		string name = "area" + Guid.NewGuid().ToString("N").Substring(0, 6);
		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype " + name + "\nkey Return\nwait 0.5\nclick skip2\nwait 6\nclick nochwood\nwait 6\nclick goButton\nwait 4\n");
		Assert.Equal("nochwoodPeaceful", SceneManager.GetActiveScene().name);
		return name;
	}

	// Back on the map, saved from the system menu, and loaded again after a restart.
	void SaveOnTheMapAndLoad(string name)
	{
		Host.Run(new StringReader("key Escape\nwait 1\nclick sysSave\nwait 1\n"));
		Load(name);
		Assert.Equal("abbolMap", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void InAPeacefulAreaTheAvatarWalksTalksAndTheCutscenesChoiceLandsInTheSave()
	{
		string name = StartInNochwood();
		Host.Run(new StringReader("hold D 1\nkey Space\nwait 4\n"));
		Assert.True(peacefulAvatar.inst.transform.position.x > 30, output.ToString());
		Assert.StartsWith("Welcome to Nochwood, traveller.", GameObject.Find("civilianText").GetComponent<TextMesh>().text);

		// North into the cutscene: the villager's banter, the hero's line, then the choice.
		Host.Run(new StringReader("key Space\nwait 0.5\nhold W 1.6\nwait 6\nkey Space\nwait 4\nkey Space\nwait 7\nkey Space\nwait 2\nclick choice1\nwait 4\nkey Space\nwait 2\n"));
		Assert.True(fgm.CurrentSave().HasFact("nochwood_waited"), output.ToString());
		Assert.False(fgm.CurrentSave().HasFact("nochwood_trail"));
		Assert.False(fgm.cutscene);

		Host.Run(new StringReader("hold W 1.5\nkey Space\nwait 4\n"));
		Assert.Equal("abbolMap", SceneManager.GetActiveScene().name);
		Assert.DoesNotContain("Exception", output.ToString());
		SaveOnTheMapAndLoad(name);
		Assert.True(fgm.CurrentSave().HasFact("nochwood_waited"));
	}

	[Fact]
	public void AGameSavedOnTheMapAfterAVisitToAPeacefulAreaLoadsWithTheAvatarThere()
	{
		string name = "visit" + Guid.NewGuid().ToString("N").Substring(0, 6);
		// Passage Entrance, left through the camp and its road back to the map.
		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype " + name + "\nkey Return\nwait 0.5\nclick skip2\nwait 6\nclick passageEntrance\nwait 8\nclick goButton\nwait 4\nhold A 1\nkey Space\nwait 1\nkey Space\nwait 4\nhold S 2\nkey Space\nwait 4\n");
		SaveOnTheMapAndLoad(name);
		Assert.Equal("passageEntrance", worldMapAvatar.inst.host.name);
	}

	[Fact]
	public void AtTheCampTwoAlliesTalkAndTheSaveHoldsTheirConversationLevel()
	{
		string name = StartInNochwood();
		// West: the bushes clear the camp path, which leads to the camp.
		Host.Run(new StringReader("hold A 1\nkey Space\nwait 1\nkey Space\nwait 4\n"));
		Assert.Equal("camp", SceneManager.GetActiveScene().name);
		Assert.Null(gameSave.GetString("arberine_x_logan_lastconvolevel", null));
		// A seat per character; campfireAlly switches off the seat of one not in the party.
		Transform fire = GameObject.Find("campfire").transform;
		Assert.True(fire.Find("Deliah").gameObject.activeSelf);
		Assert.False(fire.Find("Mott").gameObject.activeSelf);

		Host.Run(new StringReader("click talk_Logan\nwait 1\nclick talk_Arberine\nwait 2\nkey Space\nwait 4\nkey Space\nwait 4\nkey Space\nwait 4\nkey Space\nwait 3\n"));
		Assert.Equal("0", gameSave.GetString("arberine_x_logan_lastconvolevel", null));
		Assert.False(fgm.cutscene);
		Assert.DoesNotContain("Exception", output.ToString());

		// South by the road to the map.
		Host.Run(new StringReader("click exit_Logan\nwait 1\nhold S 2\nkey Space\nwait 4\n"));
		SaveOnTheMapAndLoad(name);
		Assert.Equal("0", gameSave.GetString("arberine_x_logan_lastconvolevel", null));
	}

	// The debug screen's list leads to the old world map, whose avatar walks to a location; its generated battle
	// (battle02) makes the forest and the units, and is fought to a win: each turn an ally out of reach is dragged
	// toward the nearest enemy, one in reach aims its attack at it (Q, manual firing mode, a click; not the medic, whose
	// cure would heal it). F1 (debugRank)
	// then ranks the followers up to Ram, and as the victory's key leads back to the old map.
	[Fact]
	public void TheDebugScreenLeadsThroughTheOldMapToAGeneratedBattleFoughtToAWin()
	{
		// A fresh start: a battle that an earlier test left in its preparation keeps the manager's static hold.
		manager.STAYONNOPHASE = false;
		EngineLoop.Reset();
		Host.Start("DebugScreen");
		Host.Run(new StringReader("wait 1\nclick worldMap\nwait 3\nclick mapLocationOLD(Clone)#3\nwait 15\nshow\n"));
		Assert.Equal("battle02", SceneManager.GetActiveScene().name);
		Assert.True(forestMaster.inst.transform.childCount > 0);
		List<unit> allies = new List<unit>(), enemies = new List<unit>();
		foreach (unit u in UnityEngine.Object.FindObjectsOfType<unit>())
			(u.team == 0 ? allies : enemies).Add(u);
		Assert.Equal(1 + currentGame.GetFollowers().Length, allies.Count);
		Assert.Contains(allies, u => u.repMan == currentGame.GetHero());
		Assert.InRange(enemies.Count, 1, 2);
		Assert.Contains("  " + enemies[0].name, output.ToString());
		// Zoomed out, as a player would, so every unit stands on the screen, where a click can reach it.
		Host.Run(new StringReader("click zoomOut\nwait 0.5\nclick zoomOut\nwait 0.5\nclick zoomOut\nwait 1\n"));

		for (int turn = 0; turn < 100 && !manager.HasWon(); turn++) {
			string orders = "";
			foreach (unit a in allies) {
				unit near = null;
				foreach (unit e in enemies)
					if (!e.Dead() && (near == null || Vector2.Distance(a.truePos, e.truePos) < Vector2.Distance(a.truePos, near.truePos)))
						near = e;
				if (a.Dead() || near == null)
					continue;
				Vector2 to = Vector2.MoveTowards(near.truePos, a.truePos, 24);
				if (Vector2.Distance(a.truePos, near.truePos) > 40)
					orders += "drag " + a.name + " " + to.x + " " + to.y + "\n";
				else if (a.repMan.jobType != fjob.Medic)
					orders += "click " + a.name + "\nkey Q\nkey V\nclick " + near.name + "\n";
				orders += "wait 0.3\n";
			}
			// An enemy may fall while orders are given: a key pressed after the victory leaves the battle.
			foreach (string line in (orders + "key LeftControl\nkey LeftControl\nwait 8").Split('\n'))
				if (!manager.HasWon())
					Host.Command(line);
			// Orders wait for the next planning phase and the last deaths.
			for (int w = 0; w < 30 && !manager.HasWon() && manager.GetCurrentState() != 0; w++)
				Host.Run(new StringReader("wait 1\n"));
			Host.Run(new StringReader("wait 2\n"));
		}
		Assert.True(manager.HasWon(), SceneManager.GetActiveScene().name);

		// F1 ranks up; as the victory's key, it leads back to the old map.
		Host.Run(new StringReader("wait 2\nkey F1\nwait 4\n"));
		Assert.All(currentGame.GetFollowers(), f => Assert.Equal(fjob.Ram, f.jobType));
		Assert.Equal("worldMap", SceneManager.GetActiveScene().name);
	}
}
