/*
 * On Awake, if the condition holds and the current save lacks the marker fact "saveFixer_"+CODE,
 * it applies the configured edits to the save and the caravan. It then records the marker, so each
 * CODE is applied at most once per save. Any string field left empty is skipped.
 */
using UnityEngine;

public class SaveFixerUpper : MonoBehaviour {
    public saveCondition ifCondition;
    public keyItem keyItemToAdd;
    public string factToAdd = string.Empty;
    public string keyValKeyToAdd = string.Empty;
    public string keyValValToAdd = string.Empty;
    public string keyItemToRemove = string.Empty;
    public string CODE = string.Empty;

    void Awake() {
        if (ifCondition.IsTrue() && !fgm.CurrentSave().HasFact("saveFixer_" + CODE)) {
            DoFix();
            // The marker is written after DoFix. Two fixers sharing a CODE would mean only the
            // first one to run takes effect.
            fgm.CurrentSave().AddFact("saveFixer_" + CODE);
        }
    }

    void DoFix() {
        Debug.Log("Doing fix! Code: " + CODE);
        if (factToAdd != string.Empty) {
            fgm.CurrentSave().AddFact(factToAdd);
        }
        if (keyValKeyToAdd != string.Empty) {
            gameSave.SetString(keyValKeyToAdd, keyValValToAdd);
        }
        if (keyItemToAdd != null) {
            // A key item is added only when it has a non-empty name.
            if (keyItemToAdd.name != null && keyItemToAdd.name != string.Empty) {

                Debug.Log(keyItemToAdd.name);
                fgm.GetCaravan().AddKey(keyItemToAdd);
            }
        }
        if (keyItemToRemove != string.Empty) {
            fgm.GetCaravan().RemoveKey(keyItemToRemove);
        }
    }
}
