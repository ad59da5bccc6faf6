/*
 * Tints the sprite with the location's shadow colour at alpha a. Because of ExecuteInEditMode,
 * this also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class shadow : MonoBehaviour 
{
	public float a = 1f;

	void Start () 
	{
		GetComponent<SpriteRenderer>().color = new Color(locationInfo.shadowColor.r, locationInfo.shadowColor.g, locationInfo.shadowColor.b, a);
	}
}
