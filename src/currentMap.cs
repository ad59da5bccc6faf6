using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class mapState { // Save this for the player, or load a default one from the resources file for a new game, used for mapside things
    public locationState[] states;

    public void Implement(int i, locationState ls) {
        // Out-of-range indices are ignored.
        if (i < states.Length && i >= 0) {
            states[i] = ls;
        }
    }
}

[System.Serializable]
public class locationState { // a location's state for the map
    public bool discovered;
    public locationStatus currentStatus;
    public enum locationStatus { None, Objective, Peaceful, PeacefulObjective };

    // sub things for the forest generation
    public string tagOverride = ""; // for peaceful locations, to override their tags
    public int enemyState = -1; // set the enemy state for any forest, which affects enemies generated after the fact


    // compares two states to see if they're the same (so it doesn't do things it shouldn't)
    public bool IsEqualTo(locationState ls) {
        // tagOverride is not compared. ls must not be null.
        return
            discovered == ls.discovered &&
            enemyState == ls.enemyState &&
            currentStatus == ls.currentStatus;
    }
}

/// <summary>
/// Map-scene controller for location states, the avatar and the go button.
/// </summary>
public class currentMap : MonoBehaviour { // current objects on the map, never duplicating when returning to it, all things that matter in a map scene

    public static currentMap inst;

    public AudioClip goSound;

    int ind = 0; // most recently used 

    public mapLocation[] allLocations;

    public locationState[] states;

    worldMapAvatar avatar;

    public SpriteRenderer goButton;
    public SpriteRenderer goButtonOn;
    float a;
    Sprite[] gbSprites;
    bool going;


    private void Awake() {
        // Each new instance replaces inst, so the most recently woken map wins.
        inst = this;
    }

    void Start() {
        // Index 0 is shrunk, index 1 is not.
        gbSprites = Resources.LoadAll<Sprite>("worldmap/goButton"); // at index 0 is shrunk, index 1 is not shrunk.

        avatar = worldMapAvatar.inst;

        ind = 0;

        if (fgm.inst != null) {
            ind = fgm.inst.currentSave.playerLocation;
        }

        GameObject g = Resources.Load("worldmap/newGameValues") as GameObject;

        // Without fgm, states come from the newGameValues prefab and the avatar starts at location
        // 0.
        if (fgm.inst == null) {
            states = g.GetComponent<newGameMap>().newGameMapState.states;

            avatar.host = allLocations[0];
            avatar.SetStart(allLocations[0]);
            Debug.Log("No FGM to reference, can't see current save.");
        } else {
            // A new game that has reached the map is no longer one: loaded again, it opens here.
            fgm.inst.currentSave.toIntro = false;
            states = fgm.inst.currentSave.forestState.states;
            avatar.host = allLocations[fgm.inst.currentSave.playerLocation];
            avatar.SetStart(allLocations[fgm.inst.currentSave.playerLocation]);
        }

        // states needs at least as many entries as allLocations.
        for (int i = 0; i < allLocations.Length; i++) {
            SetLocationState(allLocations[i], states[i]);
        }
    }

    void Update() {
        // Input is ignored during cutscenes.
        if (fgm.cutscene) {
            return;
        }
        // Debug keys: hold Win and press Confirm to unlock everything, or press Alt to unlock the
        // next location.
        if (Input.GetButton("Win") && Input.GetButtonDown("Confirm")) {
            UnlockEverything();
        } else if (Input.GetButton("Win") && Input.GetButtonDown("Alt")) {
            UnlockNext();
        }

        if (!avatar.still) { // fade the go stuff out when moving
            goButton.GetComponent<Renderer>().enabled = false;
        }
    }

    public locationState GetState(worldMapNode ml) {
        // Non-location nodes and locations not listed in allLocations return null.
        if (!(ml is mapLocation)) {
            return null;
        }

        for (int i = 0; i < allLocations.Length; i++) {
            if (allLocations[i] == ml) {
                return states[i];
            }
        }

        return null;
    }

    public int GetLocationIndex(mapLocation ml) { // not neccessary now, but could be used to speed up operations
        for (int i = 0; i < allLocations.Length; i++) {
            if (allLocations[i] == ml) {
                return i;
            }
        }

        // Returns -1 when the location is not listed.
        return -1;
    }

    /// <summary>
    /// 0.15 s cycle, with the object hidden for the last 0.07 s of each. It loops until the
    /// coroutine is stopped.
    /// </summary>
    IEnumerator Flicker(GameObject g) { // used to flicker an unlocked node
        float t = 0.15f;
        while (true) {
            t -= Time.deltaTime;
            if (t < 0.07f) {
                g.gameObject.SetActive(false);
            } else {
                g.gameObject.SetActive(true);
            }
            if (t < 0) {
                t = 0.15f;
            }
            yield return true;
        }
    }

    public void SetLocationState(mapLocation ml, locationState ls) { // used in start()
    }

    void UnlockEverything() { // for use when holding the right bumper and pressing "A" (debug)
        mapLocation.UnlockEverything();
    }

    public void Refresh() {
        for (int i = 0; i < allLocations.Length; i++) {
            SetLocationState(allLocations[i], states[i]);
        }
    }

    void UnlockNext() { // for use when holding the right bumper and pressing "X" (debug)
    }
}
