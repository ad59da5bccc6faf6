/*
 * Initial height, knock-up and knock-back values MainSpawner copies to its spawned unit.
 */
using UnityEngine;

public class MainSpawnerPhysics : MonoBehaviour {
    public float height;

    public float knockUp;

    public Vector2 knockBack;
}
