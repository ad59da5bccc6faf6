/*
 * Shared holder, reached through inst, for the shadow colour and sprites.
 */
using UnityEngine;

public class levelShadows : MonoBehaviour {
	public static levelShadows inst;
	public Color shadowColor;
	public Sprite manShadow;
	public Sprite sheepShadow;
	void Awake(){
		inst = this;
	}
}
