/*
 * Passes the party's position from a battle to a peaceful scene through static fields. In battle,
 * once the manager reports a win, it records a living team-0 unit's character and truePos, along
 * with the sigil spot from the spawners. A peaceful instance reads these in Awake to place its
 * avatar. The initial values hold until a win is recorded.
 */
using UnityEngine;

public class hilt_savePlayerPos : MonoBehaviour
{
    public static Vector2 spot = new Vector2(22f, -110f);
    public static Vector2 sigilSpot = new Vector2(34f, -43f);
    public static flamChar character = flamChar.Logan;

    public bool peacefulInstance;
    bool done;

    public enemySpawner gregorSpawner;
    public newSpawner spawner;
    public GameObject sigil;

    public peacefulAvatar avatar;

    public GameObject keepThis;

    void Awake()
    {
        if (peacefulInstance)
        {
            avatar.transform.position = spot;
            // Both the transform and the true position are set, so the avatar starts at spot.
            avatar.SetTruePos(spot);
            avatar.overrideCharacter = character;
        }
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        if (!peacefulInstance)
        {
            if (manager.HasWon())
            {
                done = true;
                for (int i = 0; i < manager.allUnits.Length; i++)
                {
                    unit u = manager.allUnits[i];
                    if (u != null && u.team == 0 && !u.Dead())
                    {
                        character = u.repMan.currentCharacter;
                        spot = u.truePos;
                        // The last living team-0 unit found is kept, but the loop stops at Logan,
                        // so Logan's spot wins if present.
                        if (character == flamChar.Logan)
                        {
                            break;
                        }
                    }
                }

                if (gregorSpawner != null && gregorSpawner.spawned != null)
                {
                    sigilSpot = gregorSpawner.spawned.truePos;
                }
                // When both spawners have a unit, the spawner's last spawned unit overrides
                // gregorSpawner's.
                if (spawner != null && spawner.LastSpawned() != null)
                {
                    sigilSpot = spawner.LastSpawned().truePos;
                }
            }
        }
    }
}
