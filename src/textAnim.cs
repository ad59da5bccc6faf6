/*
 * Plays a text animation by showing one string from frames at a time on the TextMesh, advancing
 * every frameLengthMs milliseconds. An optional delay shows nothing first. At the end it loops,
 * stops, or destroys the object.
 */
using UnityEngine;

public class textAnim : MonoBehaviour {
    public string[] frames;
    public bool startOnRandomFrame;
    public float frameLengthMs = 15;
    public bool autoKill = true;
    public bool animating = true, visible=true, disappear=true;
    public float delaySeconds;
    public bool loop;
    public bool useNonUnitTimescale;

    float timer;
    public int currentFrame;
    Vector2 truePos;

    // Use this for initialization
    void Start()
    {
        currentFrame = 0;
        if (frames.Length == 0)
        {
            animating = false;
        }
        if (startOnRandomFrame)
        {
            // Only currentFrame changes here; frames[0] is still shown until the first frame step.
            currentFrame = Mathf.FloorToInt(UnityEngine.Random.value * frames.Length);
        }
        if (frameLengthMs <= 0)
        {
            Debug.Log("FRAME LENGTH 0 OR LESS, NEVER DO THIS");
            Destroy(gameObject);
            animating = false;
            return;
        }
        truePos = transform.localPosition;
        GetComponent<TextMesh>().text = frames[0];
        timer = frameLengthMs / 1000f;
        if (delaySeconds > 0)
        {
            // A frame index of -1 means the first step after the delay shows frame 0.
            currentFrame = -1;
            timer = delaySeconds;
            GetComponent<TextMesh>().text = string.Empty;
        }
    }

    // Update is called once per frame
    void Update()
    {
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
            // A loop rather than a single step, so long frames catch up: with 15 ms frames and a
            // 0.05 s step, the timer goes from 0.015 to -0.035 and advances three frames, ending
            // at 0.01.
            while (timer < 0)
            {
                timer += frameLengthMs / 1000f;
                currentFrame++;
                if (currentFrame >= frames.Length)
                {
                    if (loop)
                    {
                        currentFrame = 0;
                    }
                    else
                    {
                        animating = false;
                        if (autoKill)
                        {
                            // Child text animations are moved under spriteRef's transform before
                            // the object is destroyed, so they are not destroyed with it.
                            textAnim[] children = GetComponentsInChildren<textAnim>();
                            foreach (textAnim ta in children)
                            {
                                ta.transform.parent = spriteRef.GetTransform();
                            }
                            Destroy(gameObject);
                        }
                    }
                }
                if (animating)
                {
                    GetComponent<TextMesh>().text = frames[currentFrame];
                }
            }
        }
        else
        {
            // A non-looping animation that finished without autoKill leaves currentFrame at
            // frames.Length, which clears the text here.
            if (currentFrame >= frames.Length && disappear)
            {
                GetComponent<TextMesh>().text = null;
            }
        }
    }

    void LateUpdate()
    {
        
    }

    /// <summary>
    /// Restarts from frame 0 with a full frame's wait.
    /// </summary>
    public void PlayOver()
    {
        currentFrame = 0;
        GetComponent<TextMesh>().text = frames[0];
        animating = true;
        timer = frameLengthMs / 1000f;
    }
}
