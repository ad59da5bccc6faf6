/*
 * Keeps a static list of every blocker and reports whether a map location's position lies inside
 * any blocker's 2D collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationBlocker : MonoBehaviour {
    public static List<LocationBlocker> blockers;

    public static LocationBlocker firstInst;

    private void Awake() {
        // The first instance to wake creates the shared list; each later one only appends itself.
        if (firstInst == null) {
            firstInst = this;
            blockers = new List<LocationBlocker>();
        }

        blockers.Add(this);
    }

    public static bool Blocked(mapLocation ml) {
        foreach(LocationBlocker lb in blockers) {
            if (lb.GetComponent<Collider2D>().OverlapPoint(ml.transform.position)) {
                return true;
            }
        }
        return false;
    }
}
