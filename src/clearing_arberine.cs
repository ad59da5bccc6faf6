/*
 * Scripted clearing event. While the manager state is 1, the first team 0 unit whose truePos falls
 * inside this object's collider triggers one arrow from arb toward the unit spawned by
 * enemyToKill. The same moment spawns an Arberine ally 30 units below arb with launch values,
 * hides arb, and stores the ally in spawnedArberine. When the state returns to 0 after firing, it
 * enables the dialogue object and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class clearing_arberine : MonoBehaviour {
    public GameObject arb;
    public GameObject dialogue;

    public enemySpawner enemyToKill;

    public SpriteRenderer leafOverlay;
    public tempCameraMove camMove;

    bool fired = false;

    public static unit spawnedArberine = null;

    /// <summary>
    /// go keeps the trigger from running twice; fired gates the dialogue step.
    /// </summary>
    bool go = false; // has the ability been fired

    unit u;
    unit attackThis;




    float arrowVelocity = 600f;
    float arrowTimer = 5f;
    int damage = 5;



    void Fire() {
        GameObject newArrow = Instantiate(abilityPrefabs.inst.arrow);
        unit logan = GameObject.Find("LOGAN").GetComponent<unit>();
        // LOGAN's action is cut short only when no power is in use.
        if (logan.usingPower == null) {
            logan.StopActing();
        }
        // Aims from arb toward the target at arrowVelocity, 600 units per second along the
        // normalized direction.
        newArrow.GetComponent<arrow>().velocity = (attackThis.transform.position - arb.transform.position).normalized * arrowVelocity;
        newArrow.GetComponent<arrow>().truePos = arb.transform.position;
        newArrow.GetComponent<arrow>().team = 0;
        newArrow.GetComponent<arrow>().damage = damage;
        newArrow.GetComponent<arrow>().parent = null;
        soundPlayer.PlaySound(22);
        soundPlayer.PlaySound(23);
        newArrow.GetComponent<arrow>().OverrideStart();
    }

    public IEnumerator FadeLeaves() {
        // Alpha falls by 4 per second, so a fully opaque overlay clears in about a quarter second.
        while (leafOverlay.color.a > 0) {
            leafOverlay.color = new Color(1,1,1,leafOverlay.color.a - Time.deltaTime * 4f);
            yield return true;
        }
        yield break;
    }

    // Update is called once per frame
    void Update() {
        // Retried each frame until the spawner has produced its unit.
        if (attackThis == null) {
            attackThis = enemyToKill.spawned;
        }

        if (manager.GetCurrentState() == 1 && !go) {
            for (int i = 0; i < manager.allUnits.Length; i++) {
                // Empty unit slots are skipped before their team and position are read.
                if (manager.allUnits[i] != null && manager.allUnits[i].team == 0 && GetComponent<Collider2D>().OverlapPoint(manager.allUnits[i].truePos)) {
                    go = true;
                    u = manager.allUnits[i];
                    Fire();
                    fired = true;

                    var ally = spawnAllies.SpawnAlly(flamChar.Arberine, (Vector2)arb.transform.position + new Vector2(0, -30), 1, false, true, true);
                    ally.initialHeight = 30;
                    ally.initialStatusKnockUp = 54;
                    ally.initialStatusVelocity = new Vector2(124, 164);
                    ally.facingUp = true;
                    spawnedArberine = ally;
                    soundPlayer.PlaySound(19);
                    arb.gameObject.SetActive(false);
                    break;
                }
            }
        }

        if (manager.GetCurrentState() == 0 && fired) {
            dialogue.SetActive(true);
            Destroy(gameObject);
        }

        // destroy, activate dialogue on state = 0
    }
}
