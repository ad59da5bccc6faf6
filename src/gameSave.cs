/*
 * Holds one save slot's serializable state: map state, location, a string-keyed variable table, a
 * list of lowercase facts, the caravan, shop states and play time. Constructors and preset
 * factories build new or test saves, and instance methods manage shop states and facts, with
 * HasFact also answering a few query forms. The static helpers read and write variables of
 * whichever save fgm.CurrentSave() returns, not of a given instance. Relationship levels and
 * conversation flags are built on top of those helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
[System.Serializable]
public class gameSave  {
	public int percent = 25;
	public mapState forestState;
	public int playerLocation;
	public int[] lastDraftOrder;
	public string lastLoc = "Forest Edge";
	public string lastLocName = "Forest Edge";
	public myTable variables;
	public List<string> facts;
	public int numFacts;
	public System.DateTime dateSaved = new System.DateTime(2014,12,1);
	public int availableSkit = 1;
	public caravan saveCaravan;
	public int timeSec; 
	public int timeMin; 
	public int timeHr;
	public string saveName;
	public shop.shopState[] shopStates;
	public bool toIntro;
	public bool unsavedChanges;
	public Difficulty.Type difficulty;

	/// <summary>
	/// Prefix for per-level call strings; the same key form is written directly as mapState_
	/// entries and read by the locationunlocked query.
	/// </summary>
	private static readonly string mapStatePrefix = "mapState_";


	/// <summary>
	/// Leaves forestState, location and party unset; the preset factories fill them in after this.
	/// </summary>
	public gameSave(){
		saveName = "no name";
		saveCaravan = new caravan();
		saveCaravan.SetParent(this);
		variables = new myTable();
		facts = new List<string>();
		numFacts = 0;
	}

	public gameSave(bool newGame, string name){
		saveName = name;
		saveCaravan = new caravan();
		saveCaravan.SetParent(this);
		variables = new myTable();
		facts = new List<string>();
		numFacts = 0;

		// For a new game the forest map comes from the worldmap/newGameValues resource and a
		// vulnerary is added. BasicNewGameSave runs last and clears lastLocName again.
		if(newGame){
			toIntro = true;
			forestState = new mapState();
			forestState = (Resources.Load("worldmap/newGameValues") as GameObject).GetComponent<newGameMap>().newGameMapState;
			playerLocation = 0;
			percent = 0;
			lastLoc  = string.Empty;
			lastLoc = "Forest Edge";
			lastLocName = "Forest Edge";
			saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("vulnerary"));
			BasicNewGameSave();
		}
	}

	/// <summary>
	/// Linear search by ID, returning null when no state has that ID; an empty array is created
	/// first if none was loaded.
	/// </summary>
	public shop.shopState GetShopState(int id){
		if(shopStates == null){
			shopStates = new shop.shopState[0];
		}
		foreach(shop.shopState s in shopStates){
			if(s.ID == id){
				return s;
			}
		}
		return null;
	}

	/// <summary>
	/// Replaces the first state with the same ID in place and otherwise appends, so saving one shop
	/// repeatedly does not grow the array.
	/// </summary>
	public void SaveShopState(shop.shopState s){
		if(shopStates == null){
			shopStates = new shop.shopState[0];
		}
		for(int i = 0; i < shopStates.Length; i++){
			if(shopStates[i].ID == s.ID){
				shopStates[i] = s;
				return;
			}
		}
		shopStates = tools.AddToArray(shopStates,s);
	}

	//facts
	public void AddFact(string s){
		// Facts are stored lowercased and not added twice. Because HasFact is consulted, a string
		// starting with a query keyword is tested as that query instead.
		s = s.ToLower();
		if(HasFact(s)){
			return;
		}
		facts.Add(s);
		Debug.Log("Adding fact to save: " + s);
	}

	public void RemoveFact(string s){
		// HasFact lowercases only for the list lookup, so removal uses the lowercased string too.
		if(HasFact(s)){
			facts.Remove(s.ToLower());
		}
	}

	public bool HasFact(string s){
		
		// Strings of the form keyword~argument are answered from live data instead of the fact
		// list. The keyword is matched case-sensitively before lowercasing, so only all-lowercase
		// keywords act as queries. A keyword with no ~argument throws on split[1].
		string[] split = s.Split('~');

		if(split[0].Equals("partycontains")){
			return saveCaravan.HasPartyMember(split[1]);
		}
		if(split[0].Equals("canafford")){
			// canafford~N is true when silver is at least N, e.g. canafford~40 with exactly 40
			// silver.
			return saveCaravan.silver >= parseHelper.ParseInt(split[1]);
		}
		if(split[0].Equals("haskey")){
			// Key names are compared case-insensitively.
			string nam = split[1].ToLower();
			for(int i = 0; i < saveCaravan.keys.Length; i++){
				if(saveCaravan.keys[i].name.ToLower() == nam){
					return true;
				}
			}
			return false;
		}

		if(split[0].Equals("locationunlocked")){
			// Reads through static GetString, so this checks the current save's mapState_ entry
			// rather than this instance's; any non-empty value counts as unlocked.
			string stateVariable = GetString("mapState_" + split[1]);
			if(stateVariable == null || stateVariable == string.Empty){
				return false;
			}
			return true;
		}

		s = s.ToLower();
		if(facts.Contains(s))
			return true;
		return false;
	}

	/// <summary>
	/// Starting state: a level 1 party leader, the forest edge map state and three empty totem
	/// slots.
	/// </summary>
	private void BasicNewGameSave(){
		man character = new man();
		character.currentCharacter = flamChar.Logan;
		character.level = 1;

		character.KickStart();
		lastLocName = string.Empty;

		saveCaravan.AddPartyMember(character);
		variables.Add("mapState_forestEdge","forestEdge");
		AddEmptyTotemSlots(variables);

		return;
	}

	/// <summary>
	/// The three totem power slots start empty: TotemMenu takes a missing slot for an equipped one.
	/// </summary>
	private static void AddEmptyTotemSlots(myTable vars){
		for(int i = 0; i < 3; i++){
			vars.Add("totemPowerEquipped_" + i, string.Empty);
		}
	}

	/// <summary>
	/// Builds a test save for a chapter 2 start: four level 5 party members, two vulneraries
	/// followed by CleanUpItems, 40 silver, preset map states and one key item.
	/// </summary>
	public static gameSave Chapter2Preview(){
		// The parameterless constructor is used so caravan, variables and facts exist before being
		// filled.
		gameSave toReturn = new gameSave();
		toReturn.forestState = new mapState();
		toReturn.forestState = (Resources.Load("worldmap/newGameValues") as GameObject).GetComponent<newGameMap>().newGameMapState;
		toReturn.playerLocation = 0;
		toReturn.percent = 25;
		toReturn.lastLoc  = "nochwood";
		toReturn.saveName = "Ch2Preview";

		man m = new man();
		m.currentCharacter = flamChar.Logan;
		m.level = 5;
		m.KickStart();
		toReturn.saveCaravan.AddPartyMember(m);
		m = new man();
		m.currentCharacter = flamChar.Arberine;
		m.level = 5;
		m.KickStart();
		toReturn.saveCaravan.AddPartyMember(m);
		m = new man();
		m.currentCharacter = flamChar.Hommel;
		m.level = 5;
		m.KickStart();
		toReturn.saveCaravan.AddPartyMember(m);
		m = new man();
		m.currentCharacter = flamChar.Deliah;
		m.level = 5;
		m.KickStart();
		toReturn.saveCaravan.AddPartyMember(m);

		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("Vulnerary"));
		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("Vulnerary"));
		toReturn.saveCaravan.CleanUpItems();

		toReturn.variables.Add("color","red");
		toReturn.saveCaravan.silver = 40;
		toReturn.variables.Add("mapState_forestEdge","noVisit");
		toReturn.variables.Add("mapState_abandonedTower","noVisit");
		toReturn.variables.Add("mapState_crossing","noVisit");
		toReturn.variables.Add("mapState_cottage","noVisit");
		toReturn.variables.Add("mapState_nochwood","nochwoodPeaceful");
		toReturn.variables.Add("mapState_boulder","noVisit");
		toReturn.variables.Add("mapState_hilt","noVisit");
		toReturn.variables.Add("nochwood","afterReturn");
		toReturn.variables.Add("abbol_storm2","full");
		toReturn.variables.Add("mapState_passageEntrance","passageEntrancePeaceful");
		toReturn.variables.Add("overrideObjective","passageEntrancePeaceful");


		keyItem temp = new keyItem();
		temp.name = "Abbol Letter";
		temp.description = "Lord Waldalla's notice to all the lords of Abbol.";
		temp.longDescription = "Lord Waldalla's notice to all the lords of Abbol. Stamped with a fir tree, the symbol of Nochwood.";
		temp.spriteFilename = "abbolLetter";
		toReturn.saveCaravan.AddKey(temp);

		toReturn.toIntro = false;
		toReturn.variables.Add("sidechar_olin","saved");
		AddEmptyTotemSlots(toReturn.variables);
		return toReturn;

	}

	/// <summary>
	/// Like Chapter2Preview but further along: six level 11 members, more items, 150 silver, four
	/// totem unlock facts and 50 each of blood, shadow and light. It reuses the Ch2Preview save
	/// name.
	/// </summary>
	public static gameSave CurrentDebugSave(){
		gameSave toReturn = new gameSave();
		toReturn.forestState = new mapState();
		toReturn.forestState = (Resources.Load("worldmap/newGameValues") as GameObject).GetComponent<newGameMap>().newGameMapState;
		toReturn.playerLocation = 0;
		toReturn.percent = 25;
		toReturn.lastLoc  = "meadow";
		toReturn.saveName = "Ch2Preview";

		man m = new man();
		m.currentCharacter = flamChar.Logan;
		m.level = 11;
		m.KickStart();
		toReturn.saveCaravan.AddPartyMember(m);
		m = new man();
		m.currentCharacter = flamChar.Arberine;
		m.level = 11;
		m.KickStart();
		toReturn.saveCaravan.AddPartyMember(m);
		m = new man();
		m.currentCharacter = flamChar.Hommel;
		m.level = 11;
		m.KickStart();
		toReturn.saveCaravan.AddPartyMember(m);
		m = new man();
		m.currentCharacter = flamChar.Deliah;
		m.level = 11;
		m.KickStart();
		toReturn.saveCaravan.AddPartyMember(m);
		m = new man();
		m.currentCharacter = flamChar.Mott;
		m.level = 11;
		m.KickStart();
		toReturn.saveCaravan.AddPartyMember(m);
		m = new man();
		m.currentCharacter = flamChar.Roland;
		m.level = 11;
		m.KickStart();
		toReturn.saveCaravan.AddPartyMember(m);
		toReturn.saveCaravan.silver = 150;

		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("Vulnerary"));
		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("Vulnerary"));
		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("woodshield"));
		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("cherrybomb"));
		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("cherrybomb"));
		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("cherrybomb"));
		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("dancingshoes"));
		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("cavalierboots"));
		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("flaros"));
		toReturn.saveCaravan.AddItem(getBattleEquipable.GetBattleEquipable("flaros"));
		toReturn.saveCaravan.CleanUpItems();

		toReturn.variables.Add("color","red");
		toReturn.variables.Add("mapState_forestEdge","noVisit");
		toReturn.variables.Add("mapState_abandonedTower","noVisit");
		toReturn.variables.Add("mapState_crossing","noVisit");
		toReturn.variables.Add("mapState_cottage","noVisit");
		toReturn.variables.Add("mapState_nochwood","nochwoodPeaceful");
		toReturn.variables.Add("mapState_boulder","noVisit");
		toReturn.variables.Add("mapState_hilt","noVisit");
		toReturn.variables.Add("nochwood","afterReturn");
		toReturn.variables.Add("abbol_storm2","no");
		toReturn.variables.Add("mapState_passageEntrance","passageEntrancePeaceful");
		toReturn.variables.Add("mapState_underforest01","noVisit");
		toReturn.variables.Add("mapState_underforest02","noVisit");
		toReturn.variables.Add("mapState_meadow","meadow");
		toReturn.variables.Add("sidechar_olin","saved");
		AddEmptyTotemSlots(toReturn.variables);
		// AddFact lowercases these, so they are stored in lowercase.
		toReturn.AddFact("totemUnlocked_surge");
		toReturn.AddFact("totemUnlocked_fortify");
		toReturn.AddFact("totemUnlocked_shade");
		toReturn.AddFact("totemUnlocked_twilight");

		toReturn.saveCaravan.blood = 50;
		toReturn.saveCaravan.shadow = 50;
		toReturn.saveCaravan.light = 50;

		toReturn.saveCaravan.AddKey("Totem of Mind","Mysterious idol that allows communication via the Sigian language.","tongueTotem");

		return toReturn;
		
	}

	//variable junk
	public static string GetString(string key, string defaultValue = null){
		// Returns defaultValue when no save is current or the key is missing, e.g. "0" for
		// relationship levels.
		gameSave temp = fgm.CurrentSave();
		if(temp == null)
			return defaultValue;
		if(temp.variables.Contains(key))
			return temp.variables.Get(key);
		else
			return defaultValue;
	}

	public static void SetString(string key, string value){
		gameSave temp = fgm.CurrentSave();
		if(temp == null)
			return;
		// Any write marks the current save as having unsaved changes; nothing happens when no save
		// is current.
		temp.unsavedChanges = true;
		temp.variables.Add(key,value);
		Debug.Log("Setting save keyval...\nkey: " + key + "\nvalue: " + value);
	}

	public static void SetLevelCallString(string levelName, string callString){
		SetString(mapStatePrefix+levelName,callString);
	}

	public static string GetLevelCallString(string levelName, string defaultValue = null){
		return GetString(mapStatePrefix+levelName,defaultValue);
	}

	//relationship stuffs
	
	public static string RelationshipKey(flamChar a, flamChar b){
		// Names are lowercased and put in CompareTo order, so both argument orders give the same
		// first_x_second key.
		string one = a.ToString().ToLower();
		string two = b.ToString().ToLower();
		if(one.CompareTo(two) < 0){
			return one+"_x_"+two;
		}
		else{
			return two+"_x_"+one;
		}
	}
	
	public static int RelationshipLevel(flamChar a, flamChar b){
		string level = gameSave.GetString(RelationshipKey(a,b)+"_level","0");
		// Int32.Parse throws if a non-numeric value was stored under the key.
		int intLevel = System.Int32.Parse(level);
		return intLevel;
	}
	
	public static int RelationshipLastConvoLevel(flamChar a, flamChar b){
		// The -10 default becomes tier -1 in NewConversationAvailable, below the tier of any real
		// level.
		string level = gameSave.GetString(RelationshipKey(a,b)+"_lastconvolevel","-10");
		int intLevel = System.Int32.Parse(level);
		return intLevel;
	}
	
	public static void SetRelationshipLastConvoLevel(flamChar a, flamChar b, int level){
		gameSave.SetString(RelationshipKey(a,b)+"_lastconvolevel",level.ToString());
	}
	
	public static void IncrementRelationship(flamChar a, flamChar b){
		string level = gameSave.GetString(RelationshipKey(a,b)+"_level","0");
		int intLevel = System.Int32.Parse(level);
		intLevel ++;
		// Each time the level reaches a multiple of 10, e.g. 9 to 10, both characters get their
		// _convoAvailable flag set.
		if(intLevel%10==0){
			gameSave.SetString(a.ToString().ToLower()+"_convoAvailable","true");
			gameSave.SetString(b.ToString().ToLower()+"_convoAvailable","true");
		}
		gameSave.SetString(RelationshipKey(a,b)+"_level",intLevel.ToString());
	}
	
	public static bool NewConversationAvailable(flamChar a, flamChar b = flamChar.None){
		
		// With one character, only that character's _convoAvailable flag is checked.
		if(b == flamChar.None){
			string level = gameSave.GetString(a.ToString().ToLower()+"_convoAvailable","false");
			
			return level.Equals("true");
		}
		
		int last = RelationshipLastConvoLevel(a,b);
		int max = RelationshipLevel(a,b);
		
		// Integer division turns levels into tiers of 10. A pair that never talked has last -1 and
		// max 0, so a conversation is reported. After last is recorded as 10, none is reported
		// until level 20, and once last reaches tier 6 none is reported again.
		last /= 10;
		max /= 10;
		
		if(last < max && last < 6){
			return true;
		}
		return false;
	}

	public static string GetRelationshipConversation(flamChar a, flamChar b, int index){
		Debug.Log("index rel level " + index);
		// Loads the pair's file from conversations/ by RelationshipKey and splits it on #. Index 0
		// is the text before the first #, and a missing file or an index past the last chunk
		// throws.
		TextAsset temp = Resources.Load<TextAsset>("conversations/" + RelationshipKey(a,b));
		string totalConvoString = temp.text;
		var chunkStrings = totalConvoString.Split('#');
		return chunkStrings[index];
	}
}
