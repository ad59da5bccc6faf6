/*
 * Builds a playable battle from fgm.inst.currentChallenge. A coroutine spawns each valid unit one
 * frame apart and gives units off the player's team a gruntAI. It then waits for the map switch to
 * finish before scanning the grid, clearing loading and starting the matching music.
 */
using System . Collections;
using System . Collections . Generic;
using UnityEngine;

public class challengePlayer : MonoBehaviour {
    public mapSwitcher switcher;

    public Gridmap grid;
    public static challengePlayer inst;
    public GameObject[] musics;

    public static bool loading = true;
    void Awake()
    {
        inst = this;
        loading = true;
    }

    // Use this for initialization
    void Start () {
        StartCoroutine( LoadChallenge (fgm.inst.currentChallenge));
    }

    /// <summary>
    /// Other code can poll the static loading flag, which Awake sets and which only turns false
    /// after the grid scan.
    /// </summary>
    public IEnumerator LoadChallenge (flamChallenge fc) {
        switcher.nextMap = fc.mapName;
        manager.STAYONNOPHASE = true;//player has control for the duration of the level

        camScript.inst.truePos = fgm.inst.currentChallenge.camPos;
        if (fc.allUnits != null) {
            foreach (challengeUnit cu in fc.allUnits) {
                if (cu.invalid) {
                    continue;
                }
                // Yields a frame before each spawn, so units appear one per frame.
                yield return 1;
                unit u = SpawnUnit (cu); //get unit
                if (u.team != player.Team ()) {
                    u.gameObject.AddComponent<gruntAI> ();
                }
            }
        }



        // Waits until the switcher has reached the requested map and its cover has fully faded, so
        // the scan runs on the final map.
        while (switcher.currentMap != switcher.nextMap || switcher.cover.color.a > 0f) {
            yield return 1;
        }

        //do path finding scan
        grid.DoScan ();
        loading = false;
        manager.STAYONNOPHASE = false;//start level

        //do the music
        foreach (GameObject go in musics) {
            // Case-insensitive name match; only the first matching music object is enabled, and
            // none if no name matches.
            if (go.name.ToLower () == fgm.inst.currentChallenge.musicName.ToLower ()) {
                go.SetActive (true);
                break;
            }
        }
    }

    public unit SpawnUnit (challengeUnit cu) {
        fjob job = cu.currentJob;
        fjob[] prevs = cu.prevJobs;

        //get the mob
        unit u = spawnTool.SpawnUnit (cu.position, cu.currentJob, cu.level, cu.team, cu.health, prevJobs: prevs);
        return u;
    }
}
