/*
 * Holds one unit's identity, look, job history, stats, experience, gear and abilities, with the
 * XmlSerializer left out of abilities. KickStart builds a unit either from a named character or
 * from random traits, sets starting stats from its job, replays level-ups to the stored level, and
 * then fills the abilities. Level-ups reseed Unity's shared random generator from the seed and
 * level, so replaying the same seed and job yields the same stats. RankUp moves the current job
 * into the history and rebuilds abilities, which GeneratePowerFromJob draws from both past and
 * current jobs.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class man
{
	public man()
	{
		this.jobType = fjob.NONE;
		this.firstName = string.Empty;
		this.lastName = string.Empty;
	}

	/// <summary>
	/// Copies job, look, names, stats, level, experience and seed only; job history, gear,
	/// abilities, custom sprites and mobName keep their defaults.
	/// </summary>
	public man(man m)
	{
		this.jobType = m.jobType;
		this.hairColor = m.hairColor;
		this.hairType = m.hairType;
		this.skinColor = m.skinColor;
		this.firstName = m.firstName;
		this.lastName = m.lastName;
		this.vitality = m.vitality;
		this.strength = m.strength;
		this.defense = m.defense;
		this.speed = m.speed;
		this.range = m.range;
		this.level = m.level;
		this.experience = m.experience;
		this.seed = m.seed;
	}

	public string StatsString()
	{
		string stats = "VITALITY\n\t\t\t" + this.vitality.ToString();
		stats = string.Concat(new string[]
		{
			stats,
			"\nSTRENGTH\n\t\t\t",
			this.strength.ToString(),
			"\nDEFENSE\n\t\t\t",
			this.defense.ToString(),
			"\nSPEED\n\t\t\t",
			this.speed.ToString(),
			"\nRANGE\n\t\t\t",
			this.range.ToString()
		});
		return stats;
	}

	public void ResetPower()
	{
		this.GeneratePowerFromJob();
	}

	public void SetStats(int nlevel, int nexperience, int nvitality, int nstrength, int ndefense, int nspeed, int nrange)
	{
		this.level = nlevel;
		this.experience = nexperience;
		this.vitality = nvitality;
		this.strength = nstrength;
		this.defense = ndefense;
		this.speed = nspeed;
		this.range = nrange;
	}

	public bool GiveItem(battleEquipable be)
	{
		if (be == null)
		{
			return false;
		}
		if (be is battleWeapon)
		{
			this.currentWeapon = (battleWeapon)be;
		}
		else if (be is battleAccessory)
		{
			this.currentAccessory = (battleAccessory)be;
		}
		else if (be is battleConsumable)
		{
			this.currentConsumable = (battleConsumable)be;
		}
		return true;
	}

	public void KickStart()
	{
		// A named character takes priority; otherwise traits are randomized only when
		// GenerateRandom is set, and any existing look is kept.
		if (this.currentCharacter != flamChar.None)
		{
			this.GenerateFromCharacter();
		}
		else if (this.GenerateRandom)
		{
			this.Generate();
			if (this.noName)
			{
				this.firstName = jobNames.JobName(this.jobType);
				this.lastName = string.Empty;
			}
		}
		int[] startingStats = jobStatInfo.GetStartingStats(this.jobType);
		this.vitality = startingStats[0];
		this.strength = startingStats[1];
		this.defense = startingStats[2];
		this.speed = startingStats[3];
		this.range = startingStats[4];
		// Stats are rebuilt from level 1 up to the stored level; for level 3, LevelUp runs twice,
		// seeding with seed+100 and seed+200.
		int oldLevel = this.level;
		this.level = 1;
		this.InstaLevelTo(oldLevel);
		this.GeneratePowerFromJob();
	}

	private void GenerateFromCharacter()
	{
		charValues charValues = characterManager.GetCharValues(this.currentCharacter);
		this.hairColor = charValues.hairColor;
		this.hairType = charValues.hairType;
		this.skinColor = charValues.skinColor;
		this.mobName = charValues.mobName;
		// Character defaults are skipped only when a job history exists, the job differs from the
		// beginning job, and some past job is not NONE.
		bool useDefaults = true;
		if (this.previousJobs == null || this.jobType == charValues.beginningJob)
		{
			useDefaults = true;
		}
		else
		{
			for (int i = 0; i < this.previousJobs.Length; i++)
			{
				if (this.previousJobs[i] != fjob.NONE)
				{
					useDefaults = false;
				}
			}
		}
		if (this.jobType == fjob.NONE || useDefaults)
		{
			this.customFront = charValues.customFront;
			this.customBack = charValues.customBack;
			this.jobType = charValues.beginningJob;
			if (charValues.prevJobs != null)
			{
				this.previousJobs = charValues.prevJobs;
			}
		}
		else
		{
			this.customFront = null;
			this.customBack = null;
		}
		this.firstName = this.currentCharacter.ToString();
		this.lastName = string.Empty;
	}

	/// <summary>
	/// Appends the current job to the history; with history [A] and job B, RankUp(C) gives history
	/// [A, B] and job C.
	/// </summary>
	public void RankUp(fjob toJob)
	{
		fjob[] history;
		if (this.previousJobs == null)
		{
			history = new fjob[]
			{
				this.jobType
			};
		}
		else
		{
			history = new fjob[this.previousJobs.Length + 1];
			for (int i = 0; i < this.previousJobs.Length; i++)
			{
				history[i] = this.previousJobs[i];
			}
			history[this.previousJobs.Length] = this.jobType;
		}
		this.previousJobs = history;
		this.jobType = toJob;
		this.GeneratePowerFromJob();
	}

	public void GeneratePreviousJobs()
	{
	}

	/// <summary>
	/// Fills up to four slots: each past job's ability, the first past job's defensive ability,
	/// then the current job's ability if a slot is free. A null ability takes no slot. The current
	/// job's defensive ability is added only when there is no job history. A jobType of NONE or
	/// lower clears abilities.
	/// </summary>
	public void GeneratePowerFromJob()
	{
		if (this.jobType <= fjob.NONE)
		{
			this.powers = null;
			return;
		}
		this.powers = new ability[4];
		int slot = 0;
		if (this.previousJobs == null)
		{
			this.previousJobs = new fjob[0];
		}
		for (int i = 0; i < this.previousJobs.Length; i++)
		{
			this.powers[slot] = abilityPrefabs.GetAbilityFromJob(this.previousJobs[i]);
			if (this.powers[slot] != null)
			{
				slot++;
			}
			if (i == 0)
			{
				this.powers[slot] = abilityPrefabs.GetDefensiveAbilityFromJob(this.previousJobs[i]);
				if (this.powers[slot] != null)
				{
					slot++;
				}
			}
		}
		if (slot < this.powers.Length)
		{
			this.powers[slot] = abilityPrefabs.GetAbilityFromJob(this.jobType);
			if (this.powers[slot] != null)
			{
				slot++;
			}
		}
		if (this.previousJobs == null || this.previousJobs.Length == 0)
		{
			this.powers[slot] = abilityPrefabs.GetDefensiveAbilityFromJob(this.jobType);
		}
		// A negative maxAbilities means no limit; with 2, slots 2 and 3 are cleared.
		if (this.maxAbilities >= 0)
		{
			for (int j = 0; j < this.powers.Length; j++)
			{
				if (j > this.maxAbilities - 1)
				{
					this.powers[j] = null;
				}
			}
		}
	}

	private void Generate()
	{
		// The shared counter spreads the seeds by 1000 each, so units made in the same millisecond
		// still differ; each trait uses its own offset, seed+1 to seed+4.
		man.manCount++;
		this.seed = DateTime.Now.Millisecond + man.manCount * 1000;
		this.hairType = spriteRef.RandomHairInt(this.seed);
		this.hairColor = spriteRef.RandomHairColor(this.seed + 1);
		this.skinColor = spriteRef.RandomSkinColor(this.seed + 2);
		this.firstName = nameGen.GetRandomName(this.seed + 3);
		this.lastName = nameGen.GetRandomHouseName(this.seed + 4);
		this.statBias = new float[5];
		if (this.neutralStatBias)
		{
			this.statBias = new float[]
			{
				1f,
				1f,
				1f,
				1f,
				1f
			};
		}
		else
		{
			this.statBias = man.RandomStatBias(this.seed);
		}
	}

	public string FirstName()
	{
		return nameGen.Capitalize(this.firstName);
	}

	public string LastName()
	{
		return nameGen.Capitalize(this.lastName);
	}

	public string FullName()
	{
		return this.FirstName() + " " + this.LastName();
	}

	/// <summary>
	/// If no job is set, it picks one from 1 to 7 at random, then rebuilds stats from the seed up
	/// to the previous level.
	/// </summary>
	public void TestRandomize(int seed)
	{
		int oldLevel = this.level;
		if (this.jobType == fjob.NONE)
		{
			this.jobType = (fjob)(1 + Mathf.FloorToInt(UnityEngine.Random.value * 7f));
		}
		this.SetStartingStats();
		this.InstaLevelTo(oldLevel);
	}

	/// <summary>
	/// Sets the base stats and then levels up from the current level to lv, adding job boons on top
	/// of the given values.
	/// </summary>
	public void SetStats(int lv, int vit, int str, int def, int spd, int rng)
	{
		this.vitality = vit;
		this.strength = str;
		this.defense = def;
		this.speed = spd;
		this.range = rng;
		this.InstaLevelTo(lv);
	}

	/// <summary>
	/// Resets to base stats at level 1 and adds the job's level boon five times.
	/// </summary>
	public void SetStartingStats()
	{
		this.ClearStats();
		UnityEngine.Random.InitState(this.seed);
		this.level = 1;
		for (int i = 0; i < 5; i++)
		{
			this.StatBoost(this.seed + i);
		}
	}

	public void ClearStats()
	{
		this.vitality = 10;
		this.strength = 1;
		this.defense = 1;
		this.speed = 1;
		this.range = 1;
	}

	public void StatBoost(int bseed)
	{
		if (this.statBias == null)
		{
			this.statBias = new float[5];
		}
		UnityEngine.Random.InitState(bseed);
		int[] levelBoon = jobNames.GetLevelBoon(this.jobType);
		this.vitality += levelBoon[0];
		this.strength += levelBoon[1];
		this.defense += levelBoon[2];
		this.speed += levelBoon[3];
		this.range += levelBoon[4];
	}

	public void LevelUp()
	{
		if (this.statBias == null)
		{
			this.statBias = new float[5];
		}
		UnityEngine.Random.InitState(this.seed + 100 * this.level);
		this.level++;
		int[] levelBoon = jobStatInfo.GetLevelBoon(this.jobType, this.level);
		this.vitality += levelBoon[0];
		this.strength += levelBoon[1];
		this.defense += levelBoon[2];
		this.speed += levelBoon[3];
		this.range += levelBoon[4];
	}

	/// <summary>
	/// Each level needs 8 × level points, and leftover points carry over. At level 2 with 0 points,
	/// adding 30 spends 16 to reach level 3; the remaining 14 is short of 24. Returns true if at
	/// least one level was gained.
	/// </summary>
	public bool AddExperience(int i)
	{
		this.experience += i;
		bool result = false;
		while (this.experience >= this.ExperienceToLevel())
		{
			this.experience -= this.ExperienceToLevel();
			this.LevelUp();
			result = true;
		}
		return result;
	}

	public int ExperienceToLevel()
	{
		return 8 * this.level;
	}

	/// <summary>
	/// The queue is only accumulated, read and reset here; it never changes experience.
	/// </summary>
	public void AddToExperienceQueue(int i)
	{
		this.experienceQueue += i;
	}

	public void ExperienceQueueReset()
	{
		this.experienceQueue = 0;
	}

	public int ExperienceQueue()
	{
		return this.experienceQueue;
	}

	public void InstaLevelTo(int lv)
	{
		for (int i = this.level; i < lv; i++)
		{
			this.LevelUp();
		}
	}

	public int GetFullHP()
	{
		// Rounds up, so a vitality of 10 gives 5 HP (10 × 0.45 = 4.5).
		return Mathf.CeilToInt((float)this.vitality * 0.45f);
	}

	public static man[] CopyArray(man[] m)
	{
		man[] copies = new man[m.Length];
		for (int i = 0; i < m.Length; i++)
		{
			copies[i] = new man(m[i]);
		}
		return copies;
	}

	/// <summary>
	/// Same seed, same result: the default profile is used, with a 35% chance of a second one, and
	/// 30% of that (about 10.5% overall) a third. Each position then swaps with a random one of the
	/// five.
	/// </summary>
	public static float[] RandomStatBias(int seed)
	{
		UnityEngine.Random.InitState(seed);
		float[] bias = new float[]
		{
			0.2f,
			0.4f,
			0.5f,
			0.6f,
			0.8f
		};
		if (UnityEngine.Random.value < 0.35f)
		{
			bias = new float[]
			{
				0.2f,
				0.2f,
				0.5f,
				0.9f,
				0.9f
			};
			if (UnityEngine.Random.value < 0.3f)
			{
				bias = new float[]
				{
					0.2f,
					0.6f,
					0.9f,
					0.9f,
					0.9f
				};
			}
		}
		for (int i = 0; i < 5; i++)
		{
			float held = bias[i];
			int swapIndex = Mathf.FloorToInt(UnityEngine.Random.value * 5f);
			bias[i] = bias[swapIndex];
			bias[swapIndex] = held;
		}
		return bias;
	}

	/// <summary>
	/// Shared by all instances and only ever increased, so seeds from Generate keep moving apart.
	/// </summary>
	public static int manCount = 0;

	public bool GenerateRandom;

	public bool noName;

	public int seed;

	public string firstName;

	public string lastName;

	public Color hairColor;

	public Color skinColor;

	public int hairType;

	/// <summary>
	/// None makes KickStart use random or existing traits instead of character values.
	/// </summary>
	public flamChar currentCharacter = flamChar.None;

	public fjob jobType;

	public fjob[] previousJobs;

	public int level;

	public int vitality;

	public int strength;

	public int defense;

	public int speed;

	public int range;

	public int experience;

	private int experienceQueue;

	public Sprite customFront;

	public Sprite customBack;

	public int helmetType = -1;

	public int weaponType = -1;

	public string mobName = string.Empty;

	private float[] statBias;

	public bool neutralStatBias;

	public int extraHeight;

	public battleWeapon currentWeapon;

	public battleAccessory currentAccessory;

	public battleConsumable currentConsumable;

	/// <summary>
	/// Not serialized; it is rebuilt by GeneratePowerFromJob, for example from KickStart or RankUp.
	/// </summary>
	[XmlIgnore]
	public ability[] powers;

	public int maxAbilities = -1;

	public bool dead;

	public string overrideWeapon = string.Empty;
}
