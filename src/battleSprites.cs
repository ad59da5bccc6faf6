/*
 * Scene singleton exposing a faded sprite prefab. FadedSpriteObject returns null instead of
 * failing before Awake has run.
 */
using UnityEngine;

public class battleSprites : MonoBehaviour {
	
	public GameObject fadedSpriteObject;
	public static battleSprites inst;
	
	void Awake() {
		inst = this;
	}
	
	public static GameObject FadedSpriteObject() {
		if (inst == null) {return null;}
		return inst.fadedSpriteObject;
	}
}
