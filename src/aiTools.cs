/*
 * Static targeting helpers for AI units. They pick enemies from the manager's unit list by
 * distance or by a priority, fall back to a nearby ally's target, choose an aiNode far from
 * enemies, check visibility under poor map lighting, and work out an aim point for an ability.
 * TargetForAbility ties them together: it reuses the current aggro target, or else calls
 * FindAggroTarget. That may ask allies via AskFriendliesForAggro, and it always calls NotifyRadius
 * on the unit.
 */
using UnityEngine;
using System;

public class aiTools
{
    /// <summary>
    /// Sets how FindAggroTarget ranks candidates. Ties in health or level are settled by distance.
    /// </summary>
    public enum priority
    {
        closest,
        highHealth,
        lowHealth,
        highLevel,
        lowLevel
    }

    /// <summary>
    /// An existing aggroTarget is returned at once. A positive overrideAggroRadius replaces range,
    /// and only enemies strictly closer than range count. Dead enemies are skipped, and so are
    /// shrouded ones when makeSureIsUnObscured is set.
    /// </summary>
    public static unit FindClosestEnemy(unit u, float range = 500, bool useTruePos = false, bool checkForObstacles = false, bool makeSureIsUnObscured = false)
    {
        if (u.aggroTarget != null)
        {
            return u.aggroTarget;
        }

        int team = u.team;

        if (u.overrideAggroRadius > 0)
        {
            range = u.overrideAggroRadius;
        }

        float minDist = range;

        unit closest = null;

        if (u.team == team)
        {
            for (int i = 0; i < manager.numUnits; i = i + 1)
            {
                unit enemy = manager.AllUnits()[i];

                if (makeSureIsUnObscured && enemy.InShroud())
                {
                    continue;
                }

                if (enemy.team != team && !enemy.Dead())
                {
                    // In truePos mode distance is measured between current positions. Otherwise it
                    // runs from the enemy's home to u's current drag point.
                    if (useTruePos)
                    {
                        if (checkForObstacles)
                        {
                            // Any obstacle-mask collider on the segment between the two points
                            // rules the enemy out.
                            RaycastHit2D hit = Physics2D.Linecast(enemy.truePos, u.truePos, abilityPrefabs.inst.justObstMask);

                            if (hit != null && hit.collider != null)
                            {
                                continue;
                            }
                        }

                        // The comparison is strict, so on equal distances the earlier unit in list
                        // order wins.
                        if ((enemy.truePos - u.truePos).magnitude < minDist)
                        {

                            closest = enemy;

                            minDist = (enemy.truePos - u.truePos).magnitude;
                        }
                    }
                    else
                    {
                        if (checkForObstacles)
                        {
                            RaycastHit2D hit = Physics2D.Linecast(enemy.GetHome(), u.GetCurrentDragPoint(), abilityPrefabs.inst.justObstMask);

                            if (hit != null && hit.collider != null)
                            {
                                continue;
                            }
                        }

                        if ((enemy.GetHome() - u.GetCurrentDragPoint()).magnitude < minDist)
                        {

                            closest = enemy;

                            minDist = (enemy.GetHome() - u.GetCurrentDragPoint()).magnitude;
                        }
                    }
                }
            }
        }
        else
        {
            return null;
        }

        return closest;
    }

    /// <summary>
    /// onlyAggro forces the result, and a blind unit keeps its current target without scanning.
    /// </summary>
    public static unit FindAggroTarget(unit u, float range, priority prio = priority.closest, bool useTruePos = false)
    {
        if (u.onlyAggro != null)
        {
            return u.onlyAggro;
        }

        if (u.blind)
        {
            return u.aggroTarget;
        }

        float minDist = range;

        unit closest = null;

        int n = u.team;

        for (int i = 0; i < manager.numUnits; i = i + 1)
        {
            // This reseeds Unity's global random generator with the current millisecond on every
            // loop pass. That seed also drives later UnityEngine.Random calls, such as the aim
            // offset in TargetForAbility.
            UnityEngine.Random.InitState(DateTime.Now.Millisecond);

            unit enemy = manager.AllUnits()[i];

            if (enemy.team == u.team)
            {
                continue;
            }

            float d = (enemy.GetHome() - u.GetHome()).magnitude;

            if (useTruePos)
            {
                d = (enemy.truePos - u.truePos).magnitude;
            }

            // A candidate must be within range and visible to u's team, with nothing on the mask
            // along the line between true positions. A shrouded unit tests against obstacles only.
            LayerMask mask = abilityPrefabs.inst.visMask;
            if (u.InShroud())
                mask = abilityPrefabs.inst.justObstMask;
            if (d < range && enemy.VisibleToTeam(n) && !Physics2D.Linecast(u.truePos, enemy.truePos, mask))
            {
                // After the first pick, minDist holds the distance to the current choice. For
                // example, with highHealth and a current pick of health 5 at distance 40, a
                // health-5 enemy at 30 replaces it, and a health-7 enemy replaces it at any
                // in-range distance.
                bool closeEnough = d < minDist;

                if (closest == null)
                {
                    closest = enemy;

                    minDist = (enemy.GetHome() - u.GetHome()).magnitude;

                    if (useTruePos) minDist = (enemy.truePos - u.truePos).magnitude;
                }
                else
                {
                    switch (prio)
                    {
                        case priority.closest:

                            if (closeEnough)
                            {
                                closest = enemy;

                                minDist = (enemy.GetHome() - u.GetHome()).magnitude;

                                if (useTruePos) minDist = (enemy.truePos - u.truePos).magnitude;
                            }

                            break;
                        case priority.highHealth:

                            if (enemy.health > closest.health || enemy.health == closest.health && closeEnough)
                            {
                                closest = enemy;

                                minDist = (enemy.GetHome() - u.GetHome()).magnitude;

                                if (useTruePos) minDist = (enemy.truePos - u.truePos).magnitude;
                            }

                            break;
                        case priority.lowHealth:

                            if (enemy.health < closest.health || enemy.health == closest.health && closeEnough)
                            {
                                closest = enemy;

                                minDist = (enemy.GetHome() - u.GetHome()).magnitude;

                                if (useTruePos) minDist = (enemy.truePos - u.truePos).magnitude;
                            }

                            break;
                        case priority.highLevel:

                            if (enemy.repMan.level > closest.repMan.level || enemy.repMan.level == closest.repMan.level && closeEnough)
                            {
                                closest = enemy;

                                minDist = (enemy.GetHome() - u.GetHome()).magnitude;

                                if (useTruePos) minDist = (enemy.truePos - u.truePos).magnitude;
                            }

                            break;
                        case priority.lowLevel:

                            if (enemy.repMan.level < closest.repMan.level || enemy.repMan.level == closest.repMan.level && closeEnough)
                            {
                                closest = enemy;

                                minDist = (enemy.GetHome() - u.GetHome()).magnitude;

                                if (useTruePos) minDist = (enemy.truePos - u.truePos).magnitude;
                            }

                            break;
                    }
                }
            }
        }

        if (closest == null)
        {
            // The fallback takes an ally's target within 64 of u and keeps it only if u's team can
            // see it.
            closest = AskFriendliesForAggro(u, 64f);

            if (closest != null && !closest.VisibleToTeam(n))
            {
                closest = null;
            }
        }

        // This runs even when no target was found.
        u.NotifyRadius(closest, 64f);

        return closest;
    }

    /// <summary>
    /// Among aiNode-tagged objects named s, or all of them when s is empty, returns the one
    /// farthest from its nearest unit not on team 1. It returns null when there are no nodes or
    /// units.
    /// </summary>
    public static GameObject FindMostRemoteNode(string s)
    {
        float biggestDist = 0;

        GameObject winner = null;

        foreach (GameObject node in GameObject.FindGameObjectsWithTag("aiNode"))
        {
            if (node.name == s || s == string.Empty)
            {
                if (FindNearestEnemyUnit(node.transform.position) != null && (FindNearestEnemyUnit(node.transform.position).GetHome() - (Vector2)node.transform.position).magnitude > biggestDist)
                {
                    biggestDist = (FindNearestEnemyUnit(node.transform.position).GetHome() - (Vector2)node.transform.position).magnitude;

                    winner = node;
                }
            }
        }

        return winner;
    }

    /// <summary>
    /// Returns the unit nearest to v by home position whose team differs from team. Dead units are
    /// not excluded, and ties keep the earlier unit.
    /// </summary>
    public static unit FindNearestEnemyUnit(Vector2 v, int team = 1)
    {
        unit winner = null;
        float shortest = Mathf.Infinity;

        for (int i = 0; i < manager.numUnits; i = i + 1)
        {
            unit u = manager.allUnits[i];

            if (u.team != team)
            {
                if (winner != null && (u.GetHome() - v).magnitude >= shortest)
                {
                    continue;
                }

                winner = u;

                shortest = (u.GetHome() - v).magnitude;
            }
        }

        return winner;
    }

    /// <summary>
    /// Returns the target of the first active ally in GetAllies order that has one and is within
    /// radius (inclusive). It is not necessarily the nearest such ally.
    /// </summary>
    public static unit AskFriendliesForAggro(unit u, float radius)
    {
        foreach (unit friendly in manager.GetAllies(u.team))
        {
            if (friendly.gameObject.activeSelf && friendly != u && friendly.aggroTarget != null)
            {
                float d = (u.truePos - friendly.truePos).magnitude;
                if (d <= radius)
                {
                    return friendly.aggroTarget;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Under poor visibility the target must stand in light and within visionRange. Otherwise
    /// visibility always passes.
    /// </summary>
    public static bool AccountForMapVisibility(unit target, unit from, float visionRange)
    {
        if (mapInfo.PoorVisibility())
        {
            if (lightCollider.InLight(target.truePos))
            {
                if ((from.truePos - target.truePos).magnitude <= visionRange)
                {
                    return true;
                }
            }

            return false;
        }

        return true;
    }

    public static bool CloseEnoughToInvestigationTarget(unit friendly, int queuePoint)
    {
        // Example: a vision range of 100 requires the investigation target to lie within 70 of
        // that queue point.
        if ((friendly.investigationTarget - friendly.queue[queuePoint].position).magnitude < friendly.GetVisionRange() * 0.7f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// An existing aggro target gives its exact home with no offset. Otherwise a found target's
    /// home is used, or with foresight its queue position at the same index, clamped to
    /// queue[queuePoints]; a random offset within attackOffsetRadius is then added. When nothing is
    /// found the result is Vector2.zero and unitToTarget is null.
    /// </summary>
    public static Vector2 TargetForAbility(unit friendly, int queuePoint, out unit unitToTarget, float attackOffsetRadius = 5f, bool foreseePositions = false)
    {
        float maxDist = 250f;

        gruntAI ai = friendly.GetComponent<gruntAI>();

        if (ai != null && ai.foreseeEnemyPositions)
        {
            foreseePositions = true;
        }

        if (friendly.currentAI != null)
        {
            // maxDist is the AI's aggroDist, and 250 only when the unit has no AI.
            maxDist = friendly.currentAI.aggroDist;
        }

        unit target = friendly.aggroTarget;

        if (target != null)
        {
            unitToTarget = target;

            return target.GetHome();
        }

        if (target == null)
        {
            target = FindAggroTarget(friendly, maxDist, priority.closest, false);
        }

        unitToTarget = null;
        if (target == null)
        {
            return Vector2.zero;
        }

        Vector2 finalTarget;

        if (foreseePositions)
        {
            if (queuePoint >= target.queuePoints)
            {
                finalTarget = target.queue[target.queuePoints].position;
            }
            else
            {
                finalTarget = target.queue[queuePoint].position;
            }
        }
        else
        {
            finalTarget = target.GetHome();
        }

        finalTarget = finalTarget + UnityEngine.Random.insideUnitCircle * attackOffsetRadius;

        unitToTarget = target;

        return finalTarget;
    }
}
