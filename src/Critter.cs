/*
 * Drives an ambient creature that reacts to nearby units. It stays idle while no unit is within
 * alertRange, turns alert when one is, and flees once one comes within skidaddleRange. The Rtn
 * coroutine picks the state each frame and performs the flight. LateUpdate swaps animation frames
 * when the state changes, faces the sprite along its movement and writes truePos to the transform.
 * Fleeing is final: the creature hops, runs along skidaddleVector while fading out, then destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Critter : MonoBehaviour
{
	public SpriteRenderer body, shadow;
    public Sprite[] idle; public bool idleFrameReset;public int idleLoopPoint;public float idleFrameLengthMS = 150;
    public Sprite[] alert; public bool alertFrameReset; public int alertLoopPoint; public float alertFrameLengthMS = 150;
    public Sprite[] skidaddle; public bool skidaddleFrameReset; public int skidaddleLoopPoint;public float skidaddleFrameLengthMS = 150;
    public float alertRange = 200;
    public float skidaddleRange = 100;
    public float skidaddleHop = 10;
    public float hopGravity = 50;
    public float skidaddleSpeed = 40;
    public Vector2 skidaddleVector;
    int state, prevState;
    Vector2 truePos;

    anim2D anim;
    Vector2 prevPos;
	// Use this for initialization
	void Start ()
	{
	    truePos = transform.position;
        prevPos = truePos;
        // The animator is added at runtime, looping and never destroying itself, so LateUpdate can
        // swap frame sets freely.
        anim = body.gameObject.AddComponent<anim2D>();
        anim.loop = true;
        anim.autoKill = false;
        anim.endWithNull = false;
        anim.frames = idle;
        anim.frames = idle;
        anim.loopPoint = idleLoopPoint;
        anim.frameLengthMs = idleFrameLengthMS;
        StartCoroutine(Rtn());
	}

    IEnumerator Rtn()
    {
        state = 0;
        prevState = 0;
        while (true)
        {
            yield return 1;
            
            // No check is made during planning, so a creature only starts reacting outside it.
            if (state != 2 && manager.GetCurrentState() == 0)//idle during planning
            {
                continue;
            }

            unit alertU = null;
            unit triggerU = null;
            // Units of any team count, and only whether one is in each range matters, not which
            // one.
            for(int i = 0; i < manager.numUnits; i++)
            {
                if (manager.allUnits[i] != null)
                {
                    if ((manager.allUnits[i].truePos - truePos).magnitude < alertRange)
                    {
                        alertU = manager.allUnits[i];
                    }
                    if ((manager.allUnits[i].truePos - truePos).magnitude < skidaddleRange)
                    {
                        triggerU = manager.allUnits[i];
                    }
                }
            }

            if(alertU == null && triggerU == null)
            {
                state = 0;
            }
            else if(triggerU == null)
            {
                state = 1;
            }
            else
            {
                state = 2;

                if (skidaddleVector.x > 0)
                {
                    body.flipX = false;
                }
                else if (skidaddleVector.x < 0)
                {
                    body.flipX = true;
                }
                // Simple ballistic hop: with skidaddleHop 10 and hopGravity 50, the body peaks 1
                // unit up at 0.2 seconds and lands at about 0.4 seconds. Height is rounded and
                // clamped at the starting height.
                if (skidaddleHop > 0)
                {
                    float startYVel = skidaddleHop;
                    float ground = body.transform.localPosition.y;
                    float curY = ground;
                    // The run does not begin until the hop has landed.
                    while (startYVel > 0 || curY > ground)
                    {
                        yield return 1;
                        curY += startYVel * Time.deltaTime;
                        startYVel -= hopGravity * Time.deltaTime;
                        if (curY < ground)
                        {
                            curY = ground;
                        }
                        Vector3 t = body.transform.localPosition;
                        t.y = Mathf.Round(curY);
                        body.transform.localPosition = t;
                    }
                }

                Vector2 goal = truePos + skidaddleVector;
                float firstDist = skidaddleVector.magnitude;
                float shadowA = shadow.color.a;
                // Alpha is the remaining fraction of the run, so a 40-unit vector at speed 40 is
                // half faded after 0.5 seconds. A zero vector skips the loop, and the creature is
                // destroyed at once.
                while (truePos != goal)
                {
                    yield return 1;
                    truePos = Vector2.MoveTowards(truePos, goal, skidaddleSpeed * Time.deltaTime);
                    float a = (truePos - goal).magnitude / firstDist;
                    tools.SetAlpha(body, a);
                    tools.SetAlpha(shadow, a * shadowA);
                }
                Destroy(gameObject);
                yield break;
            }
        }
    }

    void LateUpdate()
    {
        // Frames change only on a state change, and each set's reset flag decides whether the
        // animator is reset on entry.
        if(state != prevState)
        {
            prevState = state;
            switch (state)
            {
                case 0:
                    anim.frames = idle;
                    if (idleFrameReset)
                    {
                        anim.Reset();
                    }
                    anim.loopPoint = idleLoopPoint;
                    anim.frameLengthMs = idleFrameLengthMS;
                    break;
                case 1:
                    anim.frames = alert;
                    if (alertFrameReset)
                    {
                        anim.Reset();
                    }
                    anim.loopPoint = alertLoopPoint;
                    anim.frameLengthMs = alertFrameLengthMS;
                    break;
                case 2:
                    anim.frames = skidaddle;
                    if (skidaddleFrameReset)
                    {
                        anim.Reset();
                    }
                    anim.loopPoint = skidaddleLoopPoint;
                    anim.frameLengthMs = skidaddleFrameLengthMS;
                    break;
            }
        }
        if(truePos.x > prevPos.x)
        {
            body.flipX = false;
        }
        else if(truePos.x < prevPos.x)
        {
            body.flipX = true;
        }
        prevPos = truePos;
        // Depth follows y, so a creature lower on screen gets a lower z.
        transform.position = tools.RoundVector(truePos, truePos.y * .01f);
    }
}
