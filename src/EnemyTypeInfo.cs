/*
 * Holds an enemy type's stats, abilities, look and tattle tips on a prefab loaded from Resources
 * under Enemies. GetInfo finds the prefab by display name. MakeMan turns the stats into a level-1
 * man with random hair and skin from the matching HumanTypeInfo. Spot records the type as
 * identified in the current save and then shows its tattle.
 */
using System.Collections.Generic;
using UnityEngine;


[ExecuteInEditMode]
public class EnemyTypeInfo : MonoBehaviour
{
	public EnemyType myType;
	public List<Tooltip.Tip> tattle;
	public string shortDescription;
	public int vit;
	public int str;
	public int def;
	public int spd;
	public int rng;

	public string[] abilities;

	public string mobName;
	public int experience = 1;

	public string weapon = string.Empty;
	public HumanType humanType = HumanType.Grunt;
	public flamChar character = flamChar.None;

	public string spriteType = "other";

	// Use this for initialization
	void Start ()
	{
		// In the editor, sets each tattle tip's title to the type's display name.
		if(Application.isEditor)
		{
			for(int j = 0; j < tattle.Count; j++)
			{
				tattle[j].title = Name(myType);
			}
			return;
		}
	}

	public static string Name(EnemyType et)
	{
		// Underscores become spaces, so a value A_B yields "A B".
		string s = et.ToString();
		s = s.Replace('_', ' ');
		return s;
	}

	public static EnemyTypeInfo GetInfo(EnemyType et)
	{
		string load = Name(et);
		// Prefab names under Enemies must match the spaced display name; null is returned when
		// nothing loads.
		load = "Enemies/" + load;

		GameObject go = Resources.Load<GameObject>(load) as GameObject;
		if(go != null)
		{
			return go.GetComponent<EnemyTypeInfo>();
		}
		
		return null;
	}

	public Sprite GetDetailSprite()
	{
		Sprite spr = Resources.Load<Sprite>("Enemies/dialogue_" + spriteType);
		if(spr == null)
		{
			return Resources.Load<Sprite>("Enemies/dialogue_other");
		}
		return spr;
	}

	public void Spot()
	{
		if(!fgm.CurrentSave().HasFact("Identified_" + myType.ToString()))
		{
			fgm.CurrentSave().AddFact("Identified_" + myType.ToString());
		}
		Tooltip.Tattle(this);
	}

	public static bool Identified(EnemyType et)
	{
		return fgm.CurrentSave().HasFact("Identified_" + et.ToString());
	}

	public bool IsIdentified()
	{
		return Identified(myType);
	}

	public man MakeMan(int seed = -1)
	{
		if(seed >= 0)
		{
			// A non-negative seed reseeds Unity's shared random state, so the same seed gives the
			// same look; -1 keeps the current state.
			UnityEngine.Random.InitState(seed);
		}
		HumanTypeInfo hti = HumanTypeInfo.GetInfo(humanType);
		man m = new man();
		m.vitality = vit;
		m.strength = str;
		m.speed = spd;
		m.defense = def;
		m.range = rng;

		m.level = 1;
		m.hairColor = hti.hairColors[Random.Range(0, hti.hairColors.Length)];
		m.skinColor = hti.skinColors[Random.Range(0, hti.skinColors.Length)];
		m.hairType = hti.hairTypes[Random.Range(0, hti.hairTypes.Length)];
		m.extraHeight = hti.extraHeight;

		m.overrideWeapon = weapon;
	
		// Custom torso sprites apply only when the sheet has at least two: index 0 is the front,
		// index 1 the back.
		Sprite[] customSprites = Resources.LoadAll<Sprite>("Enemies/Torso_" + myType.ToString());
		if(customSprites != null && customSprites.Length > 1)
		{
			m.customFront = customSprites[0];
			m.customBack = customSprites[1];
		}
		
		m.GenerateRandom = false;
		m.firstName = gameObject.name;
		// Four fixed slots are filled by index, and empty strings leave a slot null, so abilities
		// must not exceed four entries.
		m.powers = new ability[4];
		for(int j = 0; j < abilities.Length; j++)
		{
			if(abilities[j].Length > 0)
			{
				m.powers[j] = ability.GetAbility(abilities[j]);
			}
		}

		m.mobName = mobName;

		return m;
	}
}
