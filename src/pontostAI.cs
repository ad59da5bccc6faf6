using UnityEngine;
using System.Collections;

public class pontostAI : gruntAI {
	public override IEnumerator PlanMove() {
		unit target = aiTools.FindClosestEnemy(self, 90);
		// target is always null here, so only the aggro branch below runs.
		target = null;

		if (target != null) {
			//actions are in order of priority, maybe should be a tad forward in the future

			//if laser cannon off cd, aim at target while pathfinding to home tile
			if (self.cooldowns [3] <= 0) {
				yield return StartCoroutine (self.PathfindBlipsTo (self.GetHome () + Random.insideUnitCircle.normalized * (7 + Random.Range(0f, 15))));
				self.UseAbilityPlan (3, target.truePos, ability.FiringMode.Manual, true);
				((volley)self.powers [3]).direction = (target.truePos - self.truePos).normalized;

				yield return StartCoroutine (self.PathfindBlipsTo (self.GetHome () + Random.insideUnitCircle.normalized * 7));
			} if (self.cooldowns [1] <= 0) { //use arc plasma near target, but only if its already off cd
				self.UseAbilityPlan (1, target.truePos, ability.FiringMode.Manual, false);
			} else { //if target is there but cannot do anything, pathfind to home
				yield return StartCoroutine (self.PathfindBlipsTo (self.GetHome () + Random.insideUnitCircle.normalized * self.TotalSpending ()));
				planned = true;
				yield break;
			}
		} else {
			self.aggroTarget = aiTools.FindAggroTarget(self, 500, aiTools.priority.closest, false);
		}

		// Advances on the aggro target's home tile when ability 0, 2 or 3 is ready; otherwise
		// wanders around its own home within its total move spending.
		if (self.aggroTarget != null) {
			if (self.cooldowns [0] <= 0 || self.cooldowns [2] <= 0 || self.cooldowns [3] <= 0) {
				yield return StartCoroutine (self.PathfindBlipsTo (self.aggroTarget.GetHome (), true, true));
			} else {
				// This yields the enumerator directly instead of wrapping it in StartCoroutine
				// like the other calls.
				yield return self.PathfindBlipsTo (self.GetHome () + Random.insideUnitCircle.normalized * self.TotalSpending ());
			}
		} 

        // planned must be set on every path, or the planner is not marked finished.
        planned = true;
    }
}
