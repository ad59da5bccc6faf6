/*
 * Next steps through the title parts. Part 1 enables the save selector and eases this object to x
 * 0, and part 2 eases it to x 432. Part 3 starts a new game from the man and save index passed
 * earlier through GiveMan and GiveSaveIndex.
 */
using UnityEngine;

public class titleScreen : MonoBehaviour {

	public static titleScreen inst;

	public int part = 0;

	void Awake() {
		inst = this;
	}

	public saveSelector ss;

	void Update() {
		if (part == 1) {
			transform.position = Vector3.Lerp (transform.position, new Vector3 (0f, 0f, -50f), unit.dt () * 5f);
		} else if (part == 2) {
			transform.position = Vector3.Lerp (transform.position, new Vector3 (432f, 0f, -50f), unit.dt () * 5f);
		}
	}

	public static void Next() {
		inst.part++;
		if (inst.part == 1) {
			inst.ss.enabled = true;
		}
		if (inst.part == 3) {
			currentGame.NewGame (inst.receivedMan, 0, inst.saveIndex);
		}
	}

	public Color charMakeColor;

	public int saveIndex;

	public man receivedMan;

	public static void GiveMan(man m) {
		inst.receivedMan = m;
	}

	public static void GiveSaveIndex(int i) {
		inst.saveIndex = i;
	}
}
