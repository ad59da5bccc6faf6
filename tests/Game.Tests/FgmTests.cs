using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The persistent manager fgm: the save path as the title menu joins it, battle rewards and the
// cutscene and menu flags that the other screens ask it about.
public class FgmTests
{
	public FgmTests()
	{
		EngineLoop.Reset();
		Cleanup.EndMenus();
	}

	static battleEquipable Item(string name)
	{
		battleEquipable be = new battleEquipable();
		be.name = name;
		return be;
	}

	[Fact]
	public void SaveIsLoadedThroughFgmAndWrittenBackWithPlayTime()
	{
		// As the title scene does: a Cleanup object makes fgm from Resources; its systems start
		// without errors.
		List<string> errors = new List<string>();
		Application.LogCallback onLog = (condition, stackTrace, type) => {
			if (type == LogType.Error || type == LogType.Exception) {
				errors.Add(condition + "\n" + stackTrace);
			}
		};
		Application.logMessageReceived += onLog;
		new GameObject("cleanup").AddComponent<Cleanup>();
		for (int i = 0; i < 4; i++) {
			EngineLoop.RunFrame();
		}
		Application.logMessageReceived -= onLog;
		Assert.Equal(new string[0], errors.ToArray());
		Assert.NotNull(fgm.inst);

		// The load-game panel lists the saves when the title opens, which makes the saves folder.
		gameSaveLoader.AllSaves(true);

		string name = "fgmTest" + Guid.NewGuid().ToString("N").Substring(0, 6);
		gameSave made = new gameSave();
		made.saveName = name;
		made.lastLoc = "forestEdge";
		partyMember logan = new partyMember();
		logan.character = flamChar.Logan;
		logan.level = 3;
		made.saveCaravan.AddPartyMember(logan);
		made.saveCaravan.AddItem(Item("vulnerary"));
		made.saveCaravan.silver = 12;
		made.timeMin = 59;
		made.timeSec = 59;
		gameSaveLoader.Save(made, name);

		// Listed again, the new save is there; the chosen one is handed to fgm.
		gameSave listed = null;
		foreach (gameSave g in gameSaveLoader.AllSaves()) {
			if (g.saveName == name) {
				listed = g;
			}
		}
		Assert.NotNull(listed);
		fgm.LoadSave(listed);

		Assert.Same(listed, fgm.CurrentSave());
		Assert.Same(listed.saveCaravan, fgm.GetCaravan());
		Assert.Equal(12, fgm.GetCaravan().silver);
		Assert.Single(fgm.GetParty());
		Assert.Equal(flamChar.Logan, fgm.GetParty()[0].character);
		Assert.Equal(3, fgm.GetParty()[0].level);
		Assert.Equal("vulnerary", fgm.GetInventory(false)[0].name);
		Assert.True(fgm.CurrentSave().HasFact("logan_in_party"));
		Assert.Equal("forestEdge", fgm.inst.prevVisiting);
		Assert.Equal(string.Empty, fgm.currentlyVisiting);

		// Play time goes on from the save's 0:59:59 while it is loaded.
		for (int i = 0; i < 70; i++) {
			EngineLoop.RunFrame();
		}
		Assert.Equal(1, fgm.timeHr);
		Assert.Equal(0, fgm.timeMin);

		fgm.GetCaravan().silver += 5;
		fgm.SaveCurrent();

		gameSave reread = gameSaveLoader.Load(name + ".flam");
		Assert.Equal(17, reread.saveCaravan.silver);
		Assert.Equal(1, reread.timeHr);
		Assert.Equal(0, reread.timeMin);
		Assert.Equal(flamChar.Logan, reread.saveCaravan.party[0].character);
	}

	[Fact]
	public void BattleRewardsAreEarnedOnceAndDroppedOnDefeat()
	{
		new GameObject("fgm").AddComponent<fgm>();
		EngineLoop.RunFrame();
		gameSave s = new gameSave();
		s.saveName = "rewards";
		fgm.LoadSave(s);

		fgm.AddBattleReward(Item("cherrybomb"));
		fgm.EarnBattleRewards();
		fgm.EarnBattleRewards();
		Assert.Single(fgm.GetCaravan().inventory);

		// A lost or restarted battle clears what was found in it.
		fgm.AddBattleReward(Item("flaros"));
		fgm.ClearBattleReward();
		fgm.EarnBattleRewards();
		Assert.Single(fgm.GetCaravan().inventory);
		Assert.Equal("cherrybomb", fgm.GetCaravan().inventory[0].name);
	}

	[Fact]
	public void CutsceneAndMenuFlags()
	{
		Assert.False(fgm.CutsceneOrMenu());

		fgm.cutscene = true;
		Assert.True(fgm.Cutscene());
		Assert.False(fgm.MenuIsOpen());
		Assert.True(fgm.CutsceneOrMenu());
		Cleanup.EndMenus();
		Assert.False(fgm.CutsceneOrMenu());

		// A dialogue line counts as a cutscene too.
		dialogueScreen.doingCutscene = true;
		Assert.True(fgm.Cutscene());
		Cleanup.EndMenus();

		OptionsMenu.active = true;
		Assert.True(fgm.MenuIsOpen());
		Assert.False(fgm.Cutscene());
		Assert.True(fgm.CutsceneOrMenu());
		Cleanup.EndMenus();
		Assert.False(fgm.CutsceneOrMenu());
	}

	// Every job is in the level-up table, which promotes along basicMen's lines and allows the
	// weapon types of the job's own abilities (ability.SetWeapons), "none" last.
	[Fact]
	public void LevelUpTableHoldsEveryJobWithItsPromotionsAndWeapons()
	{
		new GameObject("cleanup").AddComponent<Cleanup>();
		EngineLoop.RunFrame();
		Dictionary<fjob, List<fjob>> promotions = new Dictionary<fjob, List<fjob>>();
		foreach (fjob job in Enum.GetValues(typeof(fjob))) {
			if (job == fjob.NONE) {
				continue;
			}
			Assert.True(jobStatInfo.GetStartingStats(job)[0] > 0, job.ToString());
			man m = basicMen.GetManFromJob(job);
			if (m.previousJobs.Length > 0) {
				fjob from = m.previousJobs[m.previousJobs.Length - 1];
				if (!promotions.ContainsKey(from)) {
					promotions[from] = new List<fjob>();
				}
				promotions[from].Add(job);
			}
			List<weaponType> weapons = new List<weaponType>();
			foreach (ability a in new ability[] { abilityPrefabs.GetAbilityFromJob(job), abilityPrefabs.GetDefensiveAbilityFromJob(job) }) {
				if (a != null) {
					a.SetWeapons();
					weapons.AddRange(a.weapons.FindAll(w => w != weaponType.none && !weapons.Contains(w)));
				}
			}
			while (weapons.Count < 5) {
				weapons.Add(weaponType.none);
			}
			Assert.Equal(weapons.ToArray(), jobVal.GetJob(job.ToString().ToLower()).canUse);
		}
		for (fjob job = fjob.Soldier; job <= fjob.Assassin; job++) {
			List<fjob> upgrades = new List<fjob>(rankUpScreen.UpgradesForClass(job));
			upgrades.RemoveAll(j => j == fjob.NONE);
			Assert.Equal(promotions.ContainsKey(job) ? promotions[job] : new List<fjob>(), upgrades);
		}
	}
}
