using UnityEngine;

public class spriteRef : MonoBehaviour
{
	public GameObject spriteObject;

	public GameObject blip;

	public GameObject particleObject;

	public GameObject mapBlip;

	public GameObject damageText;

	public GameObject healthTag;

	public GameObject fadedSpriteObject;

	public Color redBlipColor;

	public Color redBlipHalf;

	public Color assistBlipColor;

	public Color assistBlipHalf;

	public Sprite head;

	public Sprite shadow;

	public GameObject helmet;

	public Sprite[] hairStyles;

	public Sprite[] weapons;

	public Sprite[] greatWeapons;

	public Sprite[] shields;

	public Sprite[] greatShields;

	public Color[] skinColors;

	public Color[] hairColors;

	public Sprite[] nude;

	public Sprite[] soldier;

	public Sprite[] knight;

	public Sprite[] greatknight;

	public Sprite[] titan;

	public Sprite[] fighter;

	public Sprite[] warrior;

	public Sprite[] champion;

	public Sprite[] vagrant;

	public Sprite[] swordsman;

	public Sprite[] archer;

	public Sprite[] ranger;

	public Sprite[] duelist;

	public Sprite[] swordmaster;

	public Sprite[] archerFire;

	public Sprite[] archerBow;

	public static spriteRef inst;

	/// <summary>
	/// Only the instance on the object that also has fgm becomes the shared one; any other
	/// deactivates itself.
	/// </summary>
	public void Awake()
	{
		if (GetComponent<fgm>() == null)
		{
			base.gameObject.SetActive(value: false);
		}
		else
		{
			inst = this;
		}
	}

	/// <summary>
	/// Returns null when no instance exists. The other getters need inst to be set.
	/// </summary>
	public static Transform GetTransform()
	{
		if (inst == null)
		{
			return null;
		}
		return inst.transform;
	}

	public static GameObject GetMapBlip()
	{
		return inst.mapBlip;
	}

	public static bool GetSkinShowing(int jobIndex)
	{
		return true;
	}

	public static Sprite GetNude(int frameIndex)
	{
		return inst.nude[frameIndex];
	}

	public static Color GetRedBlipColor()
	{
		return inst.redBlipColor;
	}

	public static Color GetRedBlipHalfColor()
	{
		return inst.redBlipHalf;
	}

	public static Color GetAssistBlipColor()
	{
		return inst.assistBlipColor;
	}

	public static Color GetAssistBlipHalfColor()
	{
		return inst.assistBlipHalf;
	}

	public static GameObject GetSpriteObject(string s = "spriteObject")
	{
		return new GameObject(s).AddComponent<SpriteRenderer>().gameObject;
	}

	public static GameObject GetParticleObject()
	{
		return inst.particleObject;
	}

	public static GameObject GetBlip()
	{
		return inst.blip;
	}

	/// <summary>
	/// The torso sheet is picked from the lowercased job name. For example, Knight loads
	/// bodySets/torso_knight. The team argument is not used.
	/// </summary>
	public static Sprite[] GetTorsos(fjob jobType, int team = 0)
	{
		string jobName = "skin";
		jobName = jobType.ToString().ToLower();
		return Resources.LoadAll<Sprite>("bodySets/torso_" + jobName);
	}

	public static Sprite[] GetSkins()
	{
		return Resources.LoadAll<Sprite>("bodySets/torso_skin");
	}

	/// <summary>
	/// A sheet holds one pair per team: facing down at 2*team and facing up at 2*team+1. Team is
	/// forced to 0 here, so the first pair is always used.
	/// </summary>
	public static Sprite GetTorso(int jobType, bool facingUp, int team = 0)
	{
		if (jobType < 0)
		{
			return null;
		}
		team = 0;
		string jobName = "skin";
		jobName = ((fjob)jobType).ToString().ToLower();
		Sprite[] sheet = Resources.LoadAll<Sprite>("bodySets/torso_" + jobName);
		// If the sheet has no pair for the team, this falls back to the first pair.
		if (sheet.Length < team * 2 + 2)
		{
			team = 0;
		}
		// An empty or missing sheet gives null.
		if (sheet.Length == 0)
		{
			return null;
		}
		if (facingUp)
		{
			return sheet[1 + 2 * team];
		}
		return sheet[2 * team];
	}

	/// <summary>
	/// Uses the same pair layout but honours team. For example, team 1 facing up reads index 3,
	/// which needs at least 4 sprites.
	/// </summary>
	public static Sprite GetTorsoFrom(Sprite[] f, bool facingUp, int team = 0)
	{
		if (f.Length < team * 2 + 2)
		{
			team = 0;
		}
		if (f.Length == 0)
		{
			return null;
		}
		if (facingUp)
		{
			return f[1 + 2 * team];
		}
		return f[2 * team];
	}

	/// <summary>
	/// The override name is looked up under Weapons/. The job's default weapon is used when the
	/// name is empty or no sprite is found.
	/// </summary>
	public static Sprite GetWeapon(man m)
	{
		Sprite sprite = null;
		if (m.overrideWeapon != null && m.overrideWeapon.Length > 0)
		{
			sprite = Resources.Load<Sprite>("Weapons/" + m.overrideWeapon);
		}
		if (sprite == null)
		{
			return JobWeapon(m.jobType);
		}
		return sprite;
	}

	/// <summary>
	/// Each case indexes the bodySets/weapons sheet. Healers and unlisted jobs carry no weapon
	/// sprite.
	/// </summary>
	public static Sprite JobWeapon(fjob jobType)
	{
		Sprite[] sheet = Resources.LoadAll<Sprite>("bodySets/weapons");
		switch (jobType)
		{
		case fjob.Soldier:
		case fjob.Peltast:
			return sheet[2];
		case fjob.Swordsman:
		case fjob.Knight:
		case fjob.Swordmaster:
		case fjob.Sabreur:
		case fjob.Verutine:
			return sheet[0];
		case fjob.Archer:
		case fjob.Ranger:
		case fjob.Marksman:
		case fjob.Nomad:
			return sheet[4];
		case fjob.Champion:
			return sheet[3];
		case fjob.Medic:
		case fjob.Nurse:
		case fjob.Healmaster:
			return null;
		case fjob.Thief:
		case fjob.Rogue:
		case fjob.Assassin:
			return sheet[5];
		case fjob.Warrior:
			return sheet[1];
		default:
			return null;
		}
	}

	/// <summary>
	/// A negative index means no weapon.
	/// </summary>
	public static Sprite GetWeaponWithIndex(int i)
	{
		Sprite[] sheet = Resources.LoadAll<Sprite>("bodySets/weapons");
		if (i < 0)
		{
			return null;
		}
		return sheet[i];
	}

	public static Sprite GetLegs(int index, bool facingUp, int jobType = 0)
	{
		bool wide = false;
		// Job types past the end of widePants use the narrow legs.
		if (jobType < jobNames.inst.widePants.Length)
		{
			wide = jobNames.inst.widePants[jobType];
		}
		Sprite[] sheet;
		if (wide)
		{
			sheet = Resources.LoadAll<Sprite>("bodySets/legs_wide");
		}
		else
		{
			sheet = Resources.LoadAll<Sprite>("bodySets/legs");
		}
		// An index of -1 picks the bare frames 0 (down) or 1 (up). Other indexes start at 2 facing
		// down and at 6 facing up, so index 1 facing up gives 7.
		if (index == -1)
		{
			if (facingUp)
			{
				return sheet[1];
			}
			return sheet[0];
		}
		if (facingUp)
		{
			return sheet[6 + index];
		}
		return sheet[2 + index];
	}

	public static Sprite GetHeadSprite()
	{
		return inst.head;
	}

	public static Sprite GetShadowSprite()
	{
		return Resources.Load<Sprite>("shadow");
	}

	/// <summary>
	/// Any unknown type falls back to the nude frames.
	/// </summary>
	public static Sprite GetBodySprite(int type, int index)
	{
		switch (type)
		{
		case 0:
			return inst.nude[index];
		case 1:
			return inst.soldier[index];
		case 2:
			return inst.knight[index];
		case 3:
			return inst.titan[index];
		case 4:
			return inst.fighter[index];
		case 5:
			return inst.vagrant[index];
		case 6:
			return inst.swordsman[index];
		case 7:
			return inst.archer[index];
		case 8:
			return inst.warrior[index];
		case 9:
			return inst.champion[index];
		case 10:
			return inst.ranger[index];
		case 11:
			return inst.duelist[index];
		case 12:
			return inst.swordmaster[index];
		default:
			return inst.nude[index];
		}
	}

	public static Sprite GetHairStyle(int style)
	{
		// An out-of-range style gives null instead of throwing.
		if (style < 0 || style >= inst.hairStyles.Length)
		{
			return null;
		}
		return inst.hairStyles[style];
	}

	/// <summary>
	/// The weaponType value is the array index, so every array must follow the enum's order.
	/// </summary>
	public static Sprite GetWeapon(bool shield, bool great, weaponType type)
	{
		if (shield)
		{
			if (great)
			{
				return inst.greatShields[(int)type];
			}
			return inst.shields[(int)type];
		}
		if (great)
		{
			return inst.greatWeapons[(int)type];
		}
		return inst.weapons[(int)type];
	}

	/// <summary>
	/// Reseeds Unity's shared random generator, so the same seed gives the same pick. Later Random
	/// calls carry on from this seed.
	/// </summary>
	public static Sprite RandomHairStyle(int seed)
	{
		Random.InitState(seed);
		int pick = Mathf.FloorToInt(Random.value * inst.hairStyles.Length);
		return inst.hairStyles[pick];
	}

	public static int RandomHairInt(int seed)
	{
		Random.InitState(seed);
		int result = Mathf.FloorToInt(Random.value * inst.hairStyles.Length);
		return result;
	}

	public static Color RandomHairColor(int seed)
	{
		Random.InitState(seed);
		int pick = Mathf.FloorToInt(Random.value * inst.hairColors.Length);
		return inst.hairColors[pick];
	}

	public static Color RandomSkinColor(int seed)
	{
		Random.InitState(seed);
		int pick = Mathf.FloorToInt(Random.value * inst.skinColors.Length);
		return inst.skinColors[pick];
	}

	public static Sprite GetArcherFire(int job, int index)
	{
		return inst.archerFire[index];
	}

	public static Sprite GetArcherBow(int index)
	{
		return inst.archerBow[index];
	}

	public static int StyleLength()
	{
		return inst.hairStyles.Length;
	}

	public static int HairColorLength()
	{
		return inst.hairColors.Length;
	}

	public static int SkinColorLength()
	{
		return inst.skinColors.Length;
	}

	public static Color GetHairColor(int i)
	{
		return inst.hairColors[i];
	}

	public static Color GetSkinColor(int i)
	{
		return inst.skinColors[i];
	}
}
