/*
 * Enemy planner that charges when it can. If it has an aggro target and ability slot 2 is off
 * cooldown, it plans that ability toward the target's home and paths straight toward it as far as
 * TotalSpending allows. Otherwise it uses gruntAI's planning. planned is set once either path
 * finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class legionAI : gruntAI
{
    public override IEnumerator PlanMove()
    {
        if (self.aggroTarget != null && self.cooldowns[2] <= 0)
        {
            //Charge behavior
            self.UseAbilityPlan(2, self.aggroTarget.GetHome());
            // The destination is the unit's position plus the direction to the home scaled by
            // TotalSpending. From (0,0) toward (30,40) with a spending of 10, the destination is
            // (6,8).
            yield return StartCoroutine(self.PathfindBlipsTo(self.truePos + (self.aggroTarget.GetHome() - self.truePos).normalized * self.TotalSpending(), true, false, null, true));
            planned = true;
        }
        else
        {
            yield return BasePlanMove();
            planned = true;
        }
    }

    /// <summary>
    /// Makes the same charge as PlanMove, but always in the fixed direction (-1,-2), whatever the
    /// target.
    /// </summary>
    public IEnumerator PlanMove2()
    {
        Vector2 direction = new Vector2(-1, -2);

        self.UseAbilityPlan(2, self.truePos + direction);
        yield return StartCoroutine(self.PathfindBlipsTo(self.truePos + (direction).normalized * self.TotalSpending(), true, false, null, true));
        planned = true;
    }

    /// <summary>
    /// Returns gruntAI's planning enumerator. PlanMove yields it, so the base plan runs to
    /// completion before planned is set.
    /// </summary>
    IEnumerator BasePlanMove()
    {
        return base.PlanMove();
    }
}
