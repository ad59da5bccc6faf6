/*
 * Scripts a tavern battle. After half a second and one more frame, it takes the first follower and
 * the last spawned enemy, then watches their health each frame. It plays the follower's hit scene
 * the first time that unit is damaged and the enemy's scene the first time the enemy is. At most
 * one scene starts per stretch of manager state 0, and the routine ends once the enemy's health
 * reaches 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tavernBattle01 : MonoBehaviour
{
    public newSpawner enemySpawn;
    unit enemy;
    unit hommel;
    public GameObject hommelHitScene;
    public GameObject enemyHitScene;
    public cutsceneActionReader initialScene;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Routine());
    }

    IEnumerator Routine()
    {
        yield return new WaitForSeconds(0.50f);
        yield return 1;
        hommel = spawnAllies.followersUnits[0];
        enemy = enemySpawn.LastSpawned();
        bool hommelHit = false;
        bool enemyHit = false;
        bool canTriggerScene = true;
        // The follower's GameObject is set as the hit scene's first parameter before the scene is
        // activated.
        hommelHitScene.GetComponent<cutsceneActionReader>().paramObjects[0] = hommel.gameObject;
        while (true)
        {
            yield return 1;
            // Kill condition
            if(enemy.health <= 0)
            {
                yield break;
            }
            if (manager.GetCurrentState() != 0)
            {
                // Leaving state 0 re-arms the trigger. If both units were hit, the follower's
                // scene plays first and the enemy's waits for the next return to state 0.
                canTriggerScene = true;
            }
            else if (canTriggerScene)
            {
                // Each scene plays at most once, tracked by hommelHit and enemyHit.
                if (!hommelHit && hommel.health < hommel.totalHealth)
                {
                    hommelHitScene.SetActive(true);
                    hommelHit = true;
                    canTriggerScene = false;
                }
                else if (!enemyHit && enemy.health < enemy.totalHealth)
                {
                    enemyHitScene.SetActive(true);
                    enemyHit = true;
                    canTriggerScene = false;
                }
            }
        }
    }
}
