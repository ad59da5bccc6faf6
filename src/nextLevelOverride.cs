/*
 * Holds per-scene settings for moving to the next level (fast, castle, nextLevelString) and
 * exposes the last instance to run Start through inst.
 */
using UnityEngine;

public class nextLevelOverride : MonoBehaviour {

    public static nextLevelOverride inst;
    // Use this for initialization
    void Start () {
        inst = this;
	}

    public bool fast;
    public bool castle = true;
    public string nextLevelString;

}
