/*
 * Polls each frame until every spawner in units reports a spawned object, then, once, puts their
 * gruntAI components into patrol.patrolGroup. Each grunt then gets the patrol along with its
 * offset from this object.
 */
using UnityEngine;

public class gruntPatrolRoute : MonoBehaviour
{
    public SpawnsUnit[] units;

    public gruntAI.gruntPatrol patrol;

    bool b;
    // Update is called once per frame
    void Update()
    {
        if (!b)
        {
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i].Spawned() == null)
                {
                    return;
                }
            }
            b = true;

            gruntAI[] ga = new gruntAI[units.Length];
            for (int i = 0; i < units.Length; i++)
            {
                ga[i] = units[i].Spawned().GetComponent<gruntAI>();
            }

            patrol.patrolGroup = ga;
            for (int i = 0; i < patrol.patrolGroup.Length; i++)
            {
                // Offset example: a grunt at (10,5) with this object at (0,0) gets (10,5).
                patrol.patrolGroup[i].SetPatrol(patrol, patrol.patrolGroup[i].transform.position - transform.position);
            }
        }
    }
}
