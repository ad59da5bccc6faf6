/*
 * Animates a sheep on a two-frame graze loop, gives it its own random facing when asked, and
 * attaches a shadow sprite. Start sets the facing, the shadow and the frame timer. Update steps
 * frames only while grazing. LateUpdate writes truePos back to the transform with a depth taken
 * from its height.
 */
using UnityEngine;

public class sheep : MonoBehaviour
{
    public bool facingUp;
    public bool facingLeft;
    public bool randomFacing;
    public bool grazing;
    public float grazeFrameMS = 100;

    float timer;
    int currentFrame;

    public SpriteRenderer sr;
    public Sprite defaultShadow;
    public Color defaultShadowColor;

    public Vector2 truePos;
    SpriteRenderer shad;

    public Sprite[] frames;

    void Start ()
    {
        if (randomFacing)
        {
            // Seeding with the instance ID ties both facing draws to this instance, and it also
            // resets Unity's shared random state for any draws made later.
            Random.InitState(GetInstanceID());
            facingUp = false;
            facingLeft = false;
            if (Random.value < 0.5f)
            {
                facingUp = true;
            }
            if (Random.value < 0.5f)
            {
                facingLeft = true;
            }
        }

        truePos = transform.position;

        // grazeFrameMS is in milliseconds, so the default 100 gives 0.1 seconds per frame.
        timer = grazeFrameMS / 1000;

        shad = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
        // When the level has no sheep shadow, the inspector defaults for sprite and colour are
        // used.
        if (levelShadows.inst == null || levelShadows.inst.sheepShadow == null)
        {
            shad.sprite = defaultShadow;
            shad.color = defaultShadowColor;
        }
        else
        {
            shad.sprite = levelShadows.inst.sheepShadow;
            shad.color = levelShadows.inst.shadowColor;
        }
        // The shadow is placed before it is parented, so it keeps that world position and then
        // follows the sheep.
        shad.transform.position = tools.RoundVector(transform.position, 40f);
        shad.transform.parent = transform;
    }

    void Update()
    {
        if (grazing)
        {
            // The timer runs on unit.dt(), and any time left over carries into the next frame.
            timer -= unit.dt();
            if (timer < 0)
            {
                timer += grazeFrameMS / 1000;
                currentFrame++;
                // currentFrame alternates between 0 and 1, so facing up uses frames 4 and 5 and
                // any other facing uses 1 and 2. This means frames needs at least six entries.
                if (currentFrame > 1)
                    currentFrame = 0;
            }

            if (facingUp)
            {
                sr.sprite = frames[4 + currentFrame];
            }
            else
            {
                sr.sprite = frames[1 + currentFrame];
            }

            if (facingLeft)
            {
                // Facing left mirrors the sprite renderer's transform, not the sheep's own
                // transform.
                sr.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                sr.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    void LateUpdate()
    {
        // The second argument is 0.01 times (y minus 5) rounded, so y=205 gives 2.
        transform.position = tools.RoundVector(truePos, 0.01f * Mathf.Round(truePos.y - 5));
    }
}
