/*
 * Scene singleton holding the colour that blipColorer applies at Start; white by default.
 */
using UnityEngine;

public class blipColorOverride : MonoBehaviour {
	
	public static blipColorOverride inst;
	public Color overrideColor = Color.white;
	
	void Awake() {
		inst = this;
	}
}
