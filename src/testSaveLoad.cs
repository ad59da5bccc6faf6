/*
 * Writes three save files, numbered 0 to 2, each holding a randomly generated hero with fixed
 * progress and seed.
 */
using UnityEngine;

public class testSaveLoad : MonoBehaviour {
    // Use this for initialization
    void Start() {
        Test(0);
        Test(1);
        Test(2);
    }

    void Test(int i)
    {
        save s = new save();
        s.percentDone = 25;
        s.hero = new man();
        s.hero.GenerateRandom = true;
        s.hero.KickStart();
        s.seed = 50;
        saveLoad.WriteXML(s, "assets/savegame/save" + i + ".xml");
    }
}
