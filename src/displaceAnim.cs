/*
 * Moves an object through a list of offsets from its starting local position, one offset per
 * frameLengthMs milliseconds of unit.dt() time. Update advances frames into truePos, optionally
 * after a delay, and either loops or stops at the end. LateUpdate writes truePos to the local
 * position, rounded to whole units when snap is set. A finished non-looping animation either
 * destroys the object through autoKill or, with disappear, parks it at local zero.
 */
using UnityEngine;

public class displaceAnim : MonoBehaviour
{
    public bool snap = true;
    public float frameLengthMs = 15;
    public Vector2[] frames;
    public bool startOnRandomFrame;
    public float delaySeconds;
    public bool autoKill = true;
    public Vector2 home;
    public bool loop;
    public bool useNonUnitTimescale;

    public bool animating = true;
    private float timer = 0;
    public int currentFrame;
    public bool visible = true;
    public bool disappear = true;
    private Vector2 truePos;
    void Start()
    {
        home = transform.localPosition;
        currentFrame = 0;
        if(frames.Length == 0)
        {
            animating = false;
        }
        if(startOnRandomFrame)
        {
            // Picks a frame index from 0 up to frames.Length - 1; with 4 frames, a random value of
            // 0.6 gives frame 2.
            currentFrame = Mathf.FloorToInt(Random.value * frames.Length);
        }
        // A non-positive frame length would keep the catch-up loop in Update from ever ending, so
        // the object is destroyed instead.
        if(frameLengthMs <= 0)
        {
            Debug.Log("FRAME LENGTH 0 OR LESS, NEVER DO THIS");
            Destroy(gameObject);
            animating = false;
            return;
        }
        // frames[0] is read only when frames has entries; otherwise the start is home.
        truePos = frames.Length > 0 ? home + frames[0] : home;
        timer = frameLengthMs / 1000f;
        if(delaySeconds > 0)
        {
            // Starting at -1 makes the first tick after the delay land on frame 0; until then,
            // timer holds the delay rather than one frame length.
            currentFrame = -1;
            timer = delaySeconds;
            if(GetComponent<TextMesh>() != null)
            {
                // Text on the object is blanked when a delay is set.
                GetComponent<TextMesh>().text = string.Empty;
            }
        }
    }

    void Update()
    {
        if (animating)
        {
            if(!useNonUnitTimescale)
            {
                timer -= unit.dt();
            }
            else
            {
                timer -= unit.dt();
            }
            // Catches up on several frames after one long update. With 15 ms frames, timer at
            // 0.015 and a 0.04 step, timer goes to -0.025, then -0.01, then 0.005, which advances
            // two frames.
            while (timer < 0)
            {
                timer += frameLengthMs / 1000f;
                currentFrame++;
                if (currentFrame >= frames.Length)
                {
                    if(loop)
                    {
                        currentFrame = 0;
                    }
                    else
                    {
                        animating = false;
                        if (autoKill)
                        {
                            // Every displaceAnim in the hierarchy, this one included, is moved
                            // under spriteRef.GetTransform() before the object is destroyed.
                            displaceAnim[] allChildren = GetComponentsInChildren<displaceAnim>();
                            foreach (displaceAnim d in allChildren)
                            {
                                d.transform.parent = spriteRef.GetTransform();
                            }
                            Destroy(gameObject);
                        }
                    }
                }
                // After a stop, truePos keeps the last frame's offset.
                if(animating)
                {
                    truePos = home + frames[currentFrame];
                }
            }
        }
        else if(currentFrame >= frames.Length && disappear)
        {
            // Also reached with an empty frames list, since frame 0 is already at or past its
            // length, so such an object sits at local zero.
            truePos = Vector2.zero;
        }
    }

    private void LateUpdate()
    {
        if(snap)
        {
            transform.localPosition = new Vector3(Mathf.Round(truePos.x), Mathf.Round(truePos.y), transform.localPosition.z);
        }
        else
        {
            transform.localPosition = new Vector3(truePos.x, truePos.y, transform.localPosition.z);
        }
    }

    /// <summary>
    /// Restarts from frame 0 with no delay; it reads frames[0], so frames must not be empty.
    /// </summary>
    public void PlayOver()
    {
        currentFrame = 0;
        truePos = home + frames[0];
        animating = true;
        timer = frameLengthMs / 1000f;
    }
}
