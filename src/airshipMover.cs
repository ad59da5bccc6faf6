/*
 * Flies the airship toward a target set by GoTo, with z used as height. While moving, each
 * DoFixedUpdate accelerates toward the target or brakes, sets manager.stillActing and advances
 * fullPos. It does nothing while the manager state is 3. LateUpdate copies fullPos into truePos
 * and height, which airshipDrawer reads.
 */
using UnityEngine;

public class airshipMover : updateMe
{
    public Vector2 truePos;

    public Vector3 targ;
    public bool moving;
    public float height = 160f;
    public float maxSpeed = 150f;
    public float acc = 50f;

    public Vector3 velocity = Vector3.zero;
    
    //so it can be displayed
    private Vector3 fullPos;
    
    // Start is called before the first frame update
    void Start()
    {
        OverrideStart();
        truePos = transform.position;
        fullPos = new Vector3(truePos.x, truePos.y, height);
    }

    // Update is called once per frame
    public void Update()
    {
        if (!Application.isPlaying)
        {
            truePos = transform.position;
        }
    }

    public override void DoFixedUpdate()
    {
        if (manager.GetCurrentState() == 3)
        {
            return;
        }
        
        if (moving)
        {
            manager.stillActing = true;
            // Arrival needs both conditions: the ship within 10 units of the target and slower
            // than 2.
            if (Vector3.Distance(fullPos, targ) < 10 && velocity.magnitude < 2f)
            {
                moving = false;
                velocity = Vector3.zero;
            }
            else
            {
                float d = Vector3.Distance(fullPos, targ);
                
                // Keeps accelerating while the time to cover the distance at half the current
                // speed exceeds the time needed to brake. At speed 100 and acc 50, braking takes 2
                // s, so at d 90 the value 93/50 = 1.86 s starts braking. From rest the left side
                // is infinite, so the ship always accelerates.
                if ((d + 3f) / (velocity.magnitude / 2f) > velocity.magnitude / acc)
                {
                    velocity = Vector3.MoveTowards(velocity, (targ - fullPos).normalized * maxSpeed, acc * unit.fdt());
                }
                else
                {
                    velocity = Vector3.MoveTowards(velocity, Vector3.zero, acc * unit.fdt());
                }
            }
            fullPos += velocity * unit.fdt();
            
        }
    }

    private void LateUpdate()
    {
        truePos = new Vector2(fullPos.x, fullPos.y);
        height = fullPos.z;
    }

    public void GoTo(Vector3 target)
    {
        Debug.Log("SET TO MOVE");
        moving = true;
        
        targ = target;

        if (target.x > fullPos.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else transform.localScale = Vector3.one;
        
        
        
    }
}
