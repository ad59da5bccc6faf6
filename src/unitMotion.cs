/*
 * Walks a unit along a path from Pathfinder. truePos is the logical position: FixedUpdate advances
 * it by movementSpeed times unit.dt(), and LateUpdate copies it to the transform. Movement happens
 * only while moving is set, manager's state is 1 and moveTime remains; any step in state 0 refills
 * moveTime to 5. While walking, SetDisplacement cycles a four-frame leg animation, bobs drawBody
 * and flips its scale to face the direction of travel.
 */
using UnityEngine;

public class unitMotion:MonoBehaviour
{
    /// <summary>
    /// Length of one leg frame in milliseconds; SetDisplacement converts it to seconds.
    /// </summary>
    public float frameLengthMS = 100f;
    public float movementSpeed;
    public Vector2 truePos;
    private path2D path;
    private Vector2 currentTarg;
    public Transform drawBody;
    public SpriteRenderer legs;
    private int frame;
    private bool facingUp;
    private bool facingLeft;
    private bool moving;
    private float frameTimer;
    private Vector3 defaultDrawbodyPos;

    /// <summary>
    /// Target handed to SetPath in Start, so the unit heads there as soon as it starts.
    /// </summary>
    public Vector2 debugPath;

    private float moveTime = 0;

    void Start()
    {
        truePos = transform.position;

        defaultDrawbodyPos = drawBody.localPosition;

        SetPath(debugPath);
        DoPath();
    }

    public void SetPath(Vector2 to)
    {
        // Can yield null, which is checked below; DoPath then does nothing.
        path = Pathfinder.GetStaticPath2D(truePos, to);
        if (path != null)
            path.Optimize(6);
    }

    public void DoPath()
    {
        if(path == null)
        {
            return;
        }
        moving = true;
        currentTarg = path.NextPoint();
    }

    void FixedUpdate()
    {
        // moveTime drops by unit.fdt() each physics step, so after a refill to 5 the unit walks
        // until that budget is spent.
        if (moving && manager.GetCurrentState() == 1 && moveTime > 0)
        {
            MoveUpdate();
            mob.mobActing = true;
            moveTime-= unit.fdt();
        }
        else
        {
            // Idle pose: leg frame 0 and the body back at its rest offset.
            legs.sprite = spriteRef.GetLegs(0, facingUp,0);
            drawBody.transform.localPosition = defaultDrawbodyPos;
        }

        if(manager.GetCurrentState() ==0)
        {
            moveTime = 5;
        }

    }

    void MoveUpdate()
    {
        // Distance budget for this step; one call can pass several path points.
        float moveLeft = movementSpeed * unit.dt();

        // Stops after 15 iterations even if distance remains.
        int failsafe = 0;
        while(moveLeft > 0)
        {
            failsafe++;
            if(failsafe > 15)
            {
                break;
            }

            float magToCurrentTarg = (currentTarg - truePos).magnitude;

           // Facing changes only when the target differs on that axis, so moving purely sideways
           // keeps the previous up/down facing.
           if(currentTarg.y > truePos.y)
            {
                facingUp = true;
            }
            else if (currentTarg.y< truePos.y)
            {
                facingUp = false;
            }

            if (currentTarg.x > truePos.x)
            {
                facingLeft = false;
            }
            else if (currentTarg.x < truePos.x)
            {
                facingLeft = true;
            }

            // Called on every iteration, so the animation timer is charged one unit.dt() for each
            // waypoint reached within a step.
            SetDisplacement();

            // If the target is farther than the remaining budget, the unit moves part way and
            // spends the whole budget. Otherwise it snaps to the target, keeps the leftover and
            // takes the next point. For example, with a budget of 3 and a target 2 away, the unit
            // reaches the target and 1 carries over to the next segment.
            if (magToCurrentTarg > moveLeft)
            {
                truePos = Vector2.MoveTowards(truePos, currentTarg, moveLeft);
                moveLeft = 0;
            }
            else
            {
                moveLeft -= (currentTarg - truePos).magnitude;
                truePos = currentTarg;

                // At the last point, moving is cleared and the loop exits; DoPath must be called
                // again to resume.
                if (!path.HasNextPoint())
                {
                    moving = false;
                    return;
                }
                currentTarg = path.NextPoint();
            }
        }

    }

    void LateUpdate()
    {
        // The second argument is 0.01 times y; for example, y = 200 passes 2.
        transform.position = tools.RoundVector(truePos, 0.01f * truePos.y);
    }

    void SetDisplacement()
    {
        frameTimer -= unit.dt();
        int failsafe = 0;
        while (frameTimer <= 0)
        {
            failsafe++;
            if (failsafe > 15)
            {
                Debug.Log("fuck2");
                break;
            }
            // Adds one frame length per elapsed frame, so a long step advances several frames. For
            // example, with 100 ms frames and a 0.25 s step starting from 0, the timer goes to
            // -0.15, -0.05 and 0.05, advancing the frame three times.
            frameTimer += frameLengthMS / 1000;

            frame++;
            if (frame >= 4)
            {
                frame = 0;
            }
        }

        legs.sprite = spriteRef.GetLegs(frame, facingUp,0);



        // Frames 0 and 2 raise drawBody one unit, giving two bobs per four-frame cycle.
        if (frame == 0 || frame ==2)
        {
            drawBody.localPosition = defaultDrawbodyPos + new Vector3(0,1,0);
        }
        else
        {
            drawBody.localPosition = defaultDrawbodyPos;
        }

        // The x scale flips with horizontal direction, and that flip is inverted when facing up; z
        // is -1 when facing up.
        if (facingUp)
        {
            if (facingLeft)
            {
                drawBody.transform.localScale = new Vector3(1, 1, -1);
            }
            else
            {
                drawBody.transform.localScale = new Vector3(-1, 1, -1);
            }
        }
        else
        {
            if (facingLeft)
            {
                drawBody.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                drawBody.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
