/*
 * Generates a random unnamed character from the inspector's level, job and seed, and passes it to
 * the manDrawer on the same object.
 */
using System;
using UnityEngine;

public class testManDrawer : MonoBehaviour {
    public int team;
    public fjob job;
    public int level, seed;

    // Use this for initialization
    void Start () {
        man m = new man();
        m.level = level;
        UnityEngine.Random.InitState(DateTime.Now.Millisecond + 1000 * DateTime.Now.Second);
        m.jobType = job;
        m.seed = seed;
        m.noName = true;
        m.GenerateRandom = true;
        m.KickStart();
        GetComponent<manDrawer>().SetMan(m);
	}
}
