/*
 * While the level is won and onWin is set, writes each configured location state into the current
 * save's forestState, and repeats this every frame.
 */
using UnityEngine;

public class mapChanger : MonoBehaviour {

    public changeToMap[] mapChanges;
    public bool onWin = true;


    [System.Serializable]
    public class changeToMap {
        public int locationNum;
        public locationState newState;
    }

    void Update () {
        if (winner.inst.alreadyWon && onWin) {
            for (int i = 0; i < mapChanges.Length; i++) {
                fgm.inst.currentSave.forestState.Implement(mapChanges[i].locationNum, mapChanges[i].newState);
            }
        }
	}
}
