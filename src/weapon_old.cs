/*
 * Data holder for a weapon's type, great flag, strength, crit, name and colour. It offers a
 * default constructor, a field-by-field constructor and a copy constructor. Only the copy
 * constructor sets name and primaryColor; the other two leave them at string.Empty and white.
 */
using UnityEngine;

public class weapon_old
{
	public weapon_old()
	{
		this.type = 0;
		this.great = false;
		this.strength = 0;
		this.crit = 0;
	}

	public weapon_old(int typ, bool grt, int str, int crt)
	{
		this.type = typ;
		this.great = grt;
		this.strength = str;
		this.crit = crt;
	}

	public weapon_old(weapon_old w)
	{
		this.type = w.type;
		this.great = w.great;
		this.strength = w.strength;
		this.crit = w.crit;
		this.primaryColor = w.primaryColor;
		this.name = w.name;
	}

	public int type;

	public bool great;

	public int strength;

	public int crit;

	public string name = string.Empty;

	public Color primaryColor = Color.white;
}
