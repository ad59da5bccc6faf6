/*
 * Holds portrait sprite layers in base and 32 sets and serves them through static getters that
 * read the instance registered in Awake, so Awake must run before any getter. Each getter uses the
 * 32 array when res32 is true and the base array otherwise, returning null rather than throwing
 * for an index outside that array; for example, GetHair(true, 5) with four hair32 sprites gives
 * null.
 */
using UnityEngine;

public class portraitSprites : MonoBehaviour {
	public static portraitSprites inst;

	public Sprite[] body;
	public Sprite[] hair;
	public Sprite[] face;
	public Sprite[] ear;

	public Sprite[] body32;
	public Sprite[] hair32;
	public Sprite[] face32;
	public Sprite[] ear32;

	public Sprite[] armor;
	public Sprite[] armor32;
	// Use this for initialization
	void Awake () {
		// The last instance to wake replaces any earlier one.
		inst = this;
	}

	public static Sprite GetBody(bool res32, int i){
		if (res32) {
			if (i < 0 || i >= inst.body32.Length)
				return null;
			return inst.body32 [i];
		} else {
			if (i < 0 || i >= inst.body.Length)
				return null;
			return inst.body [i];
		}
	}

	public static Sprite GetHair(bool res32, int i){
		if (res32) {
			if (i < 0 || i >= inst.hair32.Length)
				return null;
			return inst.hair32 [i];
		} else {
			if (i < 0 || i >= inst.hair.Length)
				return null;
			return inst.hair [i];
		}
	}

	public static Sprite GetFace(bool res32, int i){
		if (res32) {
			if (i < 0 || i >= inst.face32.Length)
				return null;
			return inst.face32 [i];
		} else {
			if (i < 0 || i >= inst.face.Length)
				return null;
			return inst.face [i];
		}
	}

	public static Sprite GetEar(bool res32, int i){
		if (res32) {
			if (i < 0 || i >= inst.ear32.Length)
				return null;
			return inst.ear32 [i];
		} else {
			if (i < 0 || i >= inst.ear.Length)
				return null;
			return inst.ear [i];
		}
	}

	public static Sprite GetArmor(bool res32, int i){
		if (res32) {
			if (i < 0 || i >= inst.armor32.Length)
				return null;
			return inst.armor32 [i];
		} else {
			if (i < 0 || i >= inst.armor.Length)
				return null;
			return inst.armor [i];
		}
	}
}
