/*
 * A small animal that either hops between waypoints or grazes, watches and flees depending on its
 * distance to the peacefulAvatar singleton. AnimalRoutine loops forever: with two or more
 * waypoints it hands control to HopOnPath; otherwise it eats while the avatar is beyond
 * rangeToLook, looks up while it is between rangeToLook and rangeToRun, and hops away once it is
 * within rangeToRun. Movement changes only truePos; Update derives facing from that change, and
 * LateUpdate places the transform from it. Frames come from sheet by index: 0 look down, 1–2 eat
 * down, 3 look up, 4–5 eat up, 6–7 jump.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class peacefulAnimal : MonoBehaviour 
{
    public bool dontRun;
    public bool noEat;
    public Sprite[] sheet;
    private Vector2 truePos;
    public SpriteRenderer sr;
    public bool facingUp;
    public GameObject[] path;
    public bool looping;
    private int pathIndex;

    private Vector2 prevPos;
    public LayerMask obstMask;

    /// <summary>
    /// Distances in world units; moveSpeed drives path hops only, while fleeing uses a fixed 32.
    /// </summary>
    public float rangeToLook=150,rangeToRun=75,moveSpeed=32;

    void Awake()
    {
        // Seeded in Awake so Dist and facing are correct from the first coroutine pass.
        truePos = transform.position;
        prevPos = truePos;
    }

    void Start()
    {
        StartCoroutine(AnimalRoutine());
    }

    IEnumerator AnimalRoutine()
    {
        LookSprite();
        peacefulAvatar pa = peacefulAvatar.inst;
        
        while(true)
        {
       
            // Any non-special yielded value, such as 1, waits one frame.
            yield return 1;

            if(path!=null && path.Length>1)
            {
                yield return StartCoroutine(HopOnPath());
            }
            else
            {

                //Eat or look out
                while(Dist()>rangeToLook)
                {
                    if(noEat)
                    {
                        yield return 1;
                        LookSprite();
                    }
                    else
                    {
                        yield return 1;
                        EatSprite(0);
                        yield return new WaitForSeconds(0.5f);
                        EatSprite(1);
                        yield return new WaitForSeconds(0.5f);
                    }
                }

                //Watch out
                while(Dist()<=rangeToLook && Dist()>rangeToRun)
                {
                    yield return 1;
                    LookSprite();
                }
            }

            //Run away
            if(Dist()<=rangeToRun && dontRun==false)
            {
                yield return StartCoroutine(HopAway());
            }
            
        }


    }

    void Update()
    {
        // Flips the sprite toward horizontal movement and sets facingUp from vertical movement; on
        // an axis with no change the previous value stays.
        if(prevPos.x<truePos.x)
        {
            sr.transform.localScale = new Vector3(1,1,1);
        }

        if(prevPos.x>truePos.x)
        {
            sr.transform.localScale = new Vector3(-1,1,1);
        }

        if(prevPos.y>truePos.y)
        {
            facingUp = false;
        }

        if(prevPos.y<truePos.y)
        {
            facingUp = true;
        }


        prevPos = truePos;
    }   

    void LateUpdate()
    {
        transform.position = tools.RoundVector(truePos,truePos.y*0.01f);
    }

    float Dist()
    {
        return (peacefulAvatar.inst.TruePos()-truePos).magnitude;
    }
 
    IEnumerator EatAnim()
    {
        while(true)
        {

        }
    }

    IEnumerator HopAway()
    {
        // No fleeing during cutscenes.
        if(fgm.cutscene)
        {
            yield break;
        }

        int bounces = 3;
        float h = sr.transform.localPosition.y;
        float jumpSpeed = 77f;
        float grav = 333f;
        float hv = jumpSpeed;
        float speed = 32f;

        // Away from the avatar with a random nudge of 0.35 before normalizing; if an obstacle lies
        // within 22 units, a fully random direction is used instead.
        Vector2 v = (truePos-peacefulAvatar.inst.TruePos()).normalized;
        v+=Random.insideUnitCircle.normalized*0.35f;
        v = v.normalized;

        if(Physics2D.Raycast(truePos,v,22f,obstMask).collider!=null)
        {
            v = Random.insideUnitCircle.normalized;
        }

        JumpSprite();
        while(bounces>0)
        {
            yield return 1;
            JumpSprite();

            hv-=grav*Time.deltaTime;
            h+=hv*Time.deltaTime;
            if(h<=0)
            {
                // Reflecting the landing speed makes each of the three bounces similar: rising at
                // 77 against gravity 333 takes about 0.23 s with a peak near 8.9, so the whole hop
                // lasts about 1.4 s and covers about 44 units at 32 per second.
                hv = -hv;
                h=0;
                bounces--;
            }

            sr.transform.localPosition = new Vector2(sr.transform.localPosition.x,h);

            float d = 12f;
            if(d<Time.deltaTime*speed)
            {
                d = Time.deltaTime*speed;
            }

            // A step is taken only if the ray over the larger of 12 units and this frame's step is
            // clear.
            if(Physics2D.Raycast(truePos,v,d,obstMask).collider==null)
            {
                truePos+=v*Time.deltaTime*speed;
            }


        }

        LookSprite();
       
    }

    /// <summary>
    /// Cycles the waypoints without end, so the coroutine waiting on it never resumes. Each landing
    /// restarts the hop at jumpSpeed; when the target is closer than one frame's step, the animal
    /// snaps to it and moves on to the next waypoint, wrapping to index 0.
    /// </summary>
    IEnumerator HopOnPath()
    {
        Vector2 pos = path[pathIndex].transform.position;

        float h = sr.transform.localPosition.y;
        float jumpSpeed = 77f;
        float grav = 333f;
        float hv = jumpSpeed;
        float speed = moveSpeed;



        while(true)
        {

            Vector2 v = (pos-truePos).normalized;

            if(Physics2D.Raycast(truePos,v,22f,obstMask).collider!=null)
            {
                // A zero direction blocks movement through the check below while the hopping
                // continues.
                v = Vector2.zero;
            }

            JumpSprite();

            bool b=true;
            while(b)
            {
                yield return 1;
                JumpSprite();

                hv-=grav*Time.deltaTime;
                h+=hv*Time.deltaTime;
                if(h<=0)
                {
                    hv = jumpSpeed;
                    h=0;
                }

                sr.transform.localPosition = new Vector2(sr.transform.localPosition.x,h);

                float d = 6f;
                if(d<Time.deltaTime*speed)
                {
                    d = Time.deltaTime*speed;
                }

                if(b)
                {
                    Vector2 vv = (pos-truePos).normalized*Time.deltaTime*speed;
                    if(Vector2.Distance(pos,truePos)<vv.magnitude)
                    {
                        vv = pos-truePos;
                        b = false;
                    }

                    if(v!=Vector2.zero && Physics2D.Raycast(truePos,v,d,obstMask).collider==null)
                    {
                        truePos+=vv;
                    }
                }

                
            }

            pathIndex++;
            if(pathIndex>=path.Length)
            {
                pathIndex = 0;
            }
            pos = path[pathIndex].transform.position;
        }
    }



    void SetSprite(int i)
    {
        sr.sprite = sheet[i];
    }

    void EatSprite(int i)
    {
        if(facingUp)
        {
            i+=4;
        }
        else
        {
            i+=1;
        }

        SetSprite(i);
    }

    void LookSprite()
    {
        if(facingUp)
        {
            SetSprite(3);
        }
        else
        {
            SetSprite(0);
        }
    }

    void JumpSprite()
    {
        if(facingUp)
        {
            SetSprite(7);
        }
        else
        {
            SetSprite(6);
        }
    }
}
