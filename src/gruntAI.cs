/*
 * Turn-based AI built on baseAI that acts through its unit, self. PrePlanningPhase picks or drops
 * an aggro target and decides whether to patrol. PlanningPhase then plans a short random wander if
 * passive, ends at once if idle, or starts PlanMove, which queues paths to a patrol point, an
 * investigation point or near the target. During acting, ActUpdate rescans for enemies now and
 * then. Patrol groups share one gruntPatrol that advances once all active members reach its node.
 * Random is reseeded from battleID plus turnNumber, so rolls repeat within a turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gruntAI : baseAI
{
    public bool foreseeEnemyPositions;
    public priorityTarget priority;
    
    [HideInInspector]
    public float attackOffsetRadius = 10f;

    private gruntPatrol patrol;
    /// <summary>
    /// This grunt's offset from the shared patrol point. It is added when pathing and subtracted
    /// when testing arrival, so the group keeps its formation.
    /// </summary>
    private Vector2 relativePatrolPosition;
    public float healDist = 65f;
    public float roam = 15f;
    public float roamOnCooldown = 200f;

    private int hpForRetreat;
    private float radiusForRetreat = 300f;

    public bool dontMove;

    public bool talkative;

    private float activeSpotTimer;

    private Vector2 patrolOrder = Vector2.zero;

    public void SetPatrol(gruntPatrol pat, Vector2 relativePos)
    {
        relativePatrolPosition = relativePos;
        patrol = pat;
    }
    
    private bool AtNode(Transform node, float dist)
    {
        return ((Vector2)transform.position - relativePatrolPosition - (Vector2)node.transform.position).magnitude< dist;
    }
    
    
    protected bool alerted;
    /// <summary>
    /// Nodes already visited. New nodes are preferred until none remain, then the list restarts
    /// from the nearest one.
    /// </summary>
    protected List<AINode> investigatedNodes = new List<AINode>();
    protected static readonly float autoInvestigationRange = 600f;
    protected static readonly float minAutoInvestigationRange = 8f;


    public enum priorityTarget
    {
        closest,
        lowHealth,
        highHealth,
        lowLevel,
        highLevel,
        random
    }
    public gruntAI()
    {
        discloseActions = true;
    }
    [System.Serializable]
    public class gruntPatrol
    {
        [HideInInspector]
        public gruntAI[] patrolGroup;
        public Transform[] nodes;
        public int currentNode;
        /// <summary>
        /// Index to return to after the last node, so the loop can skip the start of the route; 0
        /// repeats the whole route.
        /// </summary>
        public int loopBackNode;
        public bool enabled;
        /// <summary>
        /// Lets only the first group member to run PrePlanningPhase advance the shared patrol.
        /// PlanningPhase clears it whenever it starts a move.
        /// </summary>
        public bool evaluated;
        public float allowDistanceFromNode = 36f;

        public void Evaluate()
        {
            evaluated = true;

            // The group moves on only when every active member is within allowDistanceFromNode.
            // Members that are dead, have an aggro target or are investigating are skipped both
            // here and when orders are handed out.
            if (GroupIsAtNode(nodes[currentNode]))
            {
                currentNode++;
                if (currentNode >= nodes.Length)
                {
                    currentNode = loopBackNode;
                }
            }
            for (int i = 0; i < patrolGroup.Length; i++)
            {
                gruntAI grunt = patrolGroup[i];
                if (grunt == null || grunt.self == null || grunt.self.health <= 0 || grunt.self.aggroTarget != null || grunt.self.Investigating())
                {
                    continue;
                }
                grunt.patrolOrder = nodes[currentNode].transform.position;
            }
        }

        private bool GroupIsAtNode(Transform node)
        {
            for (int i = 0; i < patrolGroup.Length; i++)
            {
                gruntAI grunt = patrolGroup[i];
                if (grunt == null || grunt.self == null || grunt.self.health <= 0 || grunt.self.aggroTarget != null || grunt.self.Investigating())
                {
                    continue;
                }
                if (!patrolGroup[i].AtNode(node, allowDistanceFromNode))
                {
                    Debug.Log("not at node");
                    return false;
                }
            }
            return true;
        }
    }

    public override void PrePlanningPhase()
    {
        // A new target is found with the closest-target rule within aggroDist. It is passed to
        // NotifyRadius with a 64-unit radius and clears any investigation.
        var newAggro = aiTools.FindAggroTarget(self, aggroDist, aiTools.priority.closest, true);

        planned = false;
        
        if (newAggro != null)
        {
            if (talkative && self.aggroTarget != newAggro)
            {
                self.Say(Language.SpottedPhrase());
            }
            self.aggroTarget = newAggro;
            self.NotifyRadius(newAggro, 64f);
            self.investigationTarget = Vector2.zero;
        }

        else if (self.aggroTarget != null)
        {
            // A concealed target is dropped, and its lastVisibleSpot becomes the point to
            // investigate.
            if (self.aggroTarget.Concealed())
            {
                self.investigationTarget = self.aggroTarget.lastVisibleSpot;
                self.aggroTarget = null;
            }
        }
        
        self.patrolling = false;
        
        if (patrol != null && patrol.enabled)
        {
            if (!patrol.evaluated)
            {
                patrol.Evaluate();
            }

            // Vector2.zero means no investigation target, so the unit patrols only when it has
            // neither a target nor a point to investigate.
            if (self.aggroTarget == null && self.investigationTarget == Vector2.zero)
            {
                self.patrolling = true;
            }
        }
    }
    
    public override void PlanningPhase()
    {
        // Seeding with battleID plus turnNumber repeats the rolls if the same turn is planned
        // again, and gives units with different IDs different rolls.
        Random.InitState(self.battleID + manager.turnNumber);

        if (passive)
        {
            self.aggroTarget = null;

            self.PathfindBlipsTo(self.truePos + Random.insideUnitCircle * 48, true);
            planned = true;
            return;
        }

        planned = false;

        // With nothing to chase, investigate or patrol, planning ends without a move.
        if (self.aggroTarget == null && self.investigationTarget == Vector2.zero && !self.patrolling)
        {
            planned = true;
            return;
        }

        StartCoroutine(PlanMove());
        
        if (patrol != null && patrol.enabled)
        {
            patrol.evaluated = false;
        }
    }

    public override void Commence()
    {
        Random.InitState(self.battleID + manager.turnNumber);
        // Sets a random delay before the first active-spotting check.
        activeSpotTimer = Random.Range(0.15f, 0.45f);
        base.Commence();
    }


    /// <summary>
    /// Picks the closest AINode in range that has not been investigated yet.
    /// </summary>
    /// <returns></returns>
    protected AINode FindNewInvestigationNode()
    {
        var nodes = AINode.GetNodes(string.Empty);
        AINode selectedNode = null;
        AINode backupNode = null;
        float selectedNodeDist = 0f;
        float backupNodeDist = 0f;

        for (int i = 0; i < nodes.Count; i++)
        {
            AINode node = nodes[i];
            // Only nodes between 8 and 600 units from this transform qualify.
            if ((node.transform.position - transform.position).magnitude > autoInvestigationRange)
            {
                continue;
            }

            if ((node.transform.position - transform.position).magnitude < minAutoInvestigationRange)
            {
                continue;
            }
            if (investigatedNodes.Contains(node))
            {
                if (backupNode == null || (node.transform.position - transform.position).magnitude < backupNodeDist)
                {
                    //this just makes it pick the next most suitable backup node.
                    backupNode = node;
                    backupNodeDist = (node.transform.position - transform.position).magnitude;
                }
                continue;
            }
            
            //this just makes it pick the closest suitable node.
            if (selectedNode == null || (node.transform.position - transform.position).magnitude < selectedNodeDist)
            {
                selectedNode = node;
                selectedNodeDist = (node.transform.position - transform.position).magnitude;
            }
        }

        // Unvisited nodes come first. If every node in range has been visited, the nearest visited
        // node is reused and the history restarts with it: with A at 100 and B at 200 both
        // visited, the grunt goes to A and B counts as unvisited again.
        if (selectedNode != null)
        {
            investigatedNodes.Add(selectedNode);
            return selectedNode;
        }

        if (backupNode != null)
        {
            investigatedNodes.Clear();
            investigatedNodes.Add(backupNode);
            return backupNode;
        }
        
        return null;
    }
    
    
    public override IEnumerator PlanMove()
    {
        if (self.aggroTarget != null || self.Investigating())
        {
            // Nothing in this class resets alerted. After any aggro or investigation, the grunt
            // keeps searching nodes whenever it has no target.
            alerted = true;
        }
        Random.InitState(self.battleID + manager.turnNumber);
        if (self.patrolling)
        {
            yield return StartCoroutine(self.PathfindBlipsTo(patrolOrder + relativePatrolPosition));
        }

        // With alwaysAlert the grunt plans ability 0 in place when its cooldown is up and adds no
        // further moves after any patrol leg.
        if (alwaysAlert)
        {
            if (self.cooldowns[0] <= 0)
            {
                self.UseAbilityPlan(0, self.truePos, ability.FiringMode.Auto);
            }
            planned = true;
            yield break;
        }
        
        if (self.aggroTarget == null)
        {
            //if its normal unalerted, it should not constantly investigate the same thing over and over again.
            if (alerted)
            {
                // A new node is chosen when the grunt is not investigating or is already within 8
                // units of its current point.
                if (!self.Investigating() || (self.truePos - self.investigationTarget).magnitude < minAutoInvestigationRange)
                {
                    var newNode = FindNewInvestigationNode();
                    if (newNode != null)
                    {
                        self.investigationTarget = newNode.transform.position;
                    }
                }
            }
            if (self.Investigating())
            {
                yield return StartCoroutine(self.PathfindBlipsTo(self.investigationTarget));
                // Ability 0 is planned at the path's end unless the last queued point already
                // carries a power.
                if (self.LastQueuePoint().power == null && self.cooldowns[0] <= 0)
                {
                    self.UseAbilityPlan(0, self.truePos, ability.FiringMode.Auto);
                }
            }
            yield return true;
            planned = true;
            yield break;
        }
        
        if (self.behavior != null && self.behavior.Evaluate())
        {
            planned = true;
            yield break;
        }
        yield return true;
        if (self.aggroTarget != null)
        {
            // Paths to a random point near the target's home: within roam (15) normally, or within
            // roamOnCooldown (200) while disarmed.
            Vector2 targ = Random.insideUnitCircle * roam;
            if (self.Disarmed())
            {
                targ = Random.insideUnitCircle * roamOnCooldown;
            }
            yield return StartCoroutine(self.PathfindBlipsTo(self.aggroTarget.GetHome() + targ));
            
            // If more than 1 spending remains and the path ends over 64 units from the target's
            // home, another leg runs 128 units from that end in a random direction.
            if (self.spendingLeft > 1f)
            {
                if ((self.LastQueuePoint().position - self.aggroTarget.GetHome()).magnitude > 64)
                { 
                    yield return StartCoroutine(self.PathfindBlipsTo(self.LastQueuePoint().position + Random.insideUnitCircle.normalized * 128f)); 
                }
            }

            if (self.LastPower() != null && alwaysAlert)
            {
                self.LastPower().AttemptSetFiringMode(ability.FiringMode.Auto);
            }
        }
        yield return true;
        planned = true;
        yield break;
    }
    
    
    public override bool ActUpdate()
    {
        if (passive)
        {
            return false;
        }

        Random.InitState(self.battleID + manager.turnNumber);
        
        if (activeSpotDist > 0f)
        {
            if (self.aggroTarget == null)
            {
                // Without a target, the grunt rescans at activeSpotDist every 0.45 to 0.75 s of
                // acting time.
                activeSpotTimer -= unit.fdt();
                if (activeSpotTimer <= 0f)
                {
                    activeSpotTimer = Random.Range(0.45f, 0.75f);
                    
                    CheckActiveSpotting();
                }
            }
        }
        ChildUpdate();
        
        return false;
    }

    public virtual void ChildUpdate()
    {
        
    }
    
    

    private void CheckActiveSpotting()
    {
        if (self.Stunned() || self.IsPassive())
        {
            return;
        }
        // No spotting happens when PlayerIsCommander holds, nor while the unit is stunned or
        // passive.
        if (self.PlayerIsCommander())
        {
            return;
        }
        var newAggro = aiTools.FindAggroTarget(self, activeSpotDist, aiTools.priority.closest, true);
        if (newAggro != null)
        {
            if (talkative && self.aggroTarget != newAggro)
            {
                self.Say(Language.SpottedPhrase());
            }
            self.aggroTarget = newAggro;
        }
    }
}
