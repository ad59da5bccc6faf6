/*
 * Copies its passive flag to the spawned unit's baseAI, if it has one.
 */
using UnityEngine;

public class MainSpawnerAdditionalOptions : MonoBehaviour {

    public bool passive;

    public void ApplyTo(unit u) {
        baseAI ai = u.GetComponent<baseAI>();
        if (ai != null) {
            ai.passive = passive;
        }
    }
}
