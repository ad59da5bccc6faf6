/*
 * Drives one AI unit through a ground phase and a perched phase. On the ground, Evaluate either
 * paths toward the node picked by aiTools.FindMostRemoteNode("escapeNode"), or toward the nearest
 * active "golemnode" at double speed. ActUpdate then notices arrival within 30 units and perches
 * the unit on that node. While perched, each turn fires power 0. If the node is gone or inactive,
 * the unit falls: it takes damage, is knocked back and up, and the ground countdown restarts. The
 * cannon list is static, so all instances share it.
 */
using UnityEngine;

public class felinaBehavior : unitBehavior
{

    /// <summary>
    /// Shared by every instance. Each StartUp reallocates three slots and zeroes the count,
    /// clearing it for all instances.
    /// </summary>
    static public smallCannon[] cannonToDestroy = null;
    static public int numCannonsToDestroy;   

    public Transform bow;

    private bool noMoreRoosts;
    private bool onGround = true;
    private bool tooClose;

    private int turnsOnGround;

    private float st = 0.2f;
    private float at = 0.4f;

    private float regMoveSpeed;

    public GameObject currentNode;
    private Vector2 prevPos;


    public override void StartUp()
    {
        
        cannonToDestroy = new smallCannon[3];
        numCannonsToDestroy = 0;
        regMoveSpeed = parent.moveSpeed;
        
        dodgeCannons = true;

        reverseAbilityPriority = true;

        code = "felina";

        prevPos = parent.truePos;

        // Evaluate decrements turnsOnGround before checking it, so from 3 the first two ground
        // turns head for the escape node. The third turn, at 0, searches for a roost.
        turnsOnGround = 3;
    }

    /// <summary>
    /// On a cannon hit, the current ability is cancelled and the unit is knocked up with 15. It is
    /// also knocked back in a random direction at up to 150.
    /// </summary>
    public override void CannonHit() {
        parent.CancelAbility();
        soundPlayer.PlayFromResources("sounds/felinaWoosh",1f,1f);
        GameObject g = GameObject.Instantiate(Resources.Load("felinaPort")) as GameObject;
        g.transform.position = parent.truePos;
        parent.status.AddKnockUpVelocity(15f);
        parent.status.AddKnockBackVelocity(Random.insideUnitCircle * 150f);
    }

    /// <summary>
    /// Returns the first non-null, active cannon among the first numCannonsToDestroy slots, or
    /// null.
    /// </summary>
    static public smallCannon FindCannonToDestroy() {

        for (int i=0;i<numCannonsToDestroy;i++) {
            if (cannonToDestroy[i] != null && cannonToDestroy[i].gameObject.activeSelf) {
                return cannonToDestroy[i];
            }
        }

        return null;
    }

    public override bool Evaluate()
    {
        parent.noCannon = true;

        prevPos = parent.truePos;

        // Power 0 is usable while perched or once no roosts remain. Power 1 is usable only on the
        // ground.
        parent.powers[0].enabled = !onGround || noMoreRoosts;
        parent.powers[1].enabled = onGround;

        turnsOnGround--;

        if (onGround)
        {
            parent.powers[0].totalCooldown = 3;
            parent.powers[1].totalCooldown = 2;

            //find closest roost
            float smallest = 1000000;
            Vector2 target = Vector2.zero;

            parent.moveSpeed = regMoveSpeed;


            if (noMoreRoosts || turnsOnGround > 0) {
                
                parent.powers[1].totalCooldown = 3;
                currentNode = null;
                target = (Vector2)aiTools.FindMostRemoteNode("escapeNode").transform.position;

                // Power 0 is turned off when the escape target is more than 100 units away.
                if ((target - parent.truePos).magnitude > 100f)
                {
                    parent.powers[0].enabled = false;
                }
                else {
                    parent.powers[0].enabled = true;
                }

            }
            else { 
                GameObject[] choices = GameObject.FindGameObjectsWithTag("aiNode");
                foreach (GameObject c in choices)
                {
                    // Only active objects named golemnode among the aiNode-tagged objects compete,
                    // and the nearest one becomes currentNode.
                    if (c.name == "golemnode" && c.activeSelf)
                    {
                        Vector2 possTarget = (Vector2)c.transform.position;
                        if ((parent.truePos - possTarget).magnitude < smallest)
                        {
                            target = possTarget;
                            smallest = (parent.truePos - possTarget).magnitude;
                            currentNode = c;
                        }
                    }
                }

                if (currentNode != null)
                {
                    // Heading for a roost doubles the movement speed, which is restored to
                    // regMoveSpeed on the next ground turn.
                    parent.moveSpeed = regMoveSpeed * 2f;
                    parent.Reset(false);
                }
            }

            

            // Vector2.zero doubles as "no target", so a node lying exactly at the origin counts as
            // none found.
            if (target != Vector2.zero)
            {
                smallCannon s = FindCannonToDestroy();
                if (s != null)
                {
                    // When a cannon is waiting to be destroyed, power 2's cooldown is cleared
                    // before StayPutWithAutoAbility(2) is called.
                    parent.cooldowns[2] = 0;
                    parent.StayPutWithAutoAbility(2);
                }


                // Reseeds Unity's shared generator from the current millisecond (0 to 999). This
                // also affects every later Random call anywhere.
                Random.InitState(System.DateTime.Now.Millisecond);
                // The path target is scattered within 48 units of the chosen node.
                parent.PathfindBlipsAllAtOnce(target + Random.insideUnitCircle*48f,true, true,null);

                return true;
            }
            
            // Nothing in this class clears this flag again, so from then on the ground branch
            // always takes the escape path.
            noMoreRoosts = true;
            return false;
        } else
        {
            // While perched, power 0's cooldown is 1 and is zeroed first, so it fires on each
            // turn.
            parent.powers[0].totalCooldown = 1;
            parent.cooldowns[0] = 0;
            parent.StayPutWithAutoAbility(0);
            
            return true;
        }
        
    }

    public override void ImportantObject(GameObject g)
    {
        
    }

    public override void ActUpdate() {

        // While knocked up on the ground, mob.mobActing is set to true.
        if (onGround && parent.status.knockedUp)
        {
            mob.mobActing = true;
        }

        if (onGround && currentNode != null)
        {
            // Arrival counts within 30 units of the roost node's position.
            if (((Vector2)currentNode.transform.position - parent.truePos).magnitude < 30f)
            {
                onGround = false;
                // The unit snaps to the node's "base" child. Its body is drawn raised by the
                // height difference between "roost" and "base".
                parent.truePos = (Vector2)currentNode.transform.Find("base").position;
                parent.status.SetDrawBodyY(currentNode.transform.Find("roost").transform.position.y - currentNode.transform.Find("base").position.y);
                parent.moving = false;
                parent.prevPos = parent.truePos * 1.01f;

                // Facing depends on thresholds: y above -100 faces down, and x below -100 faces
                // right.
                if (parent.truePos.y > -100f)
                {
                    parent.facingUp = false;
                }
                else
                {
                    parent.facingUp = true;
                }

                if (parent.truePos.x < -100f)
                {
                    parent.facingLeft = false;
                }
                else
                {
                    parent.facingLeft = true;
                }

                // Any ability still running is finished when the unit lands on the roost.
                if (parent.usingPower != null)
                {
                    parent.FinishActAbility(false);
                }

                soundPlayer.PlayFromResources("sounds/felinaWoosh", 1f, 1f);

                GameObject g = GameObject.Instantiate(Resources.Load("felinaPort")) as GameObject;
                g.transform.position = currentNode.transform.Find("roost").transform.position;
            }
        }

        if (!onGround)
        {
            // While perched, the hitbox and unitSelector are scaled to zero. Both return to scale
            // one on the ground.
            parent.transform.Find("hitbox").transform.localScale = Vector3.zero;
            parent.transform.Find("unitSelector").transform.localScale = Vector3.zero;

            // The roost was destroyed or deactivated, so the unit falls. This also gives
            // manager.inst two more seconds through GiveMoreTime.
            if (currentNode == null || !currentNode.activeSelf) {
                mob.mobActing = true;
                currentNode = null;
                parent.Damage(20, null, new Vector2(), false);
                parent.status.keepStatic = false;
                onGround = true;
                manager.inst.GiveMoreTime(2f);
                parent.status.flyingOverObstacles = true;
                // Knockback points toward the world origin at 100. A unit exactly at the origin
                // gets a zero vector from normalized, so there is no push.
                parent.status.SetKnockBackVelocity((Vector2.zero - parent.truePos).normalized * 100f);
                parent.status.SetKnockUpVelocity(200f);

                GameObject g = GameObject.Instantiate(Resources.Load("felinaKnockParticles")) as GameObject;
                g.transform.parent = parent.drawer.drawBody;
                g.transform.localPosition = new Vector3(0f, 0f, 0.1f);

                // Restarting the countdown at 3 sends the next two ground turns toward the escape
                // node again.
                turnsOnGround = 3;
            }

            
        } else
        {
            parent.transform.Find("hitbox").transform.localScale = Vector3.one;
            parent.transform.Find("unitSelector").transform.localScale = Vector3.one;
        }

        prevPos = parent.truePos;


        // keepStatic stays true exactly while perched.
        parent.status.keepStatic = !onGround;
    }

}
