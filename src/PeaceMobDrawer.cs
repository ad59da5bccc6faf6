/*
 * Animates a four-direction mob from a sprite sheet loaded by name and adds a weapon child drawn
 * in front of or behind the body. Start loads the frames and the weapon sprite. Each Update picks
 * a frame from the facingUp, facingLeft and running flags inherited from CharDrawer. A sheet of up
 * to 16 frames is mirrored through localScale; a larger sheet uses AsymUpdate, which has separate
 * frames for left and right. LateUpdate then places the object at truePos.
 */
using UnityEngine;

public class PeaceMobDrawer : CharDrawer //like Unit drawer but basically x2 for 4 dirs
{
    public string name = "";
    public Sprite[] frames;
    public float frameTimeMS = 200;
    int currentFrame;
    float frameTimer;

    SpriteRenderer sr;
    SpriteRenderer wep;

    Vector2 prevPos;

    public GameObject shad;
    float alph = 1;

    public bool asymmetrical;

    void Start()
    {
        frames = Resources.LoadAll<Sprite>("mobs/" + name);
        truePos = transform.position;
        // Above 16 frames, the two horizontal directions get their own frames instead of being
        // produced by flipping localScale.x.
        asymmetrical = frames.Length > 16;

        // The weapon is parented to the mob, so it moves and flips with it.
        wep = new GameObject("wep").AddComponent<SpriteRenderer>();
        wep.transform.parent = transform;
        wep.transform.localPosition = new Vector3(0, 0, -.2f);

        wep.sprite = Resources.Load<Sprite>("mobs/wep_" + name);

        prevPos = truePos;
        sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Nothing is drawn until at least one frame has loaded, which also keeps the frame
        // indexing below off an empty array.
        if (frames == null || frames.Length < 1) { return; }

        if (asymmetrical) { AsymUpdate();  return; }

        // The weapon's z is positive when facingUp and negative otherwise, which puts it on the
        // other side of the body in depth.
        if (facingUp) { wep.transform.localPosition = new Vector3(0, 0, .1f); }
        else { wep.transform.localPosition = new Vector3(0, 0, -.1f); }

        // When idle this flips on the same rule the running branches use, and sets the scale
        // back otherwise.
        if (facingUp == facingLeft) { transform.localScale = new Vector3(-1, 1, 1); }
        else { transform.localScale = new Vector3(1, 1, 1); }

        if (running)
        {
            frameTimer -= Time.deltaTime;

            // This catches up on every frame step that has elapsed, so a long deltaTime skips
            // frames instead of slowing the animation. With frameTimeMS 200, a timer at .1 and a
            // delta of .5 runs -.4, -.2, 0, .2 and advances three frames. frameTimeMS must be
            // above zero for the loop to end.
            while (frameTimer <= 0)
            {
                frameTimer += (frameTimeMS / 1000);
                currentFrame++;

                if (currentFrame > 3) { currentFrame = 0; }
            }

            // In the mirrored layout, frame 0 is idle with facingUp false and 1 is idle with
            // facingUp true. Frames 2 to 5 run with facingUp false and 6 to 9 run with facingUp
            // true. The other horizontal side comes from a localScale.x of -1.
            if (facingUp)
            {

                sr.sprite = frames[6 + currentFrame];
                if (facingLeft) { transform.localScale = new Vector3(-1, 1, 1); }
                else { transform.localScale = new Vector3(1, 1, 1); }
                wep.transform.localPosition = new Vector3(0, 0, .1f);
            }
            else
            {
                sr.sprite = frames[2 + currentFrame];
                if (!facingLeft) { transform.localScale = new Vector3(-1, 1, 1); }
                else { transform.localScale = new Vector3(1, 1, 1); }
                wep.transform.localPosition = new Vector3(0, 0, -.1f);
            }
        }
        else
        {
            if (facingUp)
            {
                sr.sprite = frames[1];
            }
            else
            {
                sr.sprite = frames[0];
            }
        }

        prevPos = truePos;
    }

    void AsymUpdate()
    {

        if (facingUp) { wep.transform.localPosition = new Vector3(0, 0, .1f); }
        else { wep.transform.localPosition = new Vector3(0, 0, -.1f); }

        // In the asymmetric layout, idle uses 0 or 1 when not facingUp and 2 or 3 when facingUp,
        // with the lower index for facingLeft. Four-frame runs start at 4 and 8 (facingUp false)
        // and at 12 and 16 (facingUp true), again with the lower start for facingLeft. localScale
        // is never flipped here.
        if (running)
        {
            frameTimer -= Time.deltaTime;

            while (frameTimer <= 0)
            {
                frameTimer += (frameTimeMS / 1000);
                currentFrame++;

                if (currentFrame > 3) { currentFrame = 0; }
            }

            if (facingUp)
            {

                if (facingLeft) { sr.sprite = frames[4 + 8 + currentFrame]; }
                else { sr.sprite = frames[4 + 12 + currentFrame]; }
                wep.transform.localPosition = new Vector3(0, 0, .1f);
            }
            else
            {
                if (!facingLeft) { sr.sprite = frames[4 + 4 + currentFrame]; }
                else { sr.sprite = frames[4 + currentFrame]; }                
            }
        }
        else
        {
            if (facingUp)
            {
                if (facingLeft)
                {
                    sr.sprite = frames[2];
                }
                else
                {
                    sr.sprite = frames[3];
                }
            }
            else if (facingLeft)
            {
                sr.sprite = frames[0];
            }
            else
            {
                sr.sprite = frames[1];
            }
        }
        prevPos = truePos;
    }

    private void LateUpdate()
    {
        // Depth is derived from height: truePos.y * .01 gives 2 at y 200 and 1 at y 100.
        transform.position = tools.RoundVector(truePos, truePos.y * .01f);
    }

    /// <summary>
    /// Update reassigns sr.sprite every frame while frames is non-empty, so a sprite set here shows
    /// only until the next Update.
    /// </summary>
    public void SetSprite(Sprite s)
    {
        sr.sprite = s;
    }
}
