/*
 * Plans one enemy turn at a time. PrePlanningPhase picks the closest aggro target within
 * aggroDist, or drops a target that became concealed and remembers where it was last seen.
 * PlanningPhase seeds Random and starts PlanMove, which sets planned when it finishes. The unit
 * does nothing until it has had a target once. After that, it pathfinds toward its target, uses
 * ability 2 or ability 1 at random when off cooldown, or wanders near itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class rogueAI : baseAI 
{
	bool alreadyStartled;
	
	public override void PrePlanningPhase()
	{
		unit targetSighted = aiTools.FindAggroTarget(self, aggroDist, aiTools.priority.closest);
		
		planned = false;
		
		if(targetSighted != null)
		{
			this.self.aggroTarget = targetSighted;
			
			this.self.NotifyRadius(targetSighted, 64f);
			self.investigationTarget = Vector2.zero;
		}
		else if(this.self.aggroTarget != null && this.self.aggroTarget.Concealed())
		{
            self.investigationTarget = this.self.aggroTarget.lastVisibleSpot;
			this.self.aggroTarget = null;
		}
	}
	
	public override void PlanningPhase()
	{
        // Seed random based off battle ID and turn so planning is repeatable.
        Random.InitState(self.battleID + manager.turnNumber);
		StartCoroutine(PlanMove());
	}
	
	public override IEnumerator PlanMove()
	{
		if(self.aggroTarget != null)
		{
			// This latch is never cleared here, so the unit keeps acting after it loses its
			// target.
			alreadyStartled = true;
		}
		
		if(!alreadyStartled)
		{
			planned = true;
			yield break;
		}
		
		// While stealthed, it closes on its target or drifts to a random point within 56 units.
		if(self.stealthed)
		{
			if(this.self.aggroTarget != null)
			{
				yield return StartCoroutine( self.PathfindBlipsTo(this.self.aggroTarget.truePos, true, true));
				planned = true;
				yield break;
			}
			
			Vector2 blip = self.truePos;
			blip += UnityEngine.Random.insideUnitCircle * 56;
			
			yield return StartCoroutine( self.PathfindBlipsTo(blip, true, true));
			planned = true;
			yield break;
		}
		
		// Otherwise:
		
        if (self.cooldowns[2] <= 0 && UnityEngine.Random.Range(0, 2) == 0)
        {
            this.self.UseAbilityPlan(2, self.truePos);
            planned = true;
            yield break;
        }

        // Move to a random spot.
        if (self.cooldowns[1] <= 0 && !self.stealthed && UnityEngine.Random.Range(0, 2) == 0)
        {
            this.self.UseAbilityPlan(1, self.truePos);
            var randomSpot = self.truePos + UnityEngine.Random.insideUnitCircle.normalized * 128;
            yield return StartCoroutine(self.PathfindBlipsTo(randomSpot, false, false));

            planned = true;
            yield break;
        }

		if(self.aggroTarget != null)
		{
			yield return StartCoroutine( self.PathfindBlipsTo(self.aggroTarget.truePos, true, true));
			planned = true;
			yield break;
		}
		
		var search = self.truePos;
		search += UnityEngine.Random.insideUnitCircle * 32;

		yield return StartCoroutine( self.PathfindBlipsTo(search, true, true));
		
		planned = true;
		yield break;
	}
}
