using UnityEngine;

/// <summary>
/// Stats, names and powers of a mob unit, set up on spawners and in characterManager's override
/// list. A unit carrying one with a name longer than one character is drawn and played as a mob.
/// </summary>
[System.Serializable]
public class mobStat {
	public string name;
	public string firstName;

	public int level;
	public int vitality;
	public int strength;
	public int defense;
	public int speed;
	public int range;

	/// <summary>
	/// Experience given for defeating this mob; 0 or less uses the usual amount.
	/// </summary>
	public int experienceOverride;

	/// <summary>
	/// Whether the mob shows its weapon sprite; abilities clear it while the weapon is in use.
	/// </summary>
	public bool hasWeapon = true;

	public ability[] powers;

	public mobStat() {
		name = string.Empty;
		firstName = string.Empty;
	}

	/// <summary>
	/// Takes level, stats, names and powers from a man; the caller then sets the mob name.
	/// </summary>
	public mobStat(man m) {
		name = m.mobName;
		firstName = m.firstName;
		level = m.level;
		vitality = m.vitality;
		strength = m.strength;
		defense = m.defense;
		speed = m.speed;
		range = m.range;
		powers = m.powers;
	}

	/// <summary>
	/// Copies another mobStat; the powers array is copied too, so replacing a slot on the copy
	/// leaves the original alone.
	/// </summary>
	public mobStat(mobStat ms) {
		name = ms.name;
		firstName = ms.firstName;
		level = ms.level;
		vitality = ms.vitality;
		strength = ms.strength;
		defense = ms.defense;
		speed = ms.speed;
		range = ms.range;
		experienceOverride = ms.experienceOverride;
		hasWeapon = ms.hasWeapon;
		if (ms.powers != null) {
			powers = new ability[ms.powers.Length];
			for (int i = 0; i < ms.powers.Length; i++) {
				powers[i] = ms.powers[i];
			}
		}
	}
}
