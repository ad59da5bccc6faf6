/*
 * Base spawner whose Spawned returns null unless a subclass such as MainSpawner overrides it.
 */
using UnityEngine;

public class SpawnsUnit : MonoBehaviour {
    public virtual unit Spawned() {
        return null;
    }
}
