/*
 * Debug tool that finds the first package of map changes not yet applied, then on each Win plus
 * Alt press writes that package's target states into the current map and moves to the next
 * package.
 */
using System;
using UnityEngine;

public class debugUnlockProcedural : MonoBehaviour
{
	private void Update()
	{
		// Runs once, on the first Update: index becomes the first package with any target whose
		// state differs from toThis, and stays 0 if all match.
		if (!this.b)
		{
			this.b = true;
			locationState[] states = currentMap.inst.states;
			for (int i = 0; i < this.packages.Length; i++)
			{
				for (int j = 0; j < this.packages[i].changes.Length; j++)
				{
					if (!states[currentMap.inst.GetLocationIndex(this.packages[i].changes[j].target)].IsEqualTo(this.packages[i].changes[j].toThis))
					{
						this.index = i;
						return;
					}
				}
			}
		}
		if (Input.GetButton("Win") && Input.GetButtonDown("Alt"))
		{
			debugUnlockProcedural.mapChangePackage mapChangePackage = this.packages[this.index];
			for (int k = 0; k < mapChangePackage.changes.Length; k++)
			{
				debugUnlockProcedural.mapChange mapChange = mapChangePackage.changes[k];
				currentMap.inst.states[currentMap.inst.GetLocationIndex(mapChange.target)] = mapChange.toThis;
				// Refresh runs after every single change in the package, not once at the end.
				currentMap.inst.Refresh();
			}
			this.index++;
		}
	}

	private int index;

	public debugUnlockProcedural.mapChangePackage[] packages;

	private bool b;

	[Serializable]
	public class mapChangePackage
	{
		public debugUnlockProcedural.mapChange[] changes;
	}

	[Serializable]
	public class mapChange
	{
		public mapLocation target;

		public locationState toThis;
	}
}
