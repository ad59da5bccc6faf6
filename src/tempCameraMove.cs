/*
 * Slides the main camera toward target using constant acceleration, then braking. Trigger or
 * playOnStart records the camera's starting local position, its parent's position and its depth.
 * Each Update raises or lowers the speed by a per second, moves either its own position copy or
 * camScript's position, and switches to braking once the remaining distance fits within the
 * stopping distance.
 */
using UnityEngine;

public class tempCameraMove : triggerable {
    public bool playOnStart = true;

    bool playing = false;
    public Vector2 target;
    float currentSpeed;
    bool accelerating;
    float baseDist;
    float baseSpeed;
    /// <summary>
    /// speed is the top speed and a the acceleration and deceleration, both per second.
    /// </summary>
    public float speed = 32, a = 16;

    public override void Trigger()
    {
        playing = true;
        accelerating = true;
        truePos = Camera.main.transform.localPosition;
        if (Camera.main.transform.parent != null)
        {
            prevParentPos = Camera.main.transform.parent.position;
        }
        z = Camera.main.transform.localPosition.z;
        Debug.Log("going");
    }

    // Use this for initialization
    void Start () {
        if (playOnStart)
        {
            playing = true;
            accelerating = true;
            truePos = Camera.main.transform.localPosition;
            if (Camera.main.transform.parent != null)
            {
                prevParentPos = Camera.main.transform.parent.position;
            }
            z = Camera.main.transform.localPosition.z;
        }
	}

    public triggerable triggerOnEnd;
    Vector2 truePos, prevParentPos;
    float z;
	// Update is called once per frame
	void Update () {
        if (playing)
        {
            if (accelerating)
            {
                // With a of 16, reaching a top speed of 32 takes two seconds.
                currentSpeed += Time.deltaTime * a;
                if (currentSpeed > speed)
                {
                    currentSpeed = speed;
                }
            }
            else
            {
                currentSpeed -= Time.deltaTime * a;
                // Below 10, the speed drops straight to zero, the move ends and triggerOnEnd
                // fires; that is the only place it fires.
                if (currentSpeed < 10)
                {
                    currentSpeed = 0;
                    playing = false;
                    if (triggerOnEnd != null)
                    {
                        triggerOnEnd.Trigger();
                    }
                }
            }
            // Without camScript on the camera, the local position is driven directly and written
            // rounded.
            if (Camera.main.GetComponent<camScript>() == null)
            {
                truePos = Vector2.MoveTowards(truePos, target, currentSpeed * Time.deltaTime);
                if (truePos == target)
                {
                    playing = false;
                }
                // If the camera's parent has moved since the start, the move ends and the position
                // jumps to target.
                if (Camera.main.transform.parent != null && prevParentPos != (Vector2)Camera.main.transform.parent.position)
                {
                    truePos = target;
                    playing = false;
                }
                if (accelerating)
                {
                    // v squared over 2a is the distance needed to stop from speed v at
                    // deceleration a; at 32 and 16 that is 32 units, so braking starts 32 units
                    // out.
                    if ((truePos - target).magnitude <= (currentSpeed * currentSpeed) / (2 * a))
                    {
                        accelerating = false;
                        baseSpeed = currentSpeed;
                        baseDist = (truePos - target).magnitude;
                    }
                }
                // The depth recorded at the start is kept, so only x and y change.
                Camera.main.transform.localPosition = tools.RoundVector(truePos, z);
            }
            else
            {
                Camera.main.GetComponent<camScript>().truePos = Vector2.MoveTowards(Camera.main.GetComponent<camScript>().truePos, target, currentSpeed * Time.deltaTime);
                if (Camera.main.GetComponent<camScript>().truePos == target)
                {
                    playing = false;
                }
                // A pan by camScript ends this move.
                if (Camera.main.GetComponent<camScript>().panning)
                {
                    playing = false;
                }
                if (accelerating)
                {
                    if ((camScript.inst.truePos - target).magnitude <= (currentSpeed * currentSpeed) / (2 * a))
                    {
                        accelerating = false;
                        baseSpeed = currentSpeed;
                        baseDist = (camScript.inst.truePos - target).magnitude;
                    }
                }
            }
        }
	}

    /// <summary>
    /// Sets only the playing flag; speed, acceleration state and start position stay as they were.
    /// </summary>
    void Play()
    {
        playing = true;
    }
}
