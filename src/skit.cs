/*
 * Each skit object checks the save once to decide whether it can play now. If it can, it adds
 * itself to the shared static list. Important skits add themselves in Awake and the rest in Start,
 * so for objects loaded with the scene the important ones come first. SkitAvailable looks at the
 * entry at currentSkit, and GetSkit returns that entry and moves the cursor on. Play marks the
 * skit as played in the save, which Available reads on later loads to leave it out, and then runs
 * its cutscene actions.
 */
using UnityEngine;
using System.Xml.Serialization;

public class skit : MonoBehaviour {
    public saveCondition[] conditions;
    public mapLocation[] requiredUnlocks;
    public mapLocation[] mustNotBeUnlocked;
    public flamChar[] requiredCharacters;
    public string[] requiredFacts;
    static public skit[] list = null;
    static public int numSkitsAvailable = 0;
    static private skit inst;
    private string skitName = string.Empty;
    static public int currentSkit = 0;
    public bool important;

    /// <summary>
    /// Turns off the cutscene reader's automatic runs, so the actions run only through Play.
    /// </summary>
    void Awake(){
        GetComponent<cutsceneActionReader>().runOnStart = false;
        GetComponent<cutsceneActionReader>().runAfterPreparation = false;
        skitName = gameObject.name;
        if (Available()){
            if (important){
                list[numSkitsAvailable] = this;
                numSkitsAvailable ++;
            }
        }
    }

    public string SkitName(){
        return skitName;
    }
    /// <summary>
    /// Returns null once the cursor reaches numSkitsAvailable; otherwise it leaves the cursor where
    /// it is for GetSkit.
    /// </summary>
    static public skit SkitAvailable(){
        if (currentSkit < numSkitsAvailable){
            return list[currentSkit];
        }else{
            return null;
        }
    }
    static public skit GetSkit(){
        if (currentSkit < numSkitsAvailable){
            currentSkit ++;
            return list[currentSkit-1];
        }else{
            return null;
        }
    }
    void Start(){
        if (Available()){
            if (!important){
                list[numSkitsAvailable] = this;
                numSkitsAvailable ++;
            }
        }
    }

    public void Play(){
        gameSave.SetString("skit_"+skitName, "played");
        StartCoroutine(GetComponent<cutsceneActionReader>().RunAll());
    }

    /// <summary>
    /// Stores "missed" under the same key Play uses, which makes Missed, and so Available, reject
    /// this skit.
    /// </summary>
    void Miss(){
        gameSave.SetString("skit_"+skitName, "missed");
    }

    /// <summary>
    /// True only when every check passes: not played or missed, no barred location unlocked, every
    /// required location unlocked, every required character in the party, all conditions met and
    /// all facts known.
    /// </summary>
    bool Available(){
        return !(AlreadyPlayed() || BarredUnlocks() || Missed() || !HasUnlocks() || !HasCharacters() || !saveCondition.CheckConditions(conditions, false) || !HasFacts());
    }

    bool AlreadyPlayed(){
        string s = gameSave.GetString("skit_"+skitName, null);
        if (s == "played"){
            return true;
        }
        return false;
    }

    bool Missed(){
        string s = gameSave.GetString("skit_"+skitName, null);
        if (s == "missed"){
            return true;
        }
        return false;
    }

    bool HasUnlocks(){
        foreach(mapLocation m in requiredUnlocks){
            if (gameSave.GetLevelCallString(m.gameObject.name, null) == null){
                return false;
            }
        }
        return true;
    }

    bool BarredUnlocks(){
        foreach(mapLocation m in mustNotBeUnlocked){
            if (gameSave.GetLevelCallString(m.gameObject.name, null) != null){
                return true;
            }
        }
        return false;
    }

    bool HasCharacters(){
        foreach(flamChar c in requiredCharacters){
            if (!fgm.CurrentSave().saveCaravan.HasPartyMember(c)){
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A null fact list counts as no requirement.
    /// </summary>
    bool HasFacts(){
        if (requiredFacts == null){
            return true;
        }
        foreach(string s in requiredFacts){
            if (!fgm.CurrentSave().HasFact(s)){
                return false;
            }
        }
        return true;
    }
}
