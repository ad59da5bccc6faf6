/*
 * Scene singleton listing level names. IsBossLevel uses exact, case-sensitive matching and returns
 * false for anything not listed.
 */
using UnityEngine;

public class bossLevelsList : MonoBehaviour {

	public string[] bossLevels;
	public static bossLevelsList inst;
	
	void Awake() {
		inst = this;
	}
	
	public static bool IsBossLevel(string s) {
		foreach (string st in inst.bossLevels) {
			if (st == s) {return true;}
		}
		return false;
	}
}
