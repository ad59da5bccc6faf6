using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The map's menus, driven from the title through the chapter-three skip with the commands a player types.
public partial class HostTests
{
	// A new game on the chapter-three skip, on the map once the totem's tip is read and clicked away.
	void ChapterThree(string name, string commands)
	{
		Start("click main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\nclick nameEntryBtn\ntype " + name + "\nkey Return\nwait 0.5\nclick skip3\nwait 8\nclick Tooltip\nwait 1\n" + commands);
	}

	void Run(string commands)
	{
		Host.Run(new StringReader(commands));
	}

	// The level-up table's starting stats of the job, then its bonus for each level past the first.
	static int[] TableStats(fjob job, int level)
	{
		int[] stats = jobStatInfo.GetStartingStats(job);
		for (int l = 2; l <= level; l++) {
			int[] boon = jobStatInfo.GetLevelBoon(job, l);
			for (int i = 0; i < 5; i++)
				stats[i] += boon[i];
		}
		return stats;
	}

	[Fact]
	public void ThePartyMenuShowsEachMemberWithTheTablesStatsEquipsAndPromotesAndItsSaveKeepsThem()
	{
		string name = "party" + Guid.NewGuid().ToString("N").Substring(0, 6);
		ChapterThree(name, "click partyButton\nwait 2\n");

		partyMember[] party = fgm.GetParty();
		Assert.Equal(party.Length, partyMenu.inst.Chars().Length);
		partyMenuMainCharDisplay shown = partyMenu.inst.mainChar;
		for (int i = 0; i < party.Length; i++) {
			Run("click " + (i == 0 ? "charButton" : "charButton(Clone)#" + i) + "\nwait 1\n");
			Assert.Same(party[i], shown.currentPM);
			Assert.Equal("LEVEL " + party[i].level, shown.level.text);
			Assert.Equal(TableStats(party[i].ToMan().jobType, party[i].level), new int[] { int.Parse(shown.hp.text), int.Parse(shown.str.text), int.Parse(shown.def.text), int.Parse(shown.spd.text), int.Parse(shown.rng.text) });
		}

		// The last member shown takes the first accessory (the list opens on them: the party holds no weapon), then
		// the first consumable, and is promoted to the first job the table lists for them.
		partyMember last = party[party.Length - 1];
		fjob promotion = rankUpScreen.UpgradesForClass(last.ToMan().jobType)[0];
		Run("click itemBtn(Clone)\nwait 1\nclick sort2\nwait 1\nclick itemBtn(Clone)\nwait 1\nclick rankUpButton\nwait 1\nclick clickToPromote\nwait 3\nclick partySave\nwait 1\n");

		partyMember saved = gameSaveLoader.Load(name + ".flam").saveCaravan.party[party.Length - 1];
		Assert.IsType<cavalierboots>(saved.currentAccessory);
		Assert.IsType<cherrybomb>(saved.currentConsumable);
		Assert.Equal(promotion, saved.job);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	[Fact]
	public void APromotionClickedAgainWhileItPlaysPromotesTheMemberOnce()
	{
		string name = "promo" + Guid.NewGuid().ToString("N").Substring(0, 6);
		ChapterThree(name, "click partyButton\nwait 2\n");

		// The last member is promoted; the promote button is clicked a second time while the promotion plays.
		partyMember[] party = fgm.GetParty();
		fjob job = party[party.Length - 1].ToMan().jobType;
		fjob promotion = rankUpScreen.UpgradesForClass(job)[0];
		Run("click charButton(Clone)#" + (party.Length - 1) + "\nwait 1\nclick rankUpButton\nwait 1\nclick clickToPromote\nwait 0.1\nclick clickToPromote\nwait 3\nclick partySave\nwait 1\n");

		partyMember saved = gameSaveLoader.Load(name + ".flam").saveCaravan.party[party.Length - 1];
		Assert.Equal(promotion, saved.job);
		Assert.Equal(new fjob[] { job }, saved.prevJobs);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	[Fact]
	public void TheShopAtNochwoodSellsForSilverRefusesWhatThePartyCannotAffordAndTheSavedGameKeepsTheEquippedPurchase()
	{
		string name = "shop" + Guid.NewGuid().ToString("N").Substring(0, 6);
		ChapterThree(name, "click nochwood\nwait 8\nclick shopButton\nwait 2\nclick shopItem0\nwait 1\nclick shopItem4\nwait 1\n");

		// A longsword for 60 of the 150 silver; the earthshaker's 200 is more than is left.
		Assert.Equal(90, fgm.GetCaravan().silver);
		Assert.Single(Array.FindAll(fgm.GetInventory(true), i => i is battleWeapon));

		Run("click shopClose\nwait 1\nclick partyButton\nwait 2\nclick sort0\nwait 1\nclick itemBtn(Clone)\nwait 1\nclick partyButton\nwait 1\nkey Escape\nwait 1\nclick sysSave\nwait 1\n");

		gameSave saved = gameSaveLoader.Load(name + ".flam");
		Assert.Equal(90, saved.saveCaravan.silver);
		Assert.IsType<longsword>(saved.saveCaravan.party[0].currentWeapon);
		shop.shopState state = saved.GetShopState(1);
		Assert.Equal(1, state.items[0].numBought);
		Assert.Equal(0, state.items[4].numBought);
	}

	[Fact]
	public void TheMemberPickedInTheCaravansRowIsEquippedWithTheRightClickedItemAndTheSaveKeepsIt()
	{
		string name = "row" + Guid.NewGuid().ToString("N").Substring(0, 6);
		ChapterThree(name, "click partyButton\nwait 2\nclick caravanMember(Clone)#3\nwait 1\nclick item(Clone)\nhold Mouse1 0.1\nwait 1\nclick partySave\nwait 1\n");

		// The caravan's first item, the cavalier boots, goes to the third member.
		gameSave saved = gameSaveLoader.Load(name + ".flam");
		Assert.IsType<cavalierboots>(saved.saveCaravan.party[2].currentAccessory);
		Assert.Null(saved.saveCaravan.party[0].currentAccessory);
	}

	[Fact]
	public void ASlotLeftBehindWhenTheCaravansItemsRunShortCannotEquipAnItemTwice()
	{
		string name = "few" + Guid.NewGuid().ToString("N").Substring(0, 6);
		string equip = "click caravanMember(Clone)#{0}\nwait 1\nclick item(Clone)\nhold Mouse1 0.1\nwait 1\n";
		// Six of the ten items go to the members, so four are left on the page of five.
		ChapterThree(name, "click partyButton\nwait 2\n" + string.Format(equip, 3) + string.Format(equip, 1) + string.Format(equip, 2)
			+ string.Format(equip, 4) + string.Format(equip, 4) + string.Format(equip, 5)
			+ "click caravanMember(Clone)#6\nwait 1\nclick item(Clone)#5\nhold Mouse1 0.1\nwait 1\n");

		caravan c = fgm.inst.currentSave.saveCaravan;
		int held = 0;
		foreach (partyMember pm in c.party)
			held += (pm.currentWeapon != null ? 1 : 0) + (pm.currentAccessory != null ? 1 : 0) + (pm.currentConsumable != null ? 1 : 0);
		Assert.Equal(4, c.inventory.Length);
		Assert.Equal(10, c.inventory.Length + held);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	[Fact]
	public void ATotemPowerEquippedIsSavedTheSaveScreenLoadsThatSaveAndTheSystemMenuGoesBackToTheTitle()
	{
		string name = "totem" + Guid.NewGuid().ToString("N").Substring(0, 6);
		ChapterThree(name, "click totemButton\nwait 2\nclick surge\nclick surge\nwait 1\n");
		Assert.Equal("surge", gameSave.GetString("totemPowerEquipped_0"));

		// The menu's two tips are clicked away; the game is saved from the party menu, which opens the save screen
		// (LOAD, then SURE?).
		Run("click Tooltip\nwait 4\nclick Tooltip\nwait 1\nclick totemButton\nwait 1\nclick partyButton\nwait 2\nclick partySave\nwait 1\nclick partyLoad\nclick partyLoad\nwait 5\n");
		Assert.Equal("saveScreen", SceneManager.GetActiveScene().name);
		// The cards stand in a row, newest last: the mouse rests at the right edge, above them, until the row has
		// scrolled to its end.
		Run("clickat 239 100\nwait 6\n");
		int card = 0, n = 0;
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
			if (g.name != "saveCard(Clone)")
				continue;
			n++;
			if (g.GetComponent<saveCard>().currentSave.saveName == name)
				card = n;
		}
		Assert.NotEqual(0, card);
		Run("click saveCard(Clone)#" + card + "\nwait 6\n");
		Assert.Equal("abbolMap", SceneManager.GetActiveScene().name);
		Assert.Equal(name, fgm.CurrentSave().saveName);
		Assert.Equal("surge", gameSave.GetString("totemPowerEquipped_0"));

		Run("key Escape\nwait 1\nclick sysTitle\nwait 5\n");
		Assert.Equal("newTitle", SceneManager.GetActiveScene().name);
	}

	// Battle preparation's own totem button opens the battle's totem menu while the preparation tip (its second box)
	// still shows; the power equipped there is the battle's once the party is readied.
	[Fact]
	public void APowerEquippedInBattlePreparationIsTheBattles()
	{
		ChapterThree("prep" + Guid.NewGuid().ToString("N").Substring(0, 6), "click meadow\nwait 10\nclick goButton\nwait 6\nclick Tooltip\nwait 3\nclick Tooltip\nwait 3\nclick totemButton#2\nwait 3\nclick surge\nclick surge\nwait 1\n");
		Assert.Equal("surge", gameSave.GetString("totemPowerEquipped_0"));

		Run("click Tooltip\nwait 3\nclick Tooltip\nwait 2\nclick totemButton#2\nwait 2\nkey LeftControl\nkey LeftControl\nwait 6\n");
		Assert.Equal(1, TotemMenu.NumTotemsEquipped());
		Assert.Contains("Your equipped powers", GameObject.Find("tipText").GetComponent<TextMesh>().text);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	// In Meadow's battle preparation the menu's START button shows, and a click on it readies the party: the
	// preparation ends and the battle begins.
	[Fact]
	public void TheStartButtonOfBattlePreparationStartsTheBattle()
	{
		ChapterThree("start" + Guid.NewGuid().ToString("N").Substring(0, 6), "click meadow\nwait 10\nclick goButton\nwait 6\nclick Tooltip\nwait 3\nclick Tooltip\nwait 3\n");
		Assert.True(preparationsMenu.preparing);

		Run("click startBattleButton\nwait 6\n");
		Assert.DoesNotContain("nothing active is named startBattleButton", output.ToString());
		Assert.False(preparationsMenu.preparing);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	// In Meadow, the camera panned up a little so the enemies stand clear of the phase button, a click on the archer
	// draws its movement range as cells of the grid, and a second click its vision range.
	[Fact]
	public void AMeadowEnemyClickedShowsItsMovementRangeThenItsVisionRange()
	{
		ChapterThree("look" + Guid.NewGuid().ToString("N").Substring(0, 6), "click meadow\nwait 10\nclick goButton\nwait 6\nclick Tooltip\nwait 3\nclick Tooltip\nwait 3\nkey LeftControl\nkey LeftControl\nwait 6\nclick Tooltip\nwait 3\nhold UpArrow 0.3\n");
		foreach (string range in new[] { "MOVEMENT RANGE", "VISION RANGE" }) {
			Run("click Archer []\nwait 3\n");
			Assert.Equal(range, GameObject.Find("enemyMoveText").GetComponent<TextMesh>().text);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), b => b.name == "bl" && b.sprite != null);
		}
		Assert.DoesNotContain("Exception", output.ToString());
	}

	// Surge, equipped on the map, is the battle's first power tab. Logan walks west and then charges the soldier; the
	// tab (clicked twice: the first click leaves Logan) gives the placer, which follows the mouse and drops at a click,
	// halfway along Logan's walk, with its time: 2. A right click on it gives the use back. Dropped again, it fires 2
	// seconds into the acting, as Logan passes: he alone is surged, and his charge deals 4 more (the charge
	// alone deals 6). Its one use is spent for the battle.
	[Fact]
	public void ATotemPowerPulledFromItsTabFiresAtItsTimeOnTheAlliesInItsRadius()
	{
		ChapterThree("power" + Guid.NewGuid().ToString("N").Substring(0, 6), "click totemButton\nwait 2\nclick surge\nclick surge\nwait 1\nclick Tooltip\nwait 3\nclick Tooltip\nwait 1\nclick totemButton\nwait 1\nclick meadow\nwait 10\nclick goButton\nwait 6\nclick Tooltip\nwait 3\nclick Tooltip\nwait 3\nkey LeftControl\nkey LeftControl\nwait 6\nclick Tooltip\nwait 3\n");
		AbbolAbility tab = AbbolAbilities.inst.abilities[0];
		Assert.Equal("surge", tab.nameText.text);
		string place = "click powerTab0\nwait 0.5\nmove -90 -62\nwait 1\nclickat -90 -62\nwait 1\n";
		Run("drag LOGAN -160 -41\nwait 0.3\nkey Q\nclick Soldier []\nwait 1\nclick powerTab0\nwait 1\n" + place);
		Assert.Equal("2", UnityEngine.Object.FindObjectOfType<TimedBattleEffect>().num.text);
		Assert.Equal(1, tab.usesSoFar);
		Run("rclickat -90 -62\nwait 1\n");
		Assert.Null(UnityEngine.Object.FindObjectOfType<TimedBattleEffect>());
		Assert.Equal(0, tab.usesSoFar);

		Run(place);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<TimedBattleEffect>());
		unit soldier = GameObject.Find("Soldier []").GetComponent<unit>();
		int health = soldier.health;
		Run("key LeftControl\nkey LeftControl\n");
		for (int i = 0; i < 100 && UnityEngine.Object.FindObjectOfType<TimedBattleEffect>() != null; i++)
			Run("wait 0.05\n");
		Assert.InRange(manager.inst.GetTurnTimer(), 2f, 2.1f);
		foreach (unit u in UnityEngine.Object.FindObjectsOfType<unit>())
			Assert.Equal(u.name == "LOGAN", u.allConditions.Exists(c => c is SurgeEffect));
		for (int i = 0; i < 100 && soldier.health == health; i++)
			Run("wait 0.05\n");
		Assert.Equal(health - 10, soldier.health);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<TextMesh>(), t => t.name == "damage" && t.text == "10");
		Run("wait 8\n");
		Assert.Equal(0, manager.GetCurrentState());
		Assert.True(tab.transform.position.x > 240);
		Assert.DoesNotContain("Exception", output.ToString());
	}
}
