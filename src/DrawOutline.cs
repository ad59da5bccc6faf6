/*
 * Gives a sprite a solid-colour outline by spawning eight copies of it, each offset one unit in an
 * axis or diagonal direction and parented under the object. Start builds the copies from the
 * "SpriteOutline" resource, and Update keeps their sprite and flip in step with the source
 * renderer whenever either changes. Without a SpriteRenderer on the object, nothing is created and
 * Update does nothing.
 */
using UnityEngine;

public class DrawOutline : MonoBehaviour
{
    private SpriteRenderer[] sprites;
    public Color color = Color.white;
    /// <summary>
    /// Four axis offsets followed by four diagonals, each one local unit from the centre.
    /// </summary>
    private Vector2[] vv = new Vector2[] {new Vector2(1,0),
        new Vector2(0, 1), new Vector2(-1, 0) , new Vector2(0, -1),
        new Vector2(-1, -1), new Vector2(1, -1), new Vector2(-1, 1), new Vector2(1, 1)};
    private SpriteRenderer sr;
    private Sprite prev;
    private bool flipx;
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        if (sr == null)
        {
            return;
        }
        sprites = new SpriteRenderer[vv.Length];
        for (int i = 0; i < vv.Length; i++)
        {
            sprites[i] = tools.CreateFromResources("SpriteOutline").GetComponent<SpriteRenderer>();
            sprites[i].gameObject.layer = gameObject.layer;
            sprites[i].transform.parent = transform;
            sprites[i].transform.localScale = Vector3.one;
            // Each copy sits at its offset in x and y and 0.009 further along local z than the
            // source.
            sprites[i].transform.localPosition = new Vector3(vv[i].x, vv[i].y, 0.009f); 
            sprites[i].color = color;
            sprites[i].sprite = sr.sprite;
            sprites[i].flipX = sr.flipX;
        }
        prev = sr.sprite;
    }
    void Update()
    {
        if (sr == null)
        {
            return;
        }
        // Comparing against the cached sprite and flip means the copies are rewritten only on
        // frames where the source changed; flipx starts false, so a source that is already flipped
        // at start is synced on the first Update.
        if(prev != sr.sprite || flipx != sr.flipX)
        {
            prev = sr.sprite;
            flipx = sr.flipX;
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].sprite = sr.sprite;
                sprites[i].flipX = sr.flipX;
            }
        }   
    }
}
