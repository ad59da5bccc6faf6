/*
 * At Start, recolours this object's SpriteRenderer and/or TextMesh with blipColorOverride's colour
 * while keeping their own alpha. It does nothing when no override instance exists.
 */
using UnityEngine;

public class blipColorer : MonoBehaviour {

	private float a;
	
	// Use this for initialization
	void Start () {
		if (GetComponent<SpriteRenderer>() != null) {
			a = GetComponent<SpriteRenderer>().color.a;
		}
		// When both components exist, the TextMesh alpha wins and is used for both.
		if (GetComponent<TextMesh>() != null) {
			a = GetComponent<TextMesh>().color.a;
		}
		
		if (blipColorOverride.inst != null) {
			Color c = blipColorOverride.inst.overrideColor;
			if (GetComponent<SpriteRenderer>() != null) {
				GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,a);
			}
			if (GetComponent<TextMesh>() != null) {
				GetComponent<TextMesh>().color = new Color(c.r,c.g,c.b,a);
			}
		}
	}
}
