/*
 * Plans a turn for a grunt variant. While it is investigating with no aggro target and ability 3
 * is ready, it fires its flare at the best flare node. Otherwise it paths to its aggro target's
 * home or falls back to the base grunt plan. planned is set on every path out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlackMarkDarkAI : gruntAI
{
    public override IEnumerator PlanMove()
    {

        if (self.investigationTarget != Vector2.zero && self.aggroTarget == null && self.cooldowns[3] <= 0)
        {
            GameObject node = FindGoodFlareNode();
            if (node != null)
            {
                // The target is also written straight into the flare power.
                self.UseAbilityPlan(3, node.transform.position, ability.FiringMode.Manual);
                ((bflare)self.powers[3]).targetPos = node.transform.position;
                planned = true;
                yield break;
            }
        }

        if (self.aggroTarget != null)
        {
            yield return StartCoroutine(self.PathfindBlipsTo(self.aggroTarget.GetHome(), false));
        }
        else
        {
            yield return StartCoroutine(base.PlanMove());
        }
        planned = true;
    }

    GameObject FindGoodFlareNode()
    {
        List<AINode> nodes = AINode.GetNodes("flare");
        GameObject bestNode = null;
        float bestNodeDist = -1;
        unit closestEnemy = aiTools.FindClosestEnemy(self, 1500f, false, false, false);
        if (closestEnemy == null)
        {
            return null;
        }
        foreach (AINode node in nodes)
        {
            // Only nodes at least 10 units inside the flare's range qualify; among them, the one
            // nearest the closest enemy wins.
            if (Vector2.Distance(node.transform.position, self.truePos) < (((bflare)self.powers[3]).Range() - 10f))
            {
                float d = Vector2.Distance(closestEnemy.GetHome(), node.transform.position);
                // The bestNode null check lets the first qualifying node replace the -1 start
                // value.
                if (d < bestNodeDist || bestNode == null)
                {
                    bestNode = node.gameObject;
                    bestNodeDist = d;
                }
            }
        }
        return bestNode;
    }
}
