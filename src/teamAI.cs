/*
 * Plans movement for the units of one team. It scans tagged scene objects into friendly and enemy
 * arrays, picks a target for each friendly by a configurable priority, and turns that target into
 * a destination that retreats, backs off during cooldown or closes in, depending on the unit's
 * state. UpdateBelligerents has to run before any search, because every other method reads
 * friendlies, enemies and their counts from its last scan. AssignAggroTargets stores targets on
 * the units, and the GiveOrdersAsync coroutine later reads them one unit at a time. GiveOrders
 * instead picks targets afresh and paths every unit at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class teamAI : MonoBehaviour
{
    /// <summary>
    /// Units whose team equals this number are collected as friendlies and commanded by this AI.
    /// </summary>
    public int team;
    private int aiType;
    /// <summary>
    /// Units of these teams are collected as enemies; units of any other team are skipped by the
    /// scan.
    /// </summary>
    public int[] enemyTeams = new int[1];
    /// <summary>
    /// Fixed-size buffers that UpdateBelligerents writes into without resizing, so they must be
    /// allocated large enough beforehand. Only the first friendlyNum and enemyNum entries come from
    /// the latest scan; later slots can still hold units from an earlier one.
    /// </summary>
    public unit[] friendlies;
    public unit[] enemies;
    public int friendlyNum, enemyNum;
    /// <summary>
    /// RefreshAggroTargets forwards to this instance and does nothing while it is null.
    /// </summary>
    public static teamAI lastTeamAI;
    /// <summary>
    /// ready is cleared when GiveOrdersAsync starts and set when either order method finishes; done
    /// is set only by GiveOrdersAsync. returnIfNoAggro makes units with nothing to do path to their
    /// closest node.
    /// </summary>
    public bool ready, done, returnIfNoAggro, ignoreInteractables;
    /// <summary>
    /// A unit whose health is below this value retreats from its target instead of attacking.
    /// </summary>
    public int hpForRetreat;
    /// <summary>
    /// When true, destinations use the enemy's current or queued position; when false, they use the
    /// enemy's home position.
    /// </summary>
    public bool foreseeEnemyPositions;

    /// <summary>
    /// Chooses between several candidate enemies in FindAggroTarget and FindViableEnemy; ties on
    /// health or level go to the closer one.
    /// </summary>
    public priorityTarget priority;
   
    /// <summary>
    /// Set by the first Update, so the rescan there runs only once.
    /// </summary>
    bool b;
    /// <summary>
    /// Distances from the enemy used to build destinations; worked numbers are in GiveOrdersAsync.
    /// attackOffsetRadius is used only by TargetForAbility.
    /// </summary>
    public float radiusForAttack = 10, radiusForCooldown = 100, radiusForRetreat = 300, retreatAndCooldownOffsetPercent = 0.2f, attackOffsetRadius = 10;
    /// <summary>
    /// Default search radii for enemies and for heal targets; a unit's positive overrideAggroRadius
    /// replaces either one.
    /// </summary>
    public float aggroDist = 500, healDist = 500;
    /// <summary>
    /// Passed as the second argument of every StartPathJob call made here.
    /// </summary>
    public float roam = 5;
    
    /// <summary>
    /// Each instance's Awake overwrites this, so with several teamAI objects it holds the aggroDist
    /// of whichever Awake ran last.
    /// </summary>
    [HideInInspector]
    public static float defaultAggroRange = -1;

    /// <summary>
    /// Runs before Start; copies aggroDist into the static default.
    /// </summary>
    void Awake()
    {
        defaultAggroRange = aggroDist;
    }
    // Use this for initialization
    void Start()
    {
        // The manager is told about this AI before the scan, then every friendly found gets this
        // as its commander.
        manager.ReportAI(this);
        UpdateBelligerents();
        for (int i = 0; i < friendlyNum; i++)
        {
            friendlies[i].commander = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!b)
        {
            // Rescans once on the first frame, so units that were created or tagged after this
            // Start ran are also collected and commanded.
            b = true;
            UpdateBelligerents();
            for (int i = 0; i < friendlyNum; i++)
            {
                friendlies[i].commander = this;
            }
        }
    }

    /// <summary>
    /// Does nothing when lastTeamAI is null.
    /// </summary>
    public static void RefreshAggroTargets()
    {
        if (lastTeamAI != null)
        {
            lastTeamAI.AssignAggroTargets();
        }
    }

    /// <summary>
    /// Rescans, then refreshes each friendly's stored aggroTarget. A target the team can no longer
    /// see is dropped and the unit is sent to investigate its own home. A newly found target
    /// replaces the old one and clears the investigation point. When nothing new is found, a target
    /// that is still visible is kept.
    /// </summary>
    public void AssignAggroTargets()
    {
        UpdateBelligerents();
        for (int i = 0; i < friendlyNum; i++)
        {
            float currentAggroDist = aggroDist;
            // A positive per-unit override replaces the team radius; zero or a negative value
            // keeps aggroDist.
            if (friendlies[i].overrideAggroRadius > 0)
            {
                currentAggroDist = friendlies[i].overrideAggroRadius;
            }
            if (friendlies[i].aggroTarget != null && !friendlies[i].aggroTarget.VisibleToTeam(team))
            {
                friendlies[i].aggroTarget = null;
                friendlies[i].investigationTarget = friendlies[i].GetHome();
            }
            if (friendlies[i].aggroTarget != null && !friendlies[i].aggroTarget.VisibleToTeam(team))
            {
                friendlies[i].aggroTarget = null;
            }
            // For a blind unit this returns its current target unchanged, so blind units keep
            // whatever they had.
            unit target = FindAggroTarget(friendlies[i], currentAggroDist);
            if (target != null)
            {
                friendlies[i].aggroTarget = target;
                friendlies[i].investigationTarget = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Returns the nearest small cannon that reports itself suitable for unit u heading to moveTo,
    /// and claims it. Returns null when the unit has noCannon set or when no suitable cannon
    /// exists.
    /// </summary>
    smallCannon UseThisCannonInstead(unit u, Vector2 moveTo)
    {
        if (u.noCannon)
        {
            return null;
        }
        float minDist = 100000;
        smallCannon output = null;
        for (int i = 0; i < interactable.allInteractables.Count; i++)
        {
            // Compares the exact runtime type, so subclasses of smallCannon are not considered.
            if (interactable.allInteractables[i].GetType() == typeof(smallCannon))
            {
                smallCannon cannon = (interactable.allInteractables[i] as smallCannon);
                // minDist starts at 100000, so cannons farther away than that are never chosen.
                if (((Vector2)cannon.transform.position - u.truePos).magnitude < minDist && cannon.SuitableForAI(u, moveTo))
                {
                    output = cannon;
                    minDist = ((Vector2)cannon.transform.position - u.truePos).magnitude;
                }
            }
        }
        if (output != null)
        {
            // Only the winning cannon is claimed, once the whole list has been compared.
            output.Claim();
        }
        return output;
    }

    /// <summary>
    /// Coroutine that orders friendlies one at a time. Each pass of the outer loop finds the first
    /// active friendly that is not pathed, handles it, and breaks, so later units wait their turn.
    /// It ends when the team is empty or a pass reaches the last index without finding such a unit;
    /// only then are ready and done set.
    /// </summary>
    public IEnumerator GiveOrdersAsync()
    {
        ready = false;
        UpdateBelligerents();
        bool realBad = true;
        while (realBad)
        {
            // With no friendlies the inner loop never runs, so this is the only way the loop can
            // end for an empty team.
            if (friendlyNum == 0)
            {
                realBad = false;
            }
            for (int i = 0; i < friendlyNum; i++)
            {
                // Inactive units are passed over like pathed ones and never block the loop.
                if (!friendlies[i].pathed && friendlies[i].active)
                {
                    // A unit still waiting for a pathfind gets no new order; the break below still
                    // runs, so the loop keeps returning to this unit each frame until it stops
                    // waiting.
                    if (!friendlies[i].waitingForPathfind)
                    {
                        bool evaluated = false;
                        if (friendlies[i].behavior != null)
                            evaluated = friendlies[i].behavior.Evaluate();

                        // Uses the target stored by AssignAggroTargets rather than searching
                        // again.
                        unit enemyToAttack = friendlies[i].aggroTarget;
                        if (enemyToAttack != null && !evaluated)
                        {
                            friendlies[i].commander = this;
                            Vector2 moveTo = friendlies[i].truePos;
                            if (foreseeEnemyPositions)
                            {
                                moveTo = enemyToAttack.truePos;
                            }
                            else
                            {
                                moveTo = enemyToAttack.GetHome();
                            }

                            // Retreat point: radiusForRetreat past the enemy on the friendly's
                            // side, plus a random offset of exact length radius times percent,
                            // since a normalized insideUnitCircle has length 1. With 300 and 0.2,
                            // the point lies 300 from the enemy and is then pushed 60 in a random
                            // direction.
                            if (friendlies[i].health < hpForRetreat)
                            {
                                moveTo += (friendlies[i].truePos - enemyToAttack.truePos).normalized * radiusForRetreat + Random.insideUnitCircle.normalized * radiusForRetreat * retreatAndCooldownOffsetPercent;
                            }
                            else if (friendlies[i].coolDown > 0)
                            {

                                // Cooldown point: same shape as the retreat, using
                                // radiusForCooldown; with 100 and 0.2 it lies 100 from the enemy,
                                // jittered by 20.
                                moveTo += (friendlies[i].truePos - enemyToAttack.truePos).normalized * radiusForCooldown + Random.insideUnitCircle.normalized * radiusForCooldown * retreatAndCooldownOffsetPercent;
                            }
                            else
                            {
                                float dist = (friendlies[i].truePos - enemyToAttack.truePos).magnitude;
                                // Attack point: a random spot at most radiusForAttack from the
                                // enemy. A friendly 4 away with radius 10 gets a point exactly 4
                                // from the enemy; a friendly 25 away gets one exactly 10 away.
                                if (dist < radiusForAttack)
                                {
                                    moveTo += Random.insideUnitCircle.normalized * dist;
                                }
                                else
                                {
                                    moveTo += Random.insideUnitCircle.normalized * radiusForAttack;
                                }
                            }
                            //if friendly has abilities, they override
                            for (int j = friendlies[i].powers.Length - 1; j >= 0; j--)
                            {
                                // Powers are scanned from the last slot down, so when several
                                // ready powers ask for a position, the lowest-indexed one is
                                // assigned last and wins. A desired position of Vector2.zero means
                                // that power has no preference.
                                if (friendlies[i].cooldowns[j] <= 0 && friendlies[i].powers[j] != null)
                                {
                                    Vector2 desired = friendlies[i].powers[j].AIDesiredPosition();
                                    if (desired != Vector2.zero)
                                    {
                                        moveTo = desired;
                                    }
                                }
                            }
                            // A suitable cannon takes priority over walking to moveTo.
                            smallCannon sc = UseThisCannonInstead(friendlies[i], moveTo);
                            if (sc != null)
                            {
                                friendlies[i].StartPathJob(sc.transform.position, roam);
                                // The interaction queued for when the path job ends gets the
                                // direction from the cannon toward the intended destination.
                                friendlies[i].AddInteractAfterJobEnd(sc, (moveTo - (Vector2)sc.transform.position).normalized);
                            }
                            else if (!friendlies[i].cannonOnly)
                            {
                                friendlies[i].StartPathJob(moveTo, roam);
                            }
                            else
                            {
                                // Cannon-only units with no cannon available path to their own
                                // position, so they hold their ground.
                                friendlies[i].StartPathJob(friendlies[i].truePos, roam);
                            }
                            // One frame passes after each aggro order, plus the yield at the end
                            // of the pass.
                            yield return null;
                        }
                        else if (friendlies[i].Investigating())
                        {
                            // pathed is not set on this branch or the aggro branch, so the loop
                            // returns to this unit until something else sets it.
                            friendlies[i].StartPathJob(friendlies[i].investigationTarget, roam);
                        }
                        else
                        {
                            if (returnIfNoAggro)
                            {
                                friendlies[i].PathToClosestNode();
                            }
                            // Marking the unit pathed here is what lets the loop move past a unit
                            // that has nothing to do.
                            friendlies[i].pathed = true;
                        }
                    }
                    // Stops at the first unit handled, so each pass deals with at most one
                    // friendly.
                    break;
                }
                else
                {
                    // Reached only when the last index is checked without a break, which means
                    // every friendly is pathed or inactive.
                    if (i >= friendlyNum - 1)
                    {
                        realBad = false;
                    }
                }
            }
            yield return null;
        }
        ready = true;
        done = true;
    }

    /// <summary>
    /// True when the unit's queued position at queuePoint lies within 70% of its vision range of
    /// its investigation target; with vision 100, a distance under 70 counts.
    /// </summary>
    public bool CloseEnoughToInvestigationTarget(unit friendly, int queuePoint)
    {
        if ((friendly.investigationTarget - friendly.queue[queuePoint].position).magnitude < friendly.GetVisionRange() * 0.7f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a point near a viable enemy for an ability and passes the enemy out. With no enemy,
    /// it returns Vector2.zero and a null unitToTarget.
    /// </summary>
    public Vector2 TargetForAbility(unit friendly, int queuePoint, out unit unitToTarget)
    {
        unit choice = FindViableEnemy(friendly);
        unitToTarget = null;
        if (choice == null)
        {
            return Vector2.zero;
        }
        Vector2 moveTo;
        if (foreseeEnemyPositions)
        {
            // Indices past the enemy's queued point count are clamped to the entry at queuePoints.
            if (queuePoint >= choice.queuePoints)
            {
                moveTo = choice.queue[choice.queuePoints].position;
            }
            else
            {
                moveTo = choice.queue[queuePoint].position;
            }
        }
        else
        {
            moveTo = choice.GetHome();
        }
        // Not normalized, so the offset falls anywhere inside a disc of radius attackOffsetRadius
        // rather than on its edge.
        moveTo += UnityEngine.Random.insideUnitCircle * attackOffsetRadius;
        unitToTarget = choice;
        return moveTo;
    }

    /// <summary>
    /// Synchronous variant: it searches a fresh target with FindViableEnemy instead of reading
    /// aggroTarget, skips behaviors and cannons, and paths every friendly in one call. It sets
    /// ready but not done.
    /// </summary>
    public void GiveOrders()
    {
        UpdateBelligerents();
        for (int i = 0; i < friendlyNum; i++)
        {
            unit enemyToAttack = FindViableEnemy(friendlies[i]);
            if (enemyToAttack != null)
            {
                friendlies[i].commander = this;
                Vector2 moveTo = friendlies[i].truePos;
                if (foreseeEnemyPositions)
                {
                    moveTo = enemyToAttack.truePos;
                }
                else
                {
                    moveTo = enemyToAttack.GetHome();
                }

                if (friendlies[i].health < hpForRetreat)
                {
                    moveTo += (friendlies[i].truePos - enemyToAttack.truePos).normalized * radiusForRetreat + Random.insideUnitCircle.normalized * radiusForRetreat * retreatAndCooldownOffsetPercent;
                }
                else if (friendlies[i].coolDown > 0)
                {

                    moveTo += (friendlies[i].truePos - enemyToAttack.truePos).normalized * radiusForCooldown + Random.insideUnitCircle.normalized * radiusForCooldown * retreatAndCooldownOffsetPercent;
                }
                else
                {
                    float dist = (friendlies[i].truePos - enemyToAttack.truePos).magnitude;
                    if (dist < radiusForAttack)
                    {
                        moveTo += Random.insideUnitCircle.normalized * dist;
                    }
                    else
                    {
                        moveTo += Random.insideUnitCircle.normalized * radiusForAttack;
                    }
                }
                //if friendly has abilities, they override
                for (int j = friendlies[i].powers.Length - 1; j >= 0; j--)
                {
                    // Like the async version, empty power slots are skipped.
                    if (friendlies[i].cooldowns[j] <= 0 && friendlies[i].powers[j] != null)
                    {
                        Vector2 desired = friendlies[i].powers[j].AIDesiredPosition();
                        if (desired != Vector2.zero)
                        {
                            moveTo = desired;
                        }
                    }
                }
                // The destination rules match GiveOrdersAsync; only the pathing call differs.
                friendlies[i].PathfindBlipsAllAtOnce(moveTo, false, true);
            }
        }
        ready = true;
    }

    public void UpdateBelligerents()
    {
        // The counts restart at zero, but the arrays are not cleared; slots beyond the new counts
        // keep their old references.
        friendlyNum = 0;
        enemyNum = 0;
        // Only objects tagged unit that carry a unit component are counted.
        GameObject[] allObjects = GameObject.FindGameObjectsWithTag("unit");
        foreach (GameObject u in allObjects)
        {
            unit un = u.GetComponent<unit>();
            if (un != null)
            {
                if (un.team == team)
                {
                    // Friendly membership is checked first, so a team listed both as this team and
                    // in enemyTeams counts as friendly.
                    friendlies[friendlyNum] = un;
                    friendlyNum++;
                }
                else if (CheckIfEnemy(un.team))
                {
                    enemies[enemyNum] = un;
                    enemyNum++;
                }
            }
        }
    }

    /// <summary>
    /// Linear search of enemyTeams; an empty array makes no team hostile.
    /// </summary>
    public bool CheckIfEnemy(int uteam)
    {
        for (int i = 0; i < enemyTeams.Length; i++)
        {
            if (uteam == enemyTeams[i])
            {
                return true;
            }
        }
        return false;
    }

    //returns true if target should be visible, if in bad visibility
    public bool AccountForMapVisibility(unit target, unit from, float visionRange)
    {
        // Under normal visibility the light and range tests are skipped entirely.
        if (!mapInfo.PoorVisibility())
        {
            return true;
        }
        if (lightCollider.InLight(target.truePos))
        {
            if ((from.truePos - target.truePos).magnitude <= visionRange)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tie-breaking rules used by the target searches. random is honoured only in FindAggroTarget;
    /// FindViableEnemy has no case for it, so there the first enemy found within range stays the
    /// choice.
    /// </summary>
    public enum priorityTarget
    {
        closest,
        lowHealth,
        highHealth, 
        //physical enemies only
        lowLevel,
        highLevel,
        random
    }

    //should only be used for defense statues
    public unit FindNearestEnemyUnit(Vector2 v)
    {
        // Searches every unit the manager knows, treating any other team as an enemy regardless of
        // enemyTeams, and measures from home positions. Returns null when no such unit exists.
        unit closest = null;
        float dist = 10000000;
        for (int i = 0; i < manager.numUnits; i++)
        {
            unit enemy = manager.allUnits[i];
            // The first non-team unit is always taken through the null check, whatever its
            // distance, and later ones replace it only when closer.
            if (enemy.team != team && (closest == null || ((enemy.GetHome() - v).magnitude < dist)))
            {
                closest = enemy;
                dist = (enemy.GetHome() - v).magnitude;
            }
        }
        return closest;
    }

    /// <summary>
    /// Among nodes tagged aiNode whose name matches s, returns the one whose nearest enemy is
    /// farthest away. Passing string.Empty considers every node. Returns null when there are no
    /// matching nodes or no enemies.
    /// </summary>
    public GameObject FindMostRemoteNode(string s)
    {
        float mostRemoteDist = 0;
        GameObject mostRemote = null;
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("aiNode"))
        {
            if (g.name == s || s == string.Empty)
            {
                // The nearest enemy is looked up again for the comparison and for the stored
                // distance, so each node can trigger up to three full scans of manager.allUnits.
                if (FindNearestEnemyUnit(g.transform.position) != null && (FindNearestEnemyUnit(g.transform.position).GetHome() - (Vector2)g.transform.position).magnitude > mostRemoteDist)
                {
                    mostRemoteDist = (FindNearestEnemyUnit(g.transform.position).GetHome() - (Vector2)g.transform.position).magnitude;
                    mostRemote = g;
                }
            }
        }
        return mostRemote;
    }

    bool bfrr;
    /// <summary>
    /// Picks a random slot among the first enemyNum enemies, retrying up to 100 times while the
    /// pick is null.
    /// </summary>
    public unit FindRandomEnemy()
    {
        if (!bfrr)
        {
            // Seeds Unity's shared random generator on this instance's first call only; the seed
            // is the current millisecond, between 0 and 999, and it also changes the sequence for
            // every other user of UnityEngine.Random.
            Random.InitState(DateTime.Now.Millisecond);
            bfrr = true;
        }
        unit output = null;
        for (int i = 0; output == null && i < 100; i++)
        {
            output = enemies[Random.Range(0, enemyNum)];
        }
        return output;
    }

    /// <summary>
    /// Chooses a target for unit u within range. Only units of this team are served; any other unit
    /// gets null. A candidate must be in range, visible to the team, pass the map-visibility check
    /// with a vision range of 32, and be visible to u. When nothing qualifies, the target of a
    /// nearby friendly is borrowed, provided the team can see it.
    /// </summary>
    public unit FindAggroTarget(unit u, float range)
    {
        if (u.blind)
        {
            return u.aggroTarget;
        }
        float dist = range;
        unit choice = null;
        //unit is working for us, is friendly
        if (u.team == team)
        {
            for (int i = 0; i < enemyNum; i++)
            {
                // The generator is reseeded on every iteration, before the random index is drawn.
                Random.InitState(DateTime.Now.Millisecond);
                int rng = UnityEngine.Random.Range(0, enemyNum);
                float testDist = (enemies[i].GetHome() - u.GetHome()).magnitude;
                unit test = enemies[i];
                // Under random priority, the enemy at the drawn index is taken without the range
                // or visibility tests and replaces any earlier choice.
                if (priority == priorityTarget.random && i == rng)
                {
                    choice = test;
                    dist = (test.GetHome() - u.GetHome()).magnitude;
                }
                else if (testDist < range && test.VisibleToTeam(team) && AccountForMapVisibility(test, u, 32) && test.VisibleToUnit(u))
                {
                    // dist holds the current choice's distance, starting at range, so testIsCloser
                    // compares against the best so far.
                    bool testIsCloser = testDist < dist;
                    if (choice == null)
                    {
                        choice = test;
                        dist = (test.GetHome() - u.GetHome()).magnitude;
                    }
                    else
                    {
                        switch (priority)
                        {
                            case priorityTarget.closest:
                                if (testIsCloser)
                                {
                                    choice = enemies[i];
                                    dist = (enemies[i].GetHome() - u.GetHome()).magnitude;
                                }
                                break;
                            // Example: a choice at 30 health is replaced by a test at 50; at equal
                            // health, the closer one wins.
                            case priorityTarget.highHealth:
                                if (test.health > choice.health || (test.health == choice.health && testIsCloser))
                                {
                                    choice = test;
                                    dist = (test.GetHome() - u.GetHome()).magnitude;
                                }
                                break;
                            case priorityTarget.lowHealth:
                                if (test.health < choice.health || (test.health == choice.health && testIsCloser))
                                {
                                    choice = test;
                                    dist = (test.GetHome() - u.GetHome()).magnitude;
                                }
                                break;
                            case priorityTarget.highLevel:
                                if (test.repMan.level > choice.repMan.level || (test.repMan.level == choice.repMan.level && testIsCloser))
                                {
                                    choice = test;
                                    dist = (test.GetHome() - u.GetHome()).magnitude;
                                }
                                break;
                            case priorityTarget.lowLevel:
                                if (test.repMan.level < choice.repMan.level || (test.repMan.level == choice.repMan.level && testIsCloser))
                                {
                                    choice = test;
                                    dist = (test.GetHome() - u.GetHome()).magnitude;
                                }
                                break;
                            case priorityTarget.random:
                                break;
                        }
                    }
                }
            }
        }
        else
        {
            return null;
        }
        if (choice == null)
        {
            // Borrowed targets come from friendlies within 64 units of u.
            choice = AskFriendliesForAggro(u, 64);
            if (choice != null)
            {
                if (!choice.VisibleToTeam(team))
                {
                    choice = null;
                }
            }
        }
        // Called even when choice is null.
        u.NotifyRadius(choice, 64f);
        return choice;
    }

    /// <summary>
    /// Returns the target of the first active friendly in array order, other than u, that lies
    /// within radius and has a target; this is not necessarily the nearest friendly.
    /// </summary>
    public unit AskFriendliesForAggro(unit u, float radius)
    {
        for (int f = 0; f < friendlyNum; f++)
        {
            unit friendly = friendlies[f];
            if (friendly.gameObject.activeSelf)
            {
                if (friendly != u && friendly.aggroTarget != null)
                {
                    if ((u.truePos - friendly.truePos).magnitude <= radius)
                    {
                        return friendly.aggroTarget;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Like FindAggroTarget without any visibility checks. It measures from the unit's current drag
    /// point instead of its home, and returns null for units of another team.
    /// </summary>
    public unit FindViableEnemy(unit u)
    {
        float normalRadius = aggroDist;
        if (u.overrideAggroRadius > 0)
        {
            normalRadius = u.overrideAggroRadius;
        }
        float dist = normalRadius;
        unit choice = null;
        //unit is working for us, is friendly
        if (u.team == team)
        {
            for (int i = 0; i < enemyNum; i++)
            {
                    // Candidates must be strictly closer than the radius; an enemy exactly at the
                    // radius is skipped.
                    float testDist = (enemies[i].GetHome() - u.GetCurrentDragPoint()).magnitude;
                    unit test = enemies[i];
                if (testDist < normalRadius)
                {
                    bool testIsCloser = testDist < dist;
                    if (choice == null)
                    {
                        choice = test;
                        dist = (test.GetHome() - u.GetCurrentDragPoint()).magnitude;
                    }
                    else
                    {
                        switch (priority)
                        {
                            case priorityTarget.closest:
                                if (testIsCloser)
                                {
                                    choice = enemies[i];
                                    dist = (enemies[i].GetHome() - u.GetCurrentDragPoint()).magnitude;
                                }
                                break;
                            case priorityTarget.highHealth:
                                if (test.health > choice.health || (test.health == choice.health && testIsCloser))
                                {
                                    choice = test;
                                    dist = (test.GetHome() - u.GetCurrentDragPoint()).magnitude;
                                }
                                break;
                            case priorityTarget.lowHealth:
                                if (test.health < choice.health || (test.health == choice.health && testIsCloser))
                                {
                                    choice = test;
                                    dist = (test.GetHome() - u.GetCurrentDragPoint()).magnitude;
                                }
                                break;
                            case priorityTarget.highLevel:
                                if (test.repMan.level > choice.repMan.level || (test.repMan.level == choice.repMan.level && testIsCloser))
                                {
                                    choice = test;
                                    dist = (test.GetHome() - u.GetCurrentDragPoint()).magnitude;
                                }
                                break;
                            case priorityTarget.lowLevel:
                                if (test.repMan.level < choice.repMan.level || (test.repMan.level == choice.repMan.level && testIsCloser))
                                {
                                    choice = test;
                                    dist = (test.GetHome() - u.GetCurrentDragPoint()).magnitude;
                                }
                                break;
                        }
                    }
                }
            }
        }
        else
        {
            return null;
        }
        return choice;
    }

    /// <summary>
    /// Nearest enemy to the unit's drag point within its aggro radius, ignoring priority; null when
    /// none is in range or u is on another team.
    /// </summary>
    public unit FindClosestEnemy(unit u)
    {
        float normalRadius = aggroDist;
        if (u.overrideAggroRadius > 0)
        {
            normalRadius = u.overrideAggroRadius;
        }
        float dist = normalRadius;
        unit choice = null;
        //unit is working for us, is friendly
        if (u.team == team)
        {
            for (int i = 0; i < enemyNum; i++)
            {
                // Skips enemy-slot entries that share u's team.
                if (enemies[i].team == u.team)
                    continue;
                if ((enemies[i].GetHome() - u.GetCurrentDragPoint()).magnitude < dist)
                {
                    choice = enemies[i];
                    dist = (enemies[i].GetHome() - u.GetCurrentDragPoint()).magnitude;
                }
            }
        }
        else
        {
            return null;
        }
        return choice;
    }

    /// <summary>
    /// Collects same-team units from the manager's list into an array sized by friendlyNum from the
    /// last scan, so the two counts must agree. Fewer matches leave null entries at the end.
    /// </summary>
    public unit[] AllAllies()
    {
        unit[] allies = new unit[friendlyNum];
        int index = 0;
        for (int i = 0; i < manager.numUnits; i++)
        {
            if (manager.allUnits[i].team == this.team)
            {
                allies[index] = manager.allUnits[i];
                index += 1;
            }
        }
        return allies;
    }

    /// <summary>
    /// Returns the most injured active friendly, other than u, within healDist or u's override of
    /// its drag point; null for units of another team.
    /// </summary>
    public unit FindHealTarget(unit u)
    {
        float normalRadius = healDist;
        if (u.overrideAggroRadius > 0)
        {
            normalRadius = u.overrideAggroRadius;
        }
        float dist = normalRadius;
        unit choice = null;
        // Starting at zero means only friendlies missing at least 1 health can be chosen, so a
        // fully healthy team returns null.
        int worstHealth = 0;
        //unit is working for us, is friendly
        if (u.team == team)
        {
            for (int i = 0; i < friendlyNum; i++)
            {
                if (friendlies[i] != null)
                {
                    // Missing health is totalHealth minus health; a unit at 60 of 100 (40 missing)
                    // beats one at 75 of 100 (25 missing).
                    if ((friendlies[i].GetHome() - u.GetCurrentDragPoint()).magnitude < normalRadius && friendlies[i].gameObject.activeSelf && friendlies[i] != u && ((friendlies[i].totalHealth - friendlies[i].health) > worstHealth))
                    {
                        worstHealth = friendlies[i].totalHealth - friendlies[i].health;
                        choice = friendlies[i];
                    }
                }
            }
        }
        else
        {
            return null;
        }
        return choice;
    }
}
