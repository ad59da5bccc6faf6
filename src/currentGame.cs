/*
 * Keeps one persistent session object holding the active save plus working copies of the hero,
 * followers and seed. SaveToHere copies save into fields and HereToSave copies back, so changes
 * reach disk only through HereToSave then SaveFile. NewGame and CreateDefaultSave build a hero and
 * five followers from a seed and write XML through saveLoad; LoadGame reads a numbered file and
 * opens the world map. Static getters fall back to defaultSave.xml when no session exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class currentGame : MonoBehaviour {
    public static currentGame inst;

    public save currentSave;

    public int currentSeed;

    public int[] possibleFollowerJobs; // used for generating starting order five followers

    public mapLocationOLD currentLoc = null;
    public int saveIndex;

    public man hero;
    public man[] followers;

    private void Awake() {
        // The first instance becomes inst and later duplicates are destroyed.
        if (inst == null || inst == this) {
            inst = this;
        } else {
            Destroy(gameObject);
        }
        // Any object with a name longer than 5 characters is also destroyed.
        if (gameObject.name.Length > 5) {
            Destroy(gameObject);
        }
        DontDestroyOnLoad (gameObject);
    }

    public void ResetDead() {
    }

    public static void NewGame(man hero, int seed, int saveIndex) {
        inst.currentSave = new save();
        inst.currentSave.hero = hero;
        inst.currentSave.path = "save" + saveIndex + ".xml"; // skip the 0, start at 1
        inst.currentSave.percentDone = 0;
        inst.currentSave.seed = seed;
        inst.currentSave.saveIndex = saveIndex;

        // A name ending in a newline loses its last two characters, so a 5-character name keeps
        // its first 3.
        if (hero.firstName.ToCharArray()[hero.firstName.Length - 1] == '\n') {
            hero.firstName = hero.firstName.Substring(0, hero.firstName.Length - 2);
        }
        inst.currentSave.followers = inst.GenerateStartingFollowers(seed,(int)inst.currentSave.hero.jobType);

        // The save is written and then read back at once, so the working fields hold what was
        // stored in the file.
        inst.SaveFile();
        LoadGame(saveIndex);

        loadingScreen.LoadLevel(-1, "worldMap", 0); // go to the world map
    }

    public static void CreateDefaultSave(int seed) {
        inst.hero = new man();
        // The default hero is a level 7 Soldier. GenerateRandom is on only while KickStart runs.
        inst.hero.jobType = fjob.Soldier;
        inst.hero.seed = seed;
        inst.hero.GenerateRandom = true;
        inst.hero.level = 7;
        inst.hero.KickStart();
        inst.hero.GenerateRandom = false;

        inst.hero.currentWeapon = new battleWeapon();
        if (inst.hero.firstName.ToCharArray()[inst.hero.firstName.Length - 1] == '\n') {
            inst.hero.firstName = inst.hero.firstName.Substring(0, inst.hero.firstName.Length - 2);
        }
        inst.followers = inst.GenerateStartingFollowers(seed, (int)inst.hero.jobType);

        // HereToSave makes currentSave if it is missing; the path is set afterwards so the default
        // goes to defaultSave.xml.
        inst.HereToSave();

        inst.currentSave.path = "defaultSave.xml";

        saveLoad.WriteXML(inst.currentSave, "defaultSave.xml");
    }

    private void Update() {
        // Re-enabled every frame so touches keep acting as mouse input.
        Input.simulateMouseWithTouches = true;
    }

    public man[] GenerateStartingFollowers(int seed, int heroJob) { // takes the seed, and returns characters from the 'can-begin' list
        // Reseeds Unity's global random state so each seed starts from the same sequence.
        UnityEngine.Random.InitState(seed);

        man[] followers = new man[5]; // 5 men each time
        int[] all = { (int)fjob.Soldier, (int)fjob.Archer, (int)fjob.Medic, (int)fjob.Swordsman, (int)fjob.Thief };
        System.Collections.ArrayList un = new System.Collections.ArrayList(all);
        un.Remove((int)heroJob); // make sure they're not of the same job as the hero


        int currentJobIndex = 0;

        for (int i = 0; i < followers.Length; i++) {
            followers[i] = new man();

            // Jobs cycle through possibleFollowerJobs in order: with two entries A and B the five
            // followers are A, B, A, B, A.
            followers[i].jobType = (fjob)possibleFollowerJobs[currentJobIndex]; // set jobs randomly, but only to start with
            currentJobIndex++;
            if (currentJobIndex >= possibleFollowerJobs.Length) {
                currentJobIndex = 0;
            }

            // With seed 50 the follower seeds are 52, 1052, 2052, 3052 and 4052.
            followers[i].seed = i * 1000 + seed + 2; // can't be same as hero's seed, forest's or mapnodes'

            followers[i].GenerateRandom = true;

            followers[i].level = 7;
            followers[i].KickStart();
            followers[i].GenerateRandom = false;

            followers[i].currentWeapon = new battleWeapon(); // generate a weapon after generating the seed
            if (followers[i].firstName.ToCharArray()[followers[i].firstName.Length - 1] == '\n') {
                followers[i].firstName = followers[i].firstName.Substring(0, followers[i].firstName.Length - 2);
            }
        }
        return followers;
    }

    public void SaveToHere() {
        hero = currentSave.hero;
        followers = currentSave.followers;
        currentSeed = currentSave.seed;
        // saveIndex flows only from save to fields; HereToSave does not write it back.
        inst.saveIndex = currentSave.saveIndex;
    }

    public void HereToSave() {
        if (currentSave == null) {
            currentSave = new save();
        }
        currentSave.hero = hero;
        currentSave.followers = followers;
        currentSave.seed = currentSeed;
    }

    public void SaveFile() {
        saveLoad.WriteXML(currentSave, currentSave.path);
    }

    public static void SaveGame() {
        inst.HereToSave();
        inst.SaveFile();
    }

    public static void LoadGame(int index) {
        inst.LoadFile(index);
        inst.SaveToHere();
        // After loading, the last character of the hero's and each follower's first name is
        // removed.
        inst.hero.firstName = inst.hero.firstName.Substring(0, inst.hero.firstName.Length - 1);
        foreach (man p in inst.followers) {
            p.firstName = p.firstName.Substring(0, p.firstName.Length - 1);
        }

        ToWorldMap();
    }

    public static void LoadDefault() {
        // The default save is created on first use, then read back from the file.
        if (!saveLoad.Exists("defaultSave.xml")) {
            currentGame.CreateDefaultSave(System.DateTime.Now.Millisecond);
        }
        inst.currentSave = saveLoad.ReadXML("defaultSave.xml");
        inst.SaveToHere();
    }

    public static void ToWorldMap() {
        inst.currentLoc = null;
        loadingScreen.LoadLevel(-1, "worldMap",0);
    }

    public static mapLocationOLD CurrentLocation() {
        if (inst == null || inst.currentLoc == null) {
            // Without a session or a chosen location, a new default location with seed 0 is
            // returned each call and not stored.
            return new mapLocationOLD { seed = 0 }; // generate a default location, passed using the seed.
        } else {
            return inst.currentLoc;
        }
    }

    public void LoadFile(int index) {
        currentSave = saveLoad.ReadXML("save" + index + ".xml");
    }

    public static man GetHero() {
        if (inst == null || inst.currentSave == null) {
            // With no session this reads defaultSave.xml on every call; GetFollowers does the
            // same.
            return saveLoad.ReadXML("defaultSave.xml").hero;
        }
        return inst.hero;
    }

    public static man[] GetFollowers() {
        if (inst == null || inst.currentSave == null) {
            return saveLoad.ReadXML("defaultSave.xml").followers;
        }
        return inst.followers;
    }

    public static bool IsPresent() { // returns if the game is present
        return inst != null;
    }

    public static void GoToLocation(mapLocationOLD m) { // in the map screen, function to go to the battle scene
        if (inst != null) {
            inst.currentLoc = m;
        }
        // Both branches load the battle02 scene.
        if (m.inForest) {
            loadingScreen.LoadLevel(-1, "battle02", 0); // change this number if there are multiple levels... 02 would be the forest
        } else {
            loadingScreen.LoadLevel(-1, "battle02", 0);
        }
    }
}
