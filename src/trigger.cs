/*
 * Fires a one-shot action once a unit of the player's team is inside this object's 2D collider: it
 * enables a GameObject and/or starts a doRoutine coroutine, then stops checking. A hit only sets
 * goingToEnable; the action runs on a later Update, waiting for state 0 when onlyOnPlanning is
 * set.
 */
using UnityEngine;

public class trigger : MonoBehaviour {

    public GameObject enableOnUnitEnter;
    public doRoutine doRoutineOnUnitEnter;

    public bool onlyOnPlanning;

    private Collider2D col;

    private bool goingToEnable;

    private bool finished;

    void Start () {
        col = GetComponent<Collider2D>();
    }

    void Update () {
        if (finished) { return; }

        if (!onlyOnPlanning || manager.GetCurrentState() == 0) {
            if (goingToEnable) {
                if (enableOnUnitEnter != null) {
                    enableOnUnitEnter.SetActive(true);
                }
                if (doRoutineOnUnitEnter != null) {
                    StartCoroutine(doRoutineOnUnitEnter.Do());
                }
                finished = true;
                return;
            }
        }
        foreach (unit u in manager.AllUnits()) {
            if (u == null) { continue; }
            if (u.team != player.Team()) { continue; }
            // In state 1 the unit's truePos is tested, and in state 0 its home position.
            if (manager.GetCurrentState() == 1 && col.OverlapPoint(u.truePos)) {
                goingToEnable = true;
                return;
            }
            if (manager.GetCurrentState() == 0 && col.OverlapPoint(u.GetHome())) {
                goingToEnable = true;
                return;
            }
        }
	}
}
