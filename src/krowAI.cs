/*
 * gruntAI variant: with ability 1's cooldown below 1 and the target's home within 200 units, half
 * the time it plans ability 1 in place. Otherwise it paths straight to the target's home or uses
 * the base planning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class krowAI : gruntAI
{
    public override IEnumerator PlanMove()
    {
        bool willParry = self.cooldowns[1] < 1 && self.aggroTarget != null && self.aggroTarget.HomeDistanceFrom(self.GetHome()) < 200f;

        if (willParry && Random.Range(0, 2) == 0) { willParry = false; }

        if (willParry)
        {
            self.UseAbilityPlan(1, self.truePos, ability.FiringMode.Manual);
            planned = true;
            yield break;
        }

        yield return true;

        if (self.aggroTarget != null)
        {
            yield return StartCoroutine(self.PathfindBlipsTo(self.aggroTarget.GetHome(), false, true));
        }
        else yield return StartCoroutine(base.PlanMove());

        planned = true;
        yield break;
    }
}
