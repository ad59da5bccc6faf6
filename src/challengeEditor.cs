/*
 * Runs the challenge editor: it spawns a pin for each saved unit under its own transform, lets a
 * click on open ground place a new pin built from challengeUnitEditor's current selection, and
 * writes the pins, camera position and map back to fgm.inst.currentChallenge on save. Each
 * LateUpdate it rechecks whether the pins include a valid team 0 unit and a valid team 1 unit.
 * Update hides Save and Play while that check fails.
 */
using UnityEngine;

public class challengeEditor : MonoBehaviour {
    public SpriteRenderer saveButton;
    public SpriteRenderer savePlay;
    //checks for clicking on these buttons
    Collider2D saveCollider;
    Collider2D savePlayCollider;

    //switches maps based off of current stuff
    public mapSwitcher switcher;

    //frames for animating the save button and play button
    Sprite[] saveFrames;
    Sprite[] savePlayFrames;
    
    public GameObject unitPin; //instantiates this to help the user understand unit positions better
    public static challengeEditor inst;
    public GameObject cursor;

    public GameObject noGo;

    public GameObject unplayableNotifier;

    bool fu = true;//first update

    /// <summary>
    /// Set on the frame a click spawns a pin; it keeps LateUpdate in its cursor-hiding branch,
    /// which clears it again.
    /// </summary>
    bool temphl = false;

    private void Awake () {
        // Frame 0 of each loaded set is the idle sprite and frame 1 the hover sprite, so each
        // resource must hold at least two sprites.
        saveFrames = Resources.LoadAll<Sprite> ("saveButton");
        savePlayFrames = Resources.LoadAll<Sprite> ("saveAndPlay");

        
        // Points the map switcher at the stored map before Start spawns the pins.
        switcher.nextMap = fgm.inst.currentChallenge.mapName;
        saveCollider = saveButton.GetComponent<Collider2D> ();
        savePlayCollider = savePlay.GetComponent<Collider2D> ();
        fu = true;
        inst = this;
    }

    // Use this for initialization
    void Start () {
        LoadChallenge (fgm.inst.currentChallenge);
    }

    //runs once on the first update
    void FirstUpdate () {
        fu = false;
        // Screen pixel (0,0) is Unity's bottom-left corner, so both buttons are offset from that
        // corner in UI-camera world units, then passed through tools.RoundVector with 0.
        Vector2 topLeft = uiCam.UICam ().ScreenToWorldPoint (new Vector2 (0, 0));
        saveButton.transform.position = topLeft + new Vector2 (44, 27);
        savePlay.transform.position = topLeft + new Vector2 (125, 13);
        savePlay.transform.position = tools.RoundVector (savePlay.transform.position, 0);
        saveButton.transform.position = tools.RoundVector (saveButton.transform.position, 0);
    }

    // Update is called once per frame
    void Update () {
        if (fu) {
            FirstUpdate ();
        }

        // Mouse position in UI-camera world space, tested against both button colliders.
        Vector2 mp = uiCam.UICam ().ScreenToWorldPoint (FInput.mousePosition);
        if (saveCollider.OverlapPoint (mp)) {//mouse over save button
            saveButton.sprite = saveFrames[1];
            if (FInput.GetMouseButtonDown (0)) {//clicked on save bttn
                SaveChallenge ();
                StartCoroutine (tools.FlickerSprite (saveButton, false));
            }
        } else {
            saveButton.sprite = saveFrames[0];
        }

        // The unplayable flag is computed in LateUpdate, so this reads the previous frame's
        // result.
        savePlayCollider.gameObject.SetActive (!fgm.inst.currentChallenge.unplayable);
        if (savePlayCollider.OverlapPoint (mp)) {//MOUSE OVER HERE
            savePlay.sprite = savePlayFrames[1];
            if (FInput.GetMouseButtonDown (0)) {
                //also, play the level
                SaveChallenge ();
                StartCoroutine (tools.FlickerSprite (savePlay, false));
                // SaveChallenge has just copied the pins into fgm.inst.currentChallenge, which
                // challengePlayer loads in its Start.
                loadingScreen.LoadLevel (-1, "challengePlayer");
                soundPlayer.PlayFromResources ("sounds/equipWeapon");
                fgm.inst.returnToChallenge = true;
            }
        } else {
            savePlay.sprite = savePlayFrames[0];
        }
    }

    private void LateUpdate () {
        //handle cursor
        if (!temphl && editorUnit.highlighting == null && editorUnit.dragging == null && !uiCam.overlapGUI) {
            cursor.SetActive (true);
            Vector2 p = Camera.main.ScreenToWorldPoint (FInput.mousePosition);
            // Depth follows y at 0.01 per unit; for example, y = 40 gives z = 0.4.
            Vector3 v3 = new Vector3 (p.x, p.y, 0.01f * p.y);
            cursor.transform.position = v3;
            bool nogo = false;
            // An 8 by 6 box at the cursor is tested against the obstacle hitbox mask, and any hit
            // other than the cursor's own collider marks the spot as blocked and shows noGo.
            Collider2D[] hits = Physics2D.OverlapBoxAll (cursor.transform.position, new Vector2 (8, 6), 0, abilityPrefabs.inst.obstHitboxMask);
            foreach (Collider2D c in hits) {
                if (c == cursor.GetComponent<Collider2D>()) {
                    continue;
                }

                nogo = true;
                break;
            }
            noGo.SetActive (nogo);
            if (!noGo.activeSelf && FInput.GetMouseButtonDown (0) && editorUnit.highlighting == null && editorUnit.dragging == null) {//click down behavior
                //create new unit
                challengeUnit cu = challengeUnitEditor.inst.Export ();
                Vector2 mousePos = Camera.main.ScreenToWorldPoint (FInput.mousePosition);
                
                cu.position = mousePos;
                editorUnit eu = SpawnUnit (cu);
                // The new pin becomes both dragged and highlighted, so the press that creates it
                // also starts dragging it.
                editorUnit.dragging = eu;
                editorUnit.highlighting = eu;
                temphl = true;
                editorUnit.dragDisplace = cu.position - cu.position;
            }
        } else {
            cursor.SetActive (false);
            noGo.SetActive (false);
            // temphl is cleared on the first frame this branch runs, so it lasts one frame.
            temphl = false;
        }

        //first loop through all units and determine if the level is unplayable
        bool noPlayer = true;
        bool noEnemies = true;
        editorUnit[] eus = GetComponentsInChildren<editorUnit>();
        foreach (editorUnit u in eus) {
            // Team 0 counts as the player side and team 1 as enemies; invalid units and other team
            // numbers count for neither, so an editor with no pins is unplayable.
            if (u.currentUnit.team == 0 && !u.currentUnit.invalid) {
                noPlayer = false;
            } else if (u.currentUnit.team == 1 && !u.currentUnit.invalid) {
                noEnemies = false;
            }

            if (!noEnemies && !noPlayer) {//no point checking after this is true
                break;
            }
        }

        // The flag is stored on the challenge itself, so it is saved along with it and read by
        // Update on the next frame.
        fgm.inst.currentChallenge.unplayable = noEnemies || noPlayer;
        unplayableNotifier.SetActive (fgm.inst.currentChallenge.unplayable);
    }

    /// <summary>
    /// Rebuilds allUnits from scratch out of the pins under this transform, so a pin gone from the
    /// hierarchy is dropped from the save. It then saves under challengeName and plays a sound.
    /// </summary>
    void SaveChallenge () {
        editorUnit[] allBoys = GetComponentsInChildren<editorUnit> ();
        fgm.inst.currentChallenge.camPos = Camera.main.transform.position;
        
        fgm.inst.currentChallenge.allUnits = new challengeUnit[allBoys.Length];
        for (int i = 0; i < allBoys.Length; i ++) {
            fgm.inst.currentChallenge.allUnits[i] = allBoys[i].currentUnit;
        }
        // Stores currentMap, the map actually shown, rather than nextMap.
        fgm.inst.currentChallenge.mapName = switcher.currentMap;
        flamChallengeLoader.Save (fgm.inst.currentChallenge, fgm.inst.currentChallenge.challengeName);

        soundPlayer.PlayFromResources ("sounds/save1");
    }

    //load challenge based off of a given challenge
    public void LoadChallenge (flamChallenge fc) {
        // Camera and map are set before the null check, so a challenge with no units still
        // restores them.
        camScript.inst.truePos = fc.camPos;

        switcher.nextMap = fc.mapName;
        if (fc.allUnits == null) {
            return;
        }
        foreach (challengeUnit cu in fc.allUnits) {
            SpawnUnit (cu);
        }
    }

    /// <summary>
    /// Pins are parented to this transform, and the GetComponentsInChildren calls in LateUpdate and
    /// SaveChallenge rely on that to find them.
    /// </summary>
    public editorUnit SpawnUnit (challengeUnit cu) {
        GameObject go = Instantiate (unitPin);
        go.transform.parent = transform;
        go.transform.position = cu.position;
        editorUnit eu = go.GetComponent<editorUnit> ();
        eu.currentUnit = cu;
        return eu;
    }
}
