/*
 * Places a unit in the scene from inspector settings. In the editor outside play mode it only
 * renames its object after the character, mob or job. In play mode it applies a mob stat override,
 * then spawns if spawnOnStart is set. Spawn hands itself to spawnTool.SpawnUnit and then adjusts
 * the returned unit. IsDead and the static helpers let a group of spawners act as a wave.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class newSpawner : SpawnsUnit {

	public bool spawnOnStart = true;
	public bool spawnToThisObject;

	public flamChar character = flamChar.None;
	public fjob job;
	public fjob[] prevJobs;
	public int level;
	public int maxAbilities = -1;
	public int team = 1;
	public int healthOverride;
	public int startingHealthOverride = -1;
	public bool facingUp;
	public bool facingLeft;
	public bool commandable = true;

	public phys spawnInPhysics;
	[Serializable]
	public class phys {
		public bool enabled;
		public Vector2 knockBackVelocity = Vector2.zero;
		public float height = 32f;
		public float knockUp = 32f;

		public Vector2 landOnPoint = Vector2.zero;
	}

	public bool potentialAlly;

	public saveCondition[] conditions;
	public string overrideShadowString;

	public bool isMob;
	public mobStat mobStats;
	private bool spawned;
	private unit lastSpawned;

	float blackknightexp = 10f;
	float stoneknightexp = 20f;

	public int overrideHtagHeight = -1;

	public override unit Spawned() {
		return lastSpawned;
	}

	public unit LastSpawned() {
		return lastSpawned;
	}

	void Awake() {
		if (Application.isPlaying) {
			// Play mode detaches the spawner from its parent.
			transform.parent = null;
		}
	}

	void Start() {
		if (Application.isEditor && !Application.isPlaying) {

			if (character != flamChar.None) {
				this.gameObject.name = character.ToString ().ToUpper () + " spawn";
			} else if (isMob) {
				this.gameObject.name = mobStats.name.ToUpper () + " spawn";
			} else {
				this.gameObject.name = job.ToString ().ToLower () + " spawn";
			}

			return;
		}

		// A stats override found under the mob's name is copied in place of the inspector stats.
		if (mobStats != null) if (isMob) {
			
				mobStat ms = characterManager.GetOverrideMobStat (mobStats.name);
				if (ms != null) {
					mobStats = new mobStat (ms);
				}
			}

		if (spawnOnStart)
			Spawn ();
	}

	public void Spawn() {
		// spawned is set before the condition check. When conditions fail on a first spawn,
		// lastSpawned stays null and IsDead reports true.
		spawned = true;
		if (!saveCondition.CheckConditions (conditions, false)) {
			return;
		}

		if (!isMob) {
			mobStats = null;
		}

		// Spawning onto this object first adds unit and unitDrawer components here.
		if (spawnToThisObject) {
			this.gameObject.AddComponent<unit> ();
			this.gameObject.GetComponent<unit> ().commandable = commandable;
			if (GetComponent<unitDrawer> () == null)
				this.gameObject.AddComponent<unitDrawer>();
		}
		lastSpawned = spawnTool.SpawnUnit (this);
		if (overrideShadowString.Length > 2) {
			lastSpawned.GetComponent<unitDrawer>().shadowString = overrideShadowString;
		}
		if (overrideHtagHeight > 0) {
			lastSpawned.extraHtagHeight = overrideHtagHeight;
		}
		lastSpawned.potentialAlly = potentialAlly;

		// With a landing point, the velocity is direction times distance over the time from
		// LengthToHitGround, e.g. 64 units in 0.5 gives speed 128 toward the point.
		if (spawnInPhysics.enabled) {
			lastSpawned.initialStatusVelocity = spawnInPhysics.knockBackVelocity;
			if (spawnInPhysics.landOnPoint != Vector2.zero) {
				float lth = statusEffect.LengthToHitGround (spawnInPhysics.height, spawnInPhysics.knockUp);
				float dist = (spawnInPhysics.landOnPoint-(Vector2)transform.position).magnitude; 
				lastSpawned.initialStatusVelocity = (spawnInPhysics.landOnPoint-(Vector2)transform.position).normalized*(dist / lth);

			}

		}

		// The exact position is kept in truePos, while the transform gets the RoundVector result.
		lastSpawned.truePos = lastSpawned.transform.position;
		lastSpawned.transform.position = tools.RoundVector (lastSpawned.truePos, 0.01f * lastSpawned.truePos.y);

		lastSpawned.mob = isMob;
		lastSpawned.mobStats = mobStats;
		lastSpawned.drawer = GetComponent<unitDrawer>();

		// Health is overridden 0.1 seconds later, and only when startingHealthOverride is
		// positive, so the default -1 leaves health alone.
		Invoke ("DoHealthOverride", 0.1f);

		// A child item pickup is hidden and moved under the unit as its drop.
		itemPickup ip = GetComponentInChildren<itemPickup> ();
		if (ip != null) {
			ip.gameObject.SetActive(false);
			lastSpawned.itemDrop = ip;
			ip.transform.parent = lastSpawned.transform;
		}
	}

	void DoHealthOverride() {
		if (lastSpawned != null) {
			if (startingHealthOverride > 0) {
				lastSpawned.health = startingHealthOverride;
			}
		}
	}

	void Update() {
		if (Application.isEditor && !Application.isPlaying) {
			return;
		}
	}

	public bool IsDead() {
		if (!spawned)
			return false;
		return (lastSpawned == null || lastSpawned.health <= 0);
	}

	/// <summary>
	/// Returns true for an empty array.
	/// </summary>
	public static bool AllDead(newSpawner[] spawners) {
		for (int i = 0; i < spawners.Length; i++) {
			if (!spawners [i].IsDead())
				return false;
		}
		return true;
	}

	public static void SpawnWave(newSpawner[] spawners) {
		for (int i = 0; i < spawners.Length; i++) {
			spawners[i].Spawn();
		}
	}
}
