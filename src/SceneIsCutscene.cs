/*
 * The latest instance to wake registers itself, and Active reports whether that object still
 * exists and is active in the hierarchy.
 */
using UnityEngine;

public class SceneIsCutscene : MonoBehaviour {
    static SceneIsCutscene inst;

    void Awake() {
        inst = this;
    }

    public static bool Active() {
        return inst != null && inst.gameObject != null && inst.gameObject.activeInHierarchy;
    }
}
