/*
 * Spawns a copy of prefab at this object's position, parented to it, every timeBetweenPrefabs
 * seconds.
 */
using System;
using UnityEngine;

public class prefabGenerator : MonoBehaviour
{
	private void Update()
	{
		this.t -= Time.deltaTime;
		if (this.t <= 0f)
		{
			// Adding the interval instead of resetting t keeps the cadence even when a frame
			// overshoots. Because t starts at 0, the first copy appears on the first frame, and at
			// most one copy is made per frame.
			this.t += this.timeBetweenPrefabs;
			GameObject spawned = UnityEngine.Object.Instantiate<GameObject>(this.prefab);
			spawned.transform.position = base.transform.position;
			spawned.transform.parent = base.transform;
		}
	}

	private float t;

	public GameObject prefab;

	public float timeBetweenPrefabs = 0.5f;
}
