/*
 * Spawns numClouds random cloud prefabs at Start, each placed uniformly in the rectangle from
 * -MapBounds to +MapBounds and parented to this object. The random state is seeded from the
 * current millisecond, so layouts vary between runs.
 */
using UnityEngine;
using System;

public class cloudGen : MonoBehaviour {
    public int numClouds;

    // Use this for initialization
    void Start() {
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        for (int i = 0; i < numClouds; i++) {
            GameObject g = Instantiate(mapTiles.RandomCloud(DateTime.Now.Millisecond));
            g.transform.position = -manager.MapBounds() + new Vector2(manager.MapBounds().x * UnityEngine.Random.value * 2, manager.MapBounds().y * UnityEngine.Random.value * 2);
            g.transform.parent = transform;
        }
    }
}
