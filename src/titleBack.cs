/*
 * SetColor recolours every child sprite with the shared colour c. It relies on inst, which is set
 * in Awake.
 */
using UnityEngine;

public class titleBack : MonoBehaviour {

	public static titleBack inst;

	void Awake() {
		inst = this;
	}

	public static Color c = Color.white;

	public static void SetColor() {
		foreach (SpriteRenderer sr in inst.GetComponentsInChildren<SpriteRenderer> ()) {
			sr.color = c;
		}
	}
}
