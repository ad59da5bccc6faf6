/*
 * Plays a sprite-frame animation on its SpriteRenderer, advancing one frame every frameLengthMs
 * milliseconds of unit time. Options cover a start delay, a random start frame, looping back to
 * loopPoint and a one-time sound. A non-looping animation stops after its last frame; with
 * autoKill it then destroys its object once any attached audio has finished, first moving child
 * animations out so they live on. Die marks the object for destruction on the next Update, and
 * Begin restarts playback from frame 0.
 */
using UnityEngine;

public class anim2D : MonoBehaviour {

    public Sprite[] frames;
    public bool startOnRandomFrame;
    public float frameLengthMs = 15;
    public float delaySeconds = 0;
    public int loopPoint;
    public bool loop;

    public bool playAttachedAudioSource;

    public bool endWithNull = true;

    public bool autoKill = true;
    public bool animating = true;

    private bool die;

    private bool playedSound;

    public bool useNonUnitTimescale;

    public bool visible = true;

    public void FrameWasChanged()
    {
        GetComponent<SpriteRenderer>().sprite = frames[currentFrame];
    }

    public void Die()
    {
        die = true;
    }

    void Start()
    {
        // A child animation takes its parent's delay so nested animations start together.
        if (transform.parent != null && transform.parent.GetComponent<anim2D>() != null)
        {
            this.delaySeconds = transform.parent.GetComponent<anim2D>().delaySeconds;
        }
        if (frames.Length == 0)
        {
            animating = false;
        }
        if (currentFrame > frames.Length)
        {
            currentFrame = 0;
        }
        if (startOnRandomFrame)
        {
            currentFrame = Mathf.FloorToInt(UnityEngine.Random.value * frames.Length);
        }
        // A non-positive frame length would keep the catch-up loop in Update from ever ending, so
        // such an object is destroyed at once.
        if (frameLengthMs <= 0)
        {
            Debug.Log("FRAME LENGTH 0 OR LESS, NEVER DO THIS");
            die = true;
            Destroy(gameObject);
            return;
        }
        truePos = transform.localPosition;
        // Only shows the first frame when there is one; an empty frames array leaves the sprite as is.
        if (frames.Length > 0)
        {
            GetComponent<SpriteRenderer>().sprite = frames[0];
        }
        timer = frameLengthMs / 1000;
        if (delaySeconds > 0)
        {
            // During a delay the sprite is blank and currentFrame is -1, so the first timer expiry
            // advances to frame 0.
            currentFrame = -1;
            timer = delaySeconds;
            GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    public void Reset()
    {
        currentFrame = 0;
        timer = frameLengthMs / 1000;
    }

    private float timer;

    public int currentFrame;

    Vector2 truePos;

    void Update()
    {
        if (die)
        {
            Destroy(gameObject);
            return;
        }
        if (this.gameObject == null)
        {
            return;
        }

        if (animating)
        {
            if (useNonUnitTimescale)
            {
                timer -= unit.dt();
            }
            else
            {
                timer -= unit.dt();
            }

            // Catches up on every frame owed: with frameLengthMs 15 (0.015 s) and a 0.05 s step,
            // the loop advances three frames and carries the remainder.
            while (timer < 0)
            {
                if (playAttachedAudioSource && !playedSound)
                {
                    GetComponent<AudioSource>().Play();
                    playedSound = true;
                }
                timer += frameLengthMs / 1000;

                currentFrame++;
                if (currentFrame >= frames.Length)
                {
                    if (loop)
                    {
                        currentFrame = loopPoint;
                    }
                    else
                    {
                        animating = false;

                        if (autoKill)
                        {
                            // Child animations are reparented under the shared transform from
                            // spriteRef so they are not destroyed with this object.
                            foreach (anim2D child in GetComponentsInChildren<anim2D>())
                            {
                                child.transform.parent = spriteRef.GetTransform();
                            }
                        }
                    }
                }

                // A stopped animation does not index past the array; on later frames the else
                // branch clears the sprite when endWithNull is set.
                if (animating)
                {
                    GetComponent<SpriteRenderer>().sprite = frames[currentFrame];
                }
            }
        }
        else
        {
            if (currentFrame >= frames.Length && endWithNull)
            {
                GetComponent<SpriteRenderer>().sprite = null;
            }
        }

        if (!animating && autoKill)
        {
            // With autoKill, destruction waits until any attached AudioSource has stopped playing.
            if (GetComponent<AudioSource>() == null || !GetComponent<AudioSource>().isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }

    public void Begin()
    {
        // Reads frames[0] directly, so Begin needs a non-empty frames array.
        GetComponent<SpriteRenderer>().sprite = frames[0];
        currentFrame = 0;
        playedSound = false;
        timer = frameLengthMs / 1000;
        animating = true;
    }

    void LateUpdate()
    {
    }
}
