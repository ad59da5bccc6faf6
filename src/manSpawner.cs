/*
 * On Start, runs KickStart on man when generateStats is set, then spawns a copy of unitObject and
 * gives its unit this man, team and position as both transform position and truePos.
 */
using UnityEngine;

public class manSpawner : MonoBehaviour {
    public int team;
    public GameObject unitObject;
    public bool generateStats;
    public man man;

    unit u;


	// Use this for initialization
	void Start () 
    {
            
        if(generateStats)
        {
            man.KickStart();
        }
        u = ((GameObject)Instantiate(unitObject)).GetComponent<unit>();
        u.repMan = man;
        u.transform.position = this.transform.position;
        u.truePos = this.transform.position;
        u.team = team;
    }

}
