/*
 * Turns spawn settings into a unit in the scene. The newSpawner overload sends a team-0 spawner
 * that names a character to alliesPresent.SpawnAlly. Otherwise it builds the unit through the
 * detailed overload, passing -1 for height and knock-up when physics spawning is off. With
 * spawnToThisObject set, it reuses or adds a unit on the spawner itself. The detailed overload
 * generates a fresh man, then creates or reuses a unit and places it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class spawnTool
{
	public static unit SpawnUnit(newSpawner spawner)
	{
		unit unit = null;
		if (spawner.spawnToThisObject)
		{
			unit = spawner.GetComponent<unit>();
			if (unit == null)
			{
				unit = spawner.gameObject.AddComponent<unit>();
			}
		}
		if (spawner.character != flamChar.None && spawner.team == 0)
		{
			unit = alliesPresent.SpawnAlly(spawner.character, spawner.transform.position, spawner.level, spawner.facingUp, spawner.facingLeft, addToList: true, unit);
		}
		else
		{
			if (spawner.spawnInPhysics.enabled)
			{
				unit = SpawnUnit(spawner.transform.position, spawner.job, spawner.level, spawner.team, spawner.healthOverride, spawner.spawnInPhysics.height, spawner.spawnInPhysics.knockUp, unit, spawner.prevJobs, spawner.mobStats, spawner.maxAbilities, spawner.character);
			}
			else
			{
				unit = SpawnUnit(spawner.transform.position, spawner.job, spawner.level, spawner.team, spawner.healthOverride, -1f, -1f, unit, spawner.prevJobs, spawner.mobStats, spawner.maxAbilities, spawner.character);
			}
			unit.facingUp = spawner.facingUp;
			unit.facingLeft = spawner.facingLeft;
		}
		return unit;
	}

	public static unit SpawnUnit(Vector2 place, fjob job, int level, int team, int overrideHealth = -1, float height = -1f, float knockup = -1f, unit existing = null, fjob[] prevJobs = null, mobStat mobStats = null, int maxAbilities = -1, flamChar character = flamChar.None)
	{
		// Returns null without spawning once more than 800 units exist.
		if (manager.numUnits > 800)
		{
			UnityEngine.Debug.Log("AINT GONNA SPAWN NO MORE");
			return null;
		}
		man man = new man();
		man.level = level;
		// Reseeds from the clock and stores the seed on the man: 12 s 345 ms gives 345 + 12000 =
		// 12345, and two spawns in the same millisecond get the same seed.
		UnityEngine.Random.InitState(DateTime.Now.Millisecond + 1000 * DateTime.Now.Second);
		man.jobType = job;
		if (prevJobs != null)
		{
			man.previousJobs = prevJobs;
		}
		man.seed = UnityEngine.Random.seed;
		man.noName = true;
		man.GenerateRandom = true;
		man.currentCharacter = character;
		man.KickStart();
		// Only a positive override replaces the generated vitality.
		if (overrideHealth > 0)
		{
			man.vitality = overrideHealth;
		}
		man.maxAbilities = maxAbilities;
		unit unit;
		if (existing == null)
		{
			unit = (UnityEngine.Object.Instantiate(Resources.Load("unitPrefab"), place, Quaternion.identity) as GameObject).GetComponent<unit>();
			unit.repMan = man;
		}
		else
		{
			unit = existing;
		}
		// Mob units are flagged on both the unit and its drawer and set up by mobTools. Otherwise
		// the new man becomes repMan, replacing any on a reused unit.
		if (mobStats != null)
		{
			unit.GetComponent<unitDrawer>().mob = true;
			unit.mob = true;
			mobTools.SetMob(unit, mobStats);
		}
		else
		{
			unit.repMan = man;
		}
		unit.transform.position = place;
		unit.truePos = place;
		unit.SetHome(unit.truePos);
		unit.team = team;
		// Values of -1, or any other non-positive value, leave the unit's initial height and
		// knock-up unchanged.
		if (height > 0f)
		{
			unit.initialHeight = height;
		}
		if (knockup > 0f)
		{
			unit.initialStatusKnockUp = knockup;
		}
		return unit;
	}
}
