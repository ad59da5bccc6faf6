using UnityEngine;

public class stats : MonoBehaviour
{
	public int level;

	public int vitality;

	public int strength;

	public int defense;

	public int speed;

	public int range;

	public int experience;

	/// <summary>
	/// Sets every stat except experience, which keeps its default.
	/// </summary>
	public stats(int lv, int vit, int str, int def, int spd, int rng)
	{
		level = lv;
		vitality = vit;
		strength = str;
		defense = def;
		speed = spd;
		range = rng;
	}
}
