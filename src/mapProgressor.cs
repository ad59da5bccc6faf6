/*
 * Applies the results of a win when the world map loads. Awake acts once per set justWon flag: it
 * runs every enactment whose victoryAt matches the location just visited, then saves if a save was
 * queued. Each enactment rewrites save call strings for the won location and for one unlocked
 * location, which mapLocation.SetToSave later reads, and may set save conditions. Holding Win and
 * pressing Alt marks a win at the avatar's current location and reloads the map, which triggers
 * this.
 */
using UnityEngine;

public class mapProgressor : MonoBehaviour {

    public victoryEnact[] allEnactments;

    void Awake() {
        if (fgm.inst.justWon)
        {
            // Because the flag is cleared here, reloading the map without a new win enacts
            // nothing.
            fgm.inst.justWon = false;
        }
        else
        {
            return;
        }

        for (int i = 0; i < allEnactments.Length; i++)
        {
            if (allEnactments[i].victoryAt == fgm.currentlyVisiting)
            {
                allEnactments[i].Enact();
            }
        }

        if (fgm.inst.SAVE_QUEUED) {
            fgm.SaveCurrent();
            fgm.inst.SAVE_QUEUED = false;
        }
    }

    private bool b;

	
	// Update is called once per frame
	void Update () {
        if ((Input.GetButton("Win") && Input.GetButtonDown("Alt"))) {
            fgm.inst.justWon = true;
            fgm.currentlyVisiting = worldMapAvatar.inst.host.name;
            loadingScreen.LoadLevel(-1, "abbolMap", 0, false, true);
            loadingScreen.inst.superFast = true;
            b = true;
        }
    }

    [System.Serializable]
    public class victoryEnact {

        public string victoryAt = string.Empty;
        public saveCondition[] setConditions;
        public saveCondition requiredCondition;

        public string setVictoryTo = string.Empty;
        public string unlockLevel = string.Empty;
        public string nonDefaultCallString = string.Empty;

        public void Enact() {
            // An unlockLevel of zero or one character disables the whole enactment.
            if (unlockLevel.Length <= 1)
            {
                return;
            }
            string setVictory = setVictoryTo;
            if (setVictory.Length <= 1)
            {
                // A blank setVictoryTo leaves the won location as "noVisit".
                setVictory = "noVisit";
            }
            gameSave.SetLevelCallString(victoryAt, setVictory); 
            if (nonDefaultCallString.Length > 1) {
                gameSave.SetLevelCallString(unlockLevel, nonDefaultCallString);
            } else
            {
                // GetLocation finds only active locations. If the level to unlock isn't found, an
                // error is logged and the conditions are skipped, though victoryAt has already
                // been rewritten.
                mapLocation m = mapLocation.GetLocation(unlockLevel);
                if (m == null) {
                    Debug.LogError("Can't find specified map location " + unlockLevel);
                    return;
                }
                gameSave.SetLevelCallString(unlockLevel, m.GetDefaultCallString());
            }


            // Conditions are set only when requiredCondition has an empty key or already holds.
            if (requiredCondition.key.Length < 1 || requiredCondition.IsTrue()) {
                
            }
            else
            {
                return;
            }

            for (int i = 0; i<setConditions.Length; i++)
            {
                setConditions[i].Set();
            }
        }
    }
}
