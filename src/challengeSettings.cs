/*
 * Lets the user cycle the challenge's map and music with wrap-around buttons in a panel placed at
 * the screen's top-right corner. Update moves the two indices and shows their names. LateUpdate
 * writes both names into fgm.inst.currentChallenge every frame. When an index changes, it also
 * swaps the playing music or requests the new map.
 */
using UnityEngine;

public class challengeSettings : MonoBehaviour {
    public TextMesh mapName;
    public TextMesh musicName;

    public menuButton mapIncrement;
    public menuButton mapDecrement;
    public menuButton musicIncrement;
    public menuButton musicDecrement;
    int musicIndex;
    /// <summary>
    /// -1 means nothing has played yet, so the first LateUpdate starts music without stopping any.
    /// </summary>
    int prevMusic = -1;
    int mapIndex;
    /// <summary>
    /// -1 forces the first LateUpdate to send the map to the switcher.
    /// </summary>
    int prevMap = -1;
    public GameObject[] musics;
    public mapSwitcher switcher;

	// Use this for initialization
	void Start () {
        fu = true;

        //get map and all that jazz
        flamChallenge fc = fgm.inst.currentChallenge;
        maps = switcher.GetMapStrings ();
        // A stored map name missing from the list, compared case-insensitively, falls back to
        // index 0.
        mapIndex = 0;
        for (int i = 0; i < maps.Length; i ++) {

            if (fc.mapName.ToLower () == maps[i].ToLower ()) {
                mapIndex = i;
                break;
            }
        }


        // With no stored music name, musicIndex keeps its default of 0.
        if (fc.musicName == null) {
            return;
        }
        for (int i = 0; i < musics.Length; i ++) {
            if (fc.musicName.ToLower () == musics[i].name.ToLower ()) {
                musicIndex = i;
                break;
            }
        }
	}

    public string[] maps;
    bool fu;
    void FirstUpdate () {
        fu = false;
        // World point of screen pixel (width, height), the top-right corner, with z forced to 0.
        Vector3 v = uiCam.UICam ().ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
        transform.position = new Vector3 (v.x, v.y, 0);
    }
	
	// Update is called once per frame
	void Update () {

        if (fu) {
            FirstUpdate ();
        }

        //button fun
        if (mapIncrement.ClickOn ()) {
            mapIndex ++;
            // Wraps around: with 3 maps, incrementing from 2 gives 0 and decrementing from 0 gives
            // 2.
            if (mapIndex >= maps.Length) {
                mapIndex = 0;
            }
        }

        if (mapDecrement.ClickOn ()) {
            mapIndex --;
            if (mapIndex < 0) {
                mapIndex = maps.Length - 1;
            }
        }

        if (musicIncrement.ClickOn ()) {
            musicIndex ++;
            if (musicIndex >= musics.Length) {
                musicIndex = 0;
            }
        }

        if (musicDecrement.ClickOn ()) {
            musicIndex --;
            if (musicIndex < 0) {
                musicIndex = musics.Length - 1;
            }
        }

        mapName.text = maps[mapIndex];
        musicName.text = musics[musicIndex].gameObject.name;
	}

    private void LateUpdate () {
        flamChallenge fc = fgm .inst .currentChallenge;
        // Written every frame, so the challenge always holds the shown selection.
        fc.mapName = maps[mapIndex];
        fc.musicName = musics[musicIndex].name;
        if (prevMusic != musicIndex) {
            if (prevMusic >= 0) {
                musics[prevMusic].GetComponent<musicPlayer> ().Stop ();
                musics[prevMusic].gameObject.SetActive (false);
            }
            prevMusic = musicIndex;
            musics[musicIndex].gameObject.SetActive (true);
            musics[musicIndex].GetComponent<musicPlayer> ().Play ();
        }
        if (prevMap != mapIndex) {
            switcher.nextMap = maps[mapIndex];
            prevMap = mapIndex;
        }
    }
}
