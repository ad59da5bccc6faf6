/*
 * Scene singleton of battle sprite sheets, looked up through static methods by job number and
 * frame index. Awake sets inst, so it must run before any lookup. Job 7 draws from spriteRef
 * instead of these arrays.
 */
using UnityEngine;

public class battleSheets : MonoBehaviour {
	public static battleSheets inst;
	public Sprite shadow;
	
	public int[] headDisplace;
	public Vector2[] wholeDisplace;
	public bool[] skinShowing;
	
	public Sprite[] soldier;
	public Sprite[] soldierSword;
	public Sprite[] knight;
	public Sprite[] knightSword;
	public Sprite[] titan;
	public Sprite[] titanSword;
	
	public Sprite[] fighter;
	public Sprite[] fighterSkin;
	public Sprite[] vagrant;
	public Sprite[] vagrantSkin;
	public Sprite[] vagrantSword;
	public Sprite[] swordsman;
	public Sprite[] swordsmanSword;
	
	void Awake() {
		inst = this;
	}
	
	/// <summary>
	/// Jobs 2 to 6 index their own body arrays. Job 7 uses spriteRef body sprite 0 for indices up
	/// to 10 and sprite 1 above. Any other job, including 1, falls back to soldier.
	/// </summary>
	public static Sprite GetFrame(int job, int index) {
		if (job == 2) {return inst.knight[index];}
		if (job == 3) {return inst.titan[index];}
		
		if (job == 4) {return inst.fighter[index];}
		if (job == 5) {return inst.vagrant[index];}
		if (job == 6) {return inst.swordsman[index];}
		
		if (job == 7) {
			if (index <= 10) {return spriteRef.GetBodySprite(7, 0);}
			return spriteRef.GetBodySprite(7, 1);
		}
		
		return inst.soldier[index];
	}
	
	/// <summary>
	/// Only jobs 4 and 5 have a skin layer; every other job gets null.
	/// </summary>
	public static Sprite GetSkinFrame(int job, int index) {
		if (job == 4) {return inst.fighterSkin[index];}
		if (job == 5) {return inst.vagrantSkin[index];}
		return null;
		
	}
	
	/// <summary>
	/// type is never read. Job 4 and unlisted jobs return null. Job 7 switches between bow 0 and
	/// bow 1 at index 10, as GetFrame does.
	/// </summary>
	public static Sprite GetWeaponFrame(int job, int type, int index) {
		if (job == 1) {return inst.soldierSword[index];}
		if (job == 2) {return inst.knightSword[index];}
		if (job == 3) {return inst.titanSword[index];}
		if (job == 5) {return inst.vagrantSword[index];}
		if (job == 6) {return inst.swordsmanSword[index];}
		if (job == 7) {
			if (index <= 10) {return spriteRef.GetArcherBow(0);}
			return spriteRef.GetArcherBow(1);
		}
		return null;
	}
	
	public static float GetHeadDisplace(int index) {
		// Stored values are shifted down by one, so a stored 1 gives offset 0 and a stored 3 gives
		// 2.
		return (inst.headDisplace[index]-1);
	}
	
	public static Vector2 GetWholeDisplace(int index) {
		return inst.wholeDisplace[index];
	}
	
	public static Sprite GetShadow() {
		return inst.shadow;
	}
	
	public static bool GetSkinShowing(int i) {
		return inst.skinShowing[i];
	}
}
