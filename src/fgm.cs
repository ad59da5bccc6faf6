using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The persistent game manager. It sits on the root of the "fgm" prefab that Cleanup creates, with
/// the persistent systems on the same object or under it, and lives across scene loads. It holds
/// the loaded save and challenge, the cutscene and menu state, play time and the rewards of the
/// battle being fought. Party, items and money are not copied here: they are read from the save's
/// caravan.
/// </summary>
public class fgm : MonoBehaviour {

	public static fgm inst;

	public gameSave currentSave;
	public flamChallenge currentChallenge;
	/// <summary>
	/// Set when a battle is won; the map's progressor applies the victory once and clears it.
	/// </summary>
	public bool justWon;
	/// <summary>
	/// A save asked for after a battle; it is written once the map has applied the victory.
	/// </summary>
	public bool SAVE_QUEUED;
	public bool returnToChallenge;
	public bool noMusic;
	/// <summary>
	/// Location the avatar stood at when the save was loaded; the map starts there when nothing is
	/// being visited.
	/// </summary>
	public string prevVisiting = string.Empty;

	public static bool cutscene = false;
	public static string currentlyVisiting = string.Empty;
	public static bool DEMO = false;

	// Play time of the loaded save, counted while a save is loaded.
	public static int timeHr;
	public static int timeMin;
	public static int timeSec;
	private static float secondTimer;

	/// <summary>
	/// Items found in the current battle; they reach the caravan only when the battle is won.
	/// </summary>
	private static List<battleEquipable> battleRewards = new List<battleEquipable>();

	// Blood, light and shadow as they were when the current battle's manager appeared, so a
	// restart can take back what was earned or spent since.
	private static manager pointsManager;
	private static int pointsBlood;
	private static int pointsLight;
	private static int pointsShadow;

	private static bool waitingForPress = false;
	// Frame in which a skip was ordered; the order holds for that frame and the next, so readers
	// that update before and after the skip button both see it.
	private static int skipFrame = -10;

	private static readonly float DOUBLECLICKTIME = 0.5f;
	private static int clickFrame = -1;
	private static float lastClickTime = -10f;
	private static bool doubleClick = false;

	/// <summary>
	/// The level-up table: a comma separated text asset read with csvReader, so cells are indexed
	/// [column, row]. Each job has a block headed by its name. Below the name, rows 1 to 6 hold the
	/// starting stats and then the bonuses for the five levels of each rank, one column per stat
	/// (vitality, strength, defense, speed, range); row 8 holds the three jobs it can rank up to and
	/// row 9 the weapon types it can use.
	/// </summary>
	private static readonly string levelUpValuesPath = "levelUpValues";
	private static string[,] levelUpValues;
	private static bool levelUpValuesRead = false;

	void Awake () {
		if (inst == null) {
			inst = this;
		}
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
		if (inst != this) {
			return;
		}
		// Clicks are counted every frame, so a double click is seen even if nobody asked about
		// the first click.
		DoubleClick();

		if (currentSave == null) {
			return;
		}

		secondTimer += Time.unscaledDeltaTime;
		while (secondTimer >= 1f) {
			secondTimer -= 1f;
			timeSec++;
			if (timeSec >= 60) {
				timeSec = 0;
				timeMin++;
				if (timeMin >= 60) {
					timeMin = 0;
					timeHr++;
				}
			}
		}

		// A new battle manager means a new battle (or a restarted one): its starting points are
		// noted for RevertPoints.
		if (manager.inst != null && manager.inst != pointsManager) {
			pointsManager = manager.inst;
			pointsBlood = currentSave.saveCaravan.blood;
			pointsLight = currentSave.saveCaravan.light;
			pointsShadow = currentSave.saveCaravan.shadow;
		}
	}

	/// <summary>
	/// Turns the object off and on num times, time seconds each way, and leaves it on. Runs here so
	/// it goes on while the object itself is off.
	/// </summary>
	public void FlashActive(GameObject go, float time, int num) {
		StartCoroutine(FlashActiveRtn(go, time, num));
	}

	IEnumerator FlashActiveRtn(GameObject go, float time, int num) {
		for (int i = 0; i < num; i++) {
			if (go == null) {
				yield break;
			}
			go.SetActive(false);
			yield return new WaitForSeconds(time);
			if (go == null) {
				yield break;
			}
			go.SetActive(true);
			yield return new WaitForSeconds(time);
		}
	}

	/// <summary>
	/// Rebuilds the party menu's character buttons after the party changed.
	/// </summary>
	public void RecreatePartyMenu() {
		if (partyMenu.inst != null) {
			partyMenu.inst.RefreshAllChars();
		}
	}

	/// <summary>
	/// Destroys this manager with its systems and builds a fresh one from Resources, as after a
	/// resolution change; the loaded save, challenge and flags carry over.
	/// </summary>
	public static void RecreateFGM() {
		fgm old = inst;
		Cleanup.CleanFGM();
		GameObject fgmo = tools.CreateFromResources("fgm");
		inst = fgmo.GetComponent<fgm>();
		if (old != null) {
			inst.currentSave = old.currentSave;
			inst.currentChallenge = old.currentChallenge;
			inst.justWon = old.justWon;
			inst.SAVE_QUEUED = old.SAVE_QUEUED;
			inst.returnToChallenge = old.returnToChallenge;
			inst.noMusic = old.noMusic;
			inst.prevVisiting = old.prevVisiting;
		}
		fgmo.SetActive(true);
	}

	//saves

	/// <summary>
	/// Null when no fgm exists or no save is loaded.
	/// </summary>
	public static gameSave CurrentSave() {
		if (inst == null) {
			return null;
		}
		return inst.currentSave;
	}

	public static caravan GetCaravan() {
		return CurrentSave().saveCaravan;
	}

	public static partyMember[] GetParty() {
		return GetCaravan().party;
	}

	/// <summary>
	/// The caravan's inventory; abridged asks the caravan to count duplicates on one entry.
	/// </summary>
	public static battleEquipable[] GetInventory(bool abridged) {
		caravan c = GetCaravan();
		if (abridged) {
			c.AbridgeInventory();
		} else {
			c.UnabridgeInventory();
		}
		return c.inventory;
	}

	/// <summary>
	/// Makes gs the current save: its play time starts counting, nothing is being visited yet and
	/// the map starts at the save's last location.
	/// </summary>
	public static void LoadSave(gameSave gs) {
		inst.currentSave = gs;
		timeHr = gs.timeHr;
		timeMin = gs.timeMin;
		timeSec = gs.timeSec;
		secondTimer = 0f;
		currentlyVisiting = string.Empty;
		inst.prevVisiting = gs.lastLoc;
		inst.justWon = false;
		inst.SAVE_QUEUED = false;
		battleRewards.Clear();
		pointsManager = null;
	}

	/// <summary>
	/// Writes the current save to its file under its own name, with the play time so far.
	/// </summary>
	public static void SaveCurrent() {
		gameSave s = inst.currentSave;
		s.timeHr = timeHr;
		s.timeMin = timeMin;
		s.timeSec = timeSec;
		s.unsavedChanges = false;
		gameSaveLoader.Save(s, s.saveName);
	}

	public static void LoadChallenge(flamChallenge fc) {
		inst.currentChallenge = fc;
	}

	//battle rewards

	public static void AddBattleReward(battleEquipable be) {
		battleRewards.Add(be);
	}

	public static void ClearBattleReward() {
		battleRewards.Clear();
	}

	/// <summary>
	/// Puts the battle's rewards into the caravan and empties the list, so each is earned once.
	/// </summary>
	public static void EarnBattleRewards() {
		caravan c = GetCaravan();
		for (int i = 0; i < battleRewards.Count; i++) {
			c.AddItem(battleRewards[i]);
		}
		battleRewards.Clear();
	}

	/// <summary>
	/// Sets blood, light and shadow back to what they were when the current battle began.
	/// </summary>
	public static void RevertPoints() {
		if (pointsManager == null) {
			return;
		}
		caravan c = GetCaravan();
		c.blood = pointsBlood;
		c.light = pointsLight;
		c.shadow = pointsShadow;
	}

	//cutscenes and menus

	public static bool Cutscene() {
		return cutscene || dialogueScreen.doingCutscene;
	}

	public static bool MenuIsOpen() {
		return systemMenu.active || partyMenu.enabled || TotemMenu.active || OptionsMenu.active || FeedbackMenu.active || DreamMenu.active;
	}

	public static bool CutsceneOrMenu() {
		return Cutscene() || MenuIsOpen();
	}

	/// <summary>
	/// A key or click that moves a cutscene on.
	/// </summary>
	public static bool CutsceneKeyDown() {
		return Input.anyKeyDown || FInput.GetMouseButtonDown(0);
	}

	/// <summary>
	/// The menu button, held, skips a skippable cutscene.
	/// </summary>
	public static bool SkipButtonHeld() {
		return Input.GetButton("Menu");
	}

	public static void SkipScene() {
		skipFrame = Time.frameCount;
	}

	public static bool SkipSceneOrdered() {
		return Time.frameCount - skipFrame <= 1;
	}

	public static bool IsWaitingForPress() {
		return waitingForPress;
	}

	public static void WaitForPress(bool b) {
		waitingForPress = b;
	}

	/// <summary>
	/// True in the frame of a left click that follows another within half a second.
	/// </summary>
	public static bool DoubleClick() {
		if (clickFrame != Time.frameCount) {
			clickFrame = Time.frameCount;
			doubleClick = false;
			if (FInput.GetMouseButtonDown(0)) {
				doubleClick = Time.unscaledTime - lastClickTime < DOUBLECLICKTIME;
				lastClickTime = Time.unscaledTime;
				// A third click starts over instead of making a second double click.
				if (doubleClick) {
					lastClickTime = -10f;
				}
			}
		}
		return doubleClick;
	}

	public static bool Peaceful() {
		return peacefulAvatar.inst != null;
	}

	/// <summary>
	/// This build has no networked play: nothing starts a multiplayer match, so battles are
	/// single player.
	/// </summary>
	public static bool IsMultiplayer() {
		return false;
	}

	//settings and tables

	/// <summary>
	/// The volume chosen in the options, kept in PlayerPrefs "volumeActual".
	/// </summary>
	public static float GetMasterVolume() {
		return PlayerPrefs.GetFloat("volumeActual", 1f);
	}

	/// <summary>
	/// The abilityPrefabs on the fgm prefab in Resources, there even before an fgm is made.
	/// </summary>
	public static abilityPrefabs GetResourcesAbilityPrefabs() {
		return Resources.Load<GameObject>("fgm").GetComponent<abilityPrefabs>();
	}

	/// <summary>
	/// The level-up table, read once; null when the game has no such table.
	/// </summary>
	public static string[,] GetLevelUpValues() {
		if (!levelUpValuesRead) {
			levelUpValuesRead = true;
			TextAsset ta = Resources.Load<TextAsset>(levelUpValuesPath);
			if (ta != null) {
				levelUpValues = csvReader.SplitCsvGrid(ta.text);
			}
		}
		return levelUpValues;
	}

	/// <summary>
	/// A job's stats from the level-up table as [stat, column]: column 0 the starting stats,
	/// columns 1 to 5 the bonus for each level of a rank. A job the table lacks gets all zeros.
	/// </summary>
	public static int[,] GetJobArray(fjob job) {
		int[,] arr = new int[5, 6];
		string[,] table = GetLevelUpValues();
		if (table == null) {
			return arr;
		}
		int x, y;
		tools.FindStringInArray(table, job.ToString(), out x, out y);
		if (x == -1 || y == -1) {
			return arr;
		}
		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < 6; j++) {
				string cell = table[x + i, y + 1 + j];
				if (cell != null) {
					int.TryParse(cell.Trim(), out arr[i, j]);
				}
			}
		}
		return arr;
	}

	/// <summary>
	/// Version, scene and, with a save loaded, where the player is and for how long they have
	/// played; sent along with feedback.
	/// </summary>
	public static string InfoToAppendInFeedback() {
		string info = "version " + version.GetVersion() + ", scene " + SceneManager.GetActiveScene().name;
		gameSave s = CurrentSave();
		if (s != null) {
			info += ", save " + s.saveName + ", at " + s.lastLoc + ", " + s.percent + "%, played " + timeHr + ":" + timeMin + ":" + timeSec;
		}
		return info;
	}
}
