/*
 * Holds an emblem's data: an icon index, a primary and a secondary colour, and a name, all set by
 * the constructor.
 */
using UnityEngine;

public class sigil
{
	public int art;
	public Color primaryColor;
	public Color secondaryColor;
	public string animalName;
	  
	public sigil( int iconIndex, Color primary, Color secondary, string name )
	{
		art = iconIndex;
		primaryColor = primary;
		secondaryColor = secondary;
		animalName = name;
	}
}
