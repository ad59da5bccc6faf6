/*
 * Runs the victory panel shown after a battle. StartUp records level progress, lays out the covers
 * and text rows through Scale, and builds one drawer and one card per follower taken from
 * spawnAllies.followers. FadeIn sets active, after which Update fades the covers in and reveals
 * kills, silver, stealth and experience one row at a time, each row waiting for the previous
 * readOut to report done. The last row starts AddExperiences, which feeds experience to each card
 * in turn and then shows pressToGo. A key or click sets saveOrNot, and Update then applies the
 * victory and loads the next level.
 */
using System;
using System.Collections;
using UnityEngine;

public class postBattleScreen : MonoBehaviour
{
	/// <summary>
	/// Captures the cover's authored alpha as the fade target before anything writes to the colour;
	/// a starts at 0, so the cover fades in from transparent.
	/// </summary>
	private void Start()
	{
		this.maxA = this.mainCover.color.a;
		this.Scale();
	}

	/// <summary>
	/// Sizes the main cover from the UI camera and anchors every text row and the art to its
	/// corners. For example, an orthographic size of 90 and aspect 16/9 give a half-width of 160,
	/// minus xBorder/2 = 12, so 148. The title then sits 13 units in from the top-left corner at
	/// (-135, 41) from the cover centre. The other rows hang 15, 22, 29 and 36 units below the
	/// title.
	/// </summary>
	private void Scale()
	{
		this.backCover.transform.localScale = new Vector3(1000f, 300f, 1f);
		float aspect = uiCam.UICam().aspect;
		float orthographicSize = uiCam.UICam().orthographicSize;
		Vector3 coverScale = new Vector3(Mathf.Round(orthographicSize * aspect - this.xBorder / 2f), 54f, 1f);
		this.mainCover.transform.localScale = coverScale;
		this.coverColor = this.mainCover.color;
		this.victoryName.transform.position = this.mainCover.transform.position + new Vector3(-coverScale.x + 13f, coverScale.y - 13f, -2f);
		this.kills.transform.position = this.victoryName.transform.position + new Vector3(0f, -15f, 0f);
		this.gold.transform.position = this.victoryName.transform.position + new Vector3(0f, -22f, 0f);
		this.stealth.transform.position = this.victoryName.transform.position + new Vector3(0f, -29f, 0f);
		this.totalEx.transform.position = this.victoryName.transform.position + new Vector3(0f, -36f, 0f);
		this.art.transform.position = this.mainCover.transform.position + new Vector3(-coverScale.x, -coverScale.y, 0f) + new Vector3(58f, 28f, -1f);
		// The art and the press-to-continue prompt stay hidden until the fade and the experience
		// sequence reveal them.
		this.art.color = Color.clear;
		this.pressToGo.transform.localScale = Vector3.zero;
	}

	private void Update()
	{
		if (this.active)
		{
			// Drawer rest positions are recomputed every frame across a 72-unit strip; four
			// followers give a spacing of 18 and x offsets of -26, -8, 10 and 28.
			float spacing = 72f / this.followers.Length;
			for (int i = 0; i < this.followers.Length; i++)
			{
				this.drawers[i].originalPos = this.art.transform.localPosition + new Vector3(-26f + spacing * i, -4f, -2f);
			}
			// Raises the alpha by fadeSpeed per unit.dt() and clamps it at maxA; with maxA 0.8 and
			// fadeSpeed 0.2 the fade takes 4 units of accumulated dt.
			if (this.a < this.maxA)
			{
				this.a += unit.dt() * this.fadeSpeed;
				if (this.a > this.maxA)
				{
					this.a = this.maxA;
				}
			}
			// Each case waits for the previous row's readOut to finish, writes its own row and
			// advances whichText in the same step. Side effects such as adding silver therefore
			// happen once. After case 3, whichText is 4 and no case matches.
			switch (this.whichText)
			{
			case 0:
			{
				if (!this.victoryName.done)
				{
					break;
				}
				this.kills.SetText("KILLS: " + manager.inst.kills, 1f, false);
				this.whichText++;
				break;
			}
			case 1:
				if (!this.kills.done)
				{
					break;
				}
				this.gold.SetText("SILVER EARNED: " + manager.inst.silver, 1f, false);
				this.whichText++;
				fgm.GetCaravan().silver += manager.inst.silver;
				break;
			case 2:
				if (!this.gold.done)
				{
					break;
				}
				// Without a live exit_victory the percentage is replaced by N/A. Otherwise it is
				// floored, so 3 stealthed out of 8 enemies shows 37%.
				if (exit_victory.inst == null || exit_victory.inst.gameObject == null)
				{
					this.stealth.SetText("STEALTH: N/A", 1f, false);
				}
				else
				{
					this.stealth.SetText("STEALTH: " + Mathf.FloorToInt((float)this.GetStealthed() / this.GetTotalEnemies() * 100f) + "%", 1f, false);
				}
				this.whichText++;
				break;
			case 3:
			{
				if (!this.stealth.done)
				{
					break;
				}
				// Stealth experience is added to the shared ally pool before it is displayed, so
				// the shown total and the amount AddExperiences hands out both include it.
				unit.allyExp += this.StealthExperience();
				this.totalEx.SetText("EXPERIENCE: " + unit.allyExp, 1f, false);
				this.whichText++;
				base.StartCoroutine(this.AddExperiences());
				break;
			}
			}
		}
		// Runs on every frame where saveOrNot is set and loadingScreen reports no load in
		// progress. The next level defaults to abbolMap with castle on and fast off unless a
		// nextLevelOverride exists.
		if (this.saveOrNot && !loadingScreen.isLoading)
		{
			fgm.inst.justWon = true;
			string nextLevel = "abbolMap";
			bool castle = true;
			bool fast = false;
			if (nextLevelOverride.inst != null)
			{
				nextLevel = nextLevelOverride.inst.nextLevelString;
				castle = nextLevelOverride.inst.castle;
				fast = nextLevelOverride.inst.fast;
			}
			victoryProgression.IncorporateChanges();
			fgm.GetCaravan().Victory();
			loadingScreen.LoadLevel(-1, nextLevel, 0, castle, fast);
			musicPlayer.FadeAllOut(1f);
		}
		// The !saveOrNot check limits this to the first qualifying key or click after
		// AddExperiences sets waitingToLeave.
		if (this.waitingToLeave && !this.saveOrNot && (Input.anyKeyDown || FInput.GetMouseButtonDown(0) || debugSpeedPlayer.HITTINGBUTTONS))
		{
			this.saveOrNot = true;
			this.pressToGo.GetComponent<TextMesh>().text = string.Empty;
		}
		// Both covers share the raw alpha. The art uses a/maxA, so it reaches full opacity exactly
		// when the cover reaches its target alpha.
		this.mainCover.color = new Color(this.coverColor.r, this.coverColor.g, this.coverColor.b, this.a);
		this.art.color = new Color(1f, 1f, 1f, this.a / this.maxA);
		this.backCover.color = new Color(this.coverColor.r, this.coverColor.g, this.coverColor.b, this.a);
	}

	/// <summary>
	/// Sums CalcExperience for each living team-1 unit that has not spotted allies, using the same
	/// filter as GetStealthed, and scales the sum by a weight. The weight runs from 0.25 with none
	/// stealthed to 1.0 with all stealthed. For example, 3 of 8 gives 0.25 + 0.375 * 0.75 =
	/// 0.53125. The weighted sum is rounded up.
	/// </summary>
	private int StealthExperience()
	{
		float stealthRatio = (float)this.GetStealthed() / this.GetTotalEnemies();
		float weight = 0.25f + stealthRatio * 0.75f;
		float total = 0f;
		foreach (unit unit in manager.allUnits)
		{
			if (!(unit == null))
			{
				if (unit.team == 1)
				{
					if (!unit.Dead())
					{
						if (unit.hasNotSpottedAllies)
						{
							total += unit.CalcExperience(null, unit, true) * weight;
						}
					}
				}
			}
		}
		return Mathf.CeilToInt(total);
	}

	/// <summary>
	/// Counts living team-1 units whose hasNotSpottedAllies flag is still set.
	/// </summary>
	private int GetStealthed()
	{
		int count = 0;
		foreach (unit unit in manager.allUnits)
		{
			if (!(unit == null))
			{
				if (unit.team == 1)
				{
					if (!unit.Dead())
					{
						if (unit.hasNotSpottedAllies)
						{
							count++;
						}
					}
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Counts every team-1 unit including dead ones, so the stealth ratio is taken over all enemies
	/// in the battle.
	/// </summary>
	private int GetTotalEnemies()
	{
		int count = 0;
		foreach (unit unit in manager.allUnits)
		{
			if (!(unit == null))
			{
				if (unit.team == 1)
				{
					count++;
				}
			}
		}
		return count;
	}

	public int GetExperiences()
	{
		return unit.allyExp;
	}

	/// <summary>
	/// Counts followers whose dead flag is false.
	/// </summary>
	public int FollowersAlive()
	{
		int alive = 0;
		for (int i = 0; i < this.followers.Length; i++)
		{
			if (!this.followers[i].dead)
			{
				alive++;
			}
		}
		return alive;
	}

	/// <summary>
	/// Advances the saved nextLevel only when it equals this screen's currentLevel, so finishing a
	/// level other than the saved frontier leaves progress unchanged. The panel is moved to z -100
	/// before layout.
	/// </summary>
	public void StartUp()
	{
		if (PlayerPrefs.GetInt("nextLevel", -1) == this.currentLevel)
		{
			PlayerPrefs.SetInt("nextLevel", this.currentLevel + 1);
		}
		base.transform.position = new Vector3(0f, 0f, -100f);
		this.Scale();
		this.whichText = 0;
		this.FadeIn();
		string title = "VICTORY";
		if (mapInfo.inst != null)
		{
			title = mapInfo.inst.name;
		}
		this.victoryName.SetText(title, 1f, false);
		this.followers = spawnAllies.followers.ToArray();
		Vector3 localScale = this.mainCover.transform.localScale;
		if (this.followers == null && nextLevelOverride.inst != null)
		{
			loadingScreen.LoadLevel(-1, nextLevelOverride.inst.nextLevelString, 0, true, false);
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		// Cards are spaced 38 units apart starting 131 units from the cover's left edge, so i = 2
		// lands at 207. Drawers share a 73-unit strip above the art and are left inactive.
		this.drawers = new manDrawer[this.followers.Length];
		this.cards = new charCard_postBattle[this.followers.Length];
		for (int i = 0; i < this.followers.Length; i++)
		{
			float spacing = 73f / this.followers.Length;
			GameObject drawerObject = UnityEngine.Object.Instantiate<GameObject>(this.manDraw, this.art.transform.position + new Vector3(-18f + spacing * i, -5f, -2f), Quaternion.identity);
			GameObject cardObject = UnityEngine.Object.Instantiate<GameObject>(this.card);
			float cardX = 131 + 38 * i;
			cardObject.transform.position = this.mainCover.transform.position + new Vector3(-localScale.x, -localScale.y + 43f, -2f) + new Vector3(cardX, 0f, 0f);
			cardObject.transform.parent = base.transform;
			this.cards[i] = cardObject.GetComponent<charCard_postBattle>();
			drawerObject.GetComponent<manDrawer>().SetMan(this.followers[i]);
			drawerObject.transform.parent = base.transform;
			drawerObject.transform.localPosition = this.art.transform.localPosition + new Vector3(-18f + spacing * i, 12f, -2f);
			this.cards[i].SetMan(this.followers[i], manager.GetTeamColor(0, true, false));
			this.drawers[i] = drawerObject.GetComponent<manDrawer>();
			this.drawers[i].currentState = 2;
			this.drawers[i].SetColor(manager.GetTeamColor(player.Team(), true, false));
			this.drawers[i].transform.localPosition = this.art.transform.localPosition + new Vector3(-18f + spacing * i, 12f, -2f);
			drawerObject.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Variant layout that puts the hero from currentGame at index 0 and shifts the followers up by
	/// one, so both arrays get one extra slot.
	/// </summary>
	public void StartUpOld()
	{
		this.Scale();
		this.whichText = 0;
		this.hero = currentGame.GetHero();
		this.FadeIn();
		string title = "VICTORY";
		if (mapInfo.inst != null)
		{
			title = mapInfo.inst.name.ToUpper();
		}
		this.victoryName.SetText(title, 1f, false);
		this.followers = currentGame.GetFollowers();
		Vector3 localScale = this.mainCover.transform.localScale;
		this.drawers = new manDrawer[this.followers.Length + 1];
		this.cards = new charCard_postBattle[this.followers.Length + 1];
		for (int i = 0; i < this.followers.Length + 1; i++)
		{
			GameObject drawerObject = UnityEngine.Object.Instantiate<GameObject>(this.manDraw);
			GameObject cardObject = UnityEngine.Object.Instantiate<GameObject>(this.card);
			float cardX = 131 + 38 * i;
			cardObject.transform.position = this.mainCover.transform.position + new Vector3(-localScale.x, -localScale.y + 43f, -2f) + new Vector3(cardX, 0f, 0f);
			cardObject.transform.parent = base.transform;
			this.cards[i] = cardObject.GetComponent<charCard_postBattle>();
			float spacing = 73f / this.followers.Length;
			drawerObject.transform.position = this.mainCover.transform.position + new Vector3(-localScale.x + 3f, -localScale.y + 12f, -2f) + new Vector3(18f + spacing * i, 12f, 0f);
			if (i == 0)
			{
				drawerObject.GetComponent<manDrawer>().SetMan(this.hero);
				this.cards[i].SetMan(this.hero, manager.GetTeamColor(0, true, false));
			}
			else
			{
				drawerObject.GetComponent<manDrawer>().SetMan(this.followers[i - 1]);
				this.cards[i].SetMan(this.followers[i - 1], manager.GetTeamColor(0, true, false));
			}
			this.drawers[i] = drawerObject.GetComponent<manDrawer>();
			this.drawers[i].currentState = 2;
			this.drawers[i].SetColor(manager.GetTeamColor(player.Team(), true, false));
			this.drawers[i].transform.parent = base.transform;
		}
	}

	/// <summary>
	/// Waits 0.7 units of unit.dt(), then handles followers in order. Each living follower's card
	/// receives the whole ally experience pool and each dead one receives 0. Yielding on the card's
	/// AddExperience coroutine makes each card wait for the previous one to finish. Since
	/// betweenAdditions is 0, the next card starts right after. After a one-unit pause the prompt
	/// appears and waitingToLeave lets input end the screen.
	/// </summary>
	public IEnumerator AddExperiences()
	{
		float exTimer = 0.7f;
		float betweenAdditions = 0f;
		for (int i = 0; i < this.followers.Length;)
		{
			exTimer -= unit.dt();
			if (exTimer < 0f)
			{
				int currentEx = 0;
				currentEx = Mathf.CeilToInt(unit.allyExp);
				if (this.followers[i].dead)
				{
					currentEx = 0;
				}
				this.followers[i].ExperienceQueueReset();
				exTimer += betweenAdditions;
				yield return base.StartCoroutine(this.cards[i].AddExperience(currentEx, this.drawers[i].transform.position + new Vector3(1f, 14f, 0f)));
				i++;
			}
			yield return true;
		}
		float timer = 1f;
		while (timer > 0f)
		{
			timer -= unit.dt();
			yield return true;
		}
		this.pressToGo.transform.localScale = Vector3.one;
		this.waitingToLeave = true;
		yield return true;
		yield break;
	}

	/// <summary>
	/// Sets active, which lets Update run the fade and the text sequence.
	/// </summary>
	public void FadeIn()
	{
		this.active = true;
	}

	/// <summary>
	/// Horizontal margin in Scale; half of it is removed from the cover's half-width.
	/// </summary>
	private float xBorder = 24f;

	private float yBorder = 92f;

	public SpriteRenderer mainCover;

	public SpriteRenderer art;

	public SpriteRenderer backCover;

	public readOut victoryName;

	public readOut kills;

	public readOut gold;

	public readOut totalEx;

	public readOut stealth;

	public GameObject manDraw;

	public GameObject levelUp;

	public GameObject exNum;

	public GameObject card;

	public GameObject pressToGo;

	/// <summary>
	/// Set by AddExperiences once every card is done; the input check in Update requires it.
	/// </summary>
	private bool waitingToLeave;

	/// <summary>
	/// Once set, Update clears the prompt and runs the level-exit block.
	/// </summary>
	private bool saveOrNot;

	public man hero;

	public man[] followers;

	public manDrawer[] drawers;

	public charCard_postBattle[] cards;

	public int[] experienceToAdd;

	private Color coverColor;

	private float maxA;

	/// <summary>
	/// Current cover alpha, raised toward maxA in Update.
	/// </summary>
	private float a;

	public float fadeSpeed = 0.2f;

	/// <summary>
	/// Step of the reveal sequence in Update: 0 waits on the title, and 4 means all rows are shown.
	/// </summary>
	private int whichText;

	public bool active;

	public int currentLevel;
}
