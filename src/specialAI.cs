using UnityEngine;

/// <summary>
/// Applies cannon-only and, optionally, a new aggro radius to each listed spawner's spawned unit.
/// </summary>
public class specialAI : MonoBehaviour
{
	public bool cannonOnly;

	public bool applyNewAggroRadius;

	public float newAggroRadius;

	public enemySpawner[] toApply;

	private bool b;

	private void Update()
	{
		// Runs only on the first Update, then refreshes aggro targets so the new settings take
		// effect.
		if (!b)
		{
			for (int i = 0; i < toApply.Length; i++)
			{
				toApply[i].spawned.cannonOnly = cannonOnly;
				if (applyNewAggroRadius)
				{
					toApply[i].spawned.overrideAggroRadius = newAggroRadius;
				}
			}
			b = true;
			teamAI.RefreshAggroTargets();
		}
	}
}
