/*
 * Spawns numEnemies units in a row centred on this object. The units alternate right and left,
 * each getting a random job and level from the configured ranges. All units share facingUp and
 * team.
 */
using UnityEngine;
using System;

public class enemyGen : MonoBehaviour {
	
	public int numEnemies;
	public bool facingUp;
	public int team;
	public int levelMin;
	public int levelMax;
	public fjob[] classes;
	public GameObject unitPrefab;
	public int seed;
	
	// Use this for initialization
	void Start () {
		// A seed of 0 means "pick one", and the current millisecond gives a value from 0 to 999.
		if(seed == 0)
			seed = DateTime.Now.Millisecond;
		UnityEngine.Random.InitState(seed);
		if(numEnemies>0)
		{
			GameObject g = (GameObject)Instantiate(unitPrefab);
			g.transform.position = transform.position;
			g.GetComponent<unit>().repMan = MakeMan(seed);
			g.GetComponent<unit>().PlanningPhase();
			g.GetComponent<unit>().facingUp = facingUp;
			g.GetComponent<unit>().team = team;
			g.transform.parent = transform;
			float spacing = 0;
			int dir = 1;
			for(int a = 1; a < numEnemies; a ++)
			{
				// The offsets go +16, -16, +32, -32 and so on. Odd indices step the spacing out
				// and go right, and even indices reuse that spacing on the left.
				if(a%2==1)
				{
					dir = 1; spacing += 16f;
				}
				else dir = -1;
				GameObject g2 = (GameObject)Instantiate(unitPrefab);
				g2.transform.position = transform.position + new Vector3(spacing*dir,0,0);
				// Each unit gets a different man seed (a*1000 + seed).
				g2.GetComponent<unit>().repMan = MakeMan(a*1000+seed);
				g2.GetComponent<unit>().PlanningPhase();
				g2.GetComponent<unit>().facingUp = facingUp;
				g2.GetComponent<unit>().team = team;
				g2.transform.parent = transform;
			}
		}
	}
	
	public man MakeMan(int mseed)
	{
		man m = new man();
		// Job and level come from the global Random stream seeded once in Start, not from mseed;
		// mseed is only stored on the man.
		m.jobType = classes[UnityEngine.Random.Range(0,classes.Length)];
		m.level = UnityEngine.Random.Range(levelMin,levelMax);
		m.GenerateRandom = true;
		m.seed = mseed;
		m.KickStart();
		m.GenerateRandom = false;
		return m;
	}
}
