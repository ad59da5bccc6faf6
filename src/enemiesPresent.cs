/*
 * Builds enemy men from a seed using the configured classes and level range.
 */
using UnityEngine;

public class enemiesPresent : MonoBehaviour {
    public static enemiesPresent inst;
    public int minLevel;
    public int maxLevel;
    public fjob[] classes;
    private void Awake() {
        inst = this;
    }
    public man GetManPublic(int seed) {
        man m = new man();
        // Reseeding the global Random means the same seed always gives the same job and level.
        // Random.Range with ints excludes maxLevel, so maxLevel 5 yields levels below 5.
        Random.InitState(seed);
        m.jobType = classes[Random.Range(0, classes.Length)];
        m.level = Random.Range(minLevel, maxLevel);
        m.GenerateRandom = true;
        m.seed = seed;
        m.KickStart();
        return m;
    }
    public static man GetMan(int seed) {
        return inst.GetManPublic(seed);
    }
}
