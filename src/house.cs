/*
 * Plain data for a house: name, two colors, sigil, members and leader.
 */
using UnityEngine;

public class house : MonoBehaviour {

	public string name;
	public Color primaryColor;
	public Color secondaryColor;
	public Texture2D sigil;

	public man[] members;
	public man leader;
}
