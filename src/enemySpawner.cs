/*
 * Spawns a unit at this spot when the scene starts. It can spawn again every turnsToSpawn
 * transitions from state 1 to state 0. The unit is built from a seeded man with the job, level and
 * character given here, or as a named mob with fixed powers and behaviour. SpawnUnit is a static
 * variant that places a grunt-AI unit anywhere.
 */
using UnityEngine;
using System;

public class enemySpawner : MonoBehaviour {
	
	public int team;
	public fjob job;
	public fjob[] previousJobs;
	public int level;
	public int seed;
	public bool randomFace;
	public bool facingUp;
	public bool facingLeft;
	public bool mob;
	public mobStat mobStats;
	public bool blind;
	public fjob[] possibleRandomJobs;
	public unit spawned;
	public bool repeatSpawn;
	public bool gruntNoMatterWhat;
	
	public int healthOverride = -1;
	public flamChar character = flamChar.None;
	public bool setActiveOnSpawn = true;
	
	int waiting;
	public int turnsToSpawn = 3;
	public float overrideAggroDist = -1f;
	int prevState;

	public bool chooseRandom;
	
	unit u;
	void Start () {
		// The spawner's own position is rounded so the unit spawns on a rounded point.
		transform.position = tools.RoundVector(transform.position,transform.position.z);
		if(randomFace)
		{
			// Seeding with the instance ID gives each spawner the same random facing every time it
			// runs.
			UnityEngine.Random.InitState(gameObject.GetInstanceID());
			if(UnityEngine.Random.value < 0.5f)
				facingUp = true;
			else facingUp = false;
			if(UnityEngine.Random.value < 0.5f)
				facingLeft = true;
			else facingLeft = false;
		}
		
		Spawn();
		waiting = turnsToSpawn;
	}
	
	void Update()
	{
		// waiting counts down once for each change from state 1 to state 0.
		if(prevState == 1 && manager.GetCurrentState() == 0)
		{
			waiting --;
			if(waiting == 0 && repeatSpawn)
			{
				Spawn();
				waiting = turnsToSpawn;
			}
		}
		prevState = manager.GetCurrentState();
	}
	
	public static void SpawnUnit(Vector2 place, fjob job, int level, int team)
	{
		// No unit is spawned once more than 800 units exist.
		if(manager.numUnits > 800)
		{
			Debug.Log("AINT GONNA SPAWN NO MORE");
			return;
		}
		man m = new man();
		m.level = level;
		// The seed comes from the clock: the millisecond plus 1000 times the second.
		UnityEngine.Random.InitState(DateTime.Now.Millisecond + 1000*DateTime.Now.Second);
		m.jobType = job;
		m.seed = UnityEngine.Random.seed;
		m.noName = true;
		m.GenerateRandom = true;
		m.KickStart();
		
		unit u = Instantiate(abilityPrefabs.inst.unitObject).GetComponent<unit>();
		// Units from SpawnUnit always get a gruntAI, whatever the team.
		u.gameObject.AddComponent<gruntAI>();
		if(teamAI.defaultAggroRange > 1f)
			u.GetComponent<gruntAI>().aggroDist = teamAI.defaultAggroRange;
		u.repMan = m;
		u.transform.position = place;
		u.truePos = new Vector2(place.x,place.y);
		u.SetHome(u.truePos,0);
		u.team = team;
	}
	
	void Spawn()
	{
		if(manager.numUnits > 800)
		{
			Debug.Log("AINT GONNA SPAWN NO MORE");
			return;
		}
			
		man m = new man();
		m.level = level;
		// The generated seed is stored in the field, so later repeat spawns reuse it.
		if(seed == 0)
			seed = System.DateTime.Now.Millisecond + 1000*gameObject.GetInstanceID();
		UnityEngine.Random.InitState(seed);
		// If job is NONE and the unit is not a mob, a job is picked from possibleRandomJobs. A mob
		// is always built as a Knight.
		if(job == fjob.NONE && !mob)
			job = possibleRandomJobs[UnityEngine.Random.Range(0,possibleRandomJobs.Length)];
		else if(mob)
			job = fjob.Knight;
		m.jobType = job;
		m.seed = seed;
		m.previousJobs = previousJobs;
		m.noName = true;
		m.GenerateRandom = true;
		m.currentCharacter = character;
		m.maxAbilities = 1;
		m.KickStart();
		
		// The health override is applied after KickStart and only when it is positive; the default
		// -1 leaves vitality alone.
		if(healthOverride > 0)
			m.vitality = healthOverride;
		
		u = Instantiate(abilityPrefabs.inst.unitObject).GetComponent<unit>();
		// Units not on the player's team get a gruntAI. gruntNoMatterWhat adds one to the player's
		// team as well.
		if(team != player.Team() || gruntNoMatterWhat)
		{
			u.gameObject.AddComponent<gruntAI>();
			if(teamAI.defaultAggroRange > 1f)
				u.GetComponent<gruntAI>().aggroDist = teamAI.defaultAggroRange;
		}
		if(jobNames.IsMob(job))
		{
			m.mobName = jobNames.JobName(job).ToLower();
		}
		u.mob = mob;
		u.GetComponent<unitDrawer>().mob = mob;
		u.experienceOverride = mobStats.experienceOverride;
		u.blind = blind;
		if(!mob)
			u.repMan = m;
		else
		{
			// A mob gets a blank man, and its mobStats are filled in by name. Slot 3 of the four
			// powers is left empty. The two named cases differ in their powers, behaviour and
			// first name, and greyknight also raises its health tag by 7.
			switch(mobStats.name)
			{
			case "greyknight":
				u.repMan = new man();
				u.extraHtagHeight = 7f;
				mobStats.powers = new ability[4];
				mobStats.powers[2] = new greyknightspin();
				mobStats.powers[1] = new greyknightspin();
				mobStats.powers[0] = new greyknightthrow();
				mobStats.name = "greyknight";
				mobStats.firstName = "Gregor";
				mobStats.level = 20;
				u.behavior = new greyknightBehavior();
				u.mobStats = mobStats;
				break;
			case "felina":
				u.repMan = new man();
				mobStats.powers = new ability[4];
				mobStats.powers[2] = new felinaDashShot();
				mobStats.powers[1] = new piercer();
				mobStats.powers[0] = new felinaAerialShot();
				mobStats.name = "felina";
				mobStats.firstName = "Felina";
				mobStats.level = 20;
				u.behavior = new felinaBehavior();
				u.mobStats = mobStats;
				break;
			}
			u.gameObject.name = mobStats.name;
			u.repMan.mobName = mobStats.name;
		}
		u.transform.position = transform.position;
		u.truePos = new Vector2(transform.position.x, transform.position.y);
		u.SetHome(u.truePos,0);
		u.team = team;
		u.facingUp = facingUp;
		u.facingLeft = facingLeft;
		
		u.gameObject.SetActive(setActiveOnSpawn);
		spawned = u;
		// A positive override sets the aggro radius on the unit and, when a gruntAI is present, on
		// that AI as well.
		if(overrideAggroDist > 0)
		{
			u.overrideAggroRadius = overrideAggroDist;
			gruntAI g = u.gameObject.GetComponent<gruntAI>();
			if(g != null)
			{
				g.aggroDist = overrideAggroDist;
				g.overrideAggroDist = overrideAggroDist;
			}
		}
		// This changes the job used by the next Spawn call. The values run from 1 to 14, because
		// the int Range excludes 15.
		if(chooseRandom)
			job = (fjob)UnityEngine.Random.Range(1,15);
	}
	
}
