/*
 * Shows one draggable ally placement token. Awake pairs each visual with a copy: a second
 * manDrawer on layer 16 and a clone of mobDraw at 0.2 alpha, while the originals go to layer 0.
 * CheckMan switches between a character drawing and a mob sprite. LateUpdate ties depth to
 * vertical position and animates a lift while dragging is set. MoveTo moves the body through its
 * Rigidbody2D.
 */
using UnityEngine;

public class preparations_spawnPoint : MonoBehaviour
{
    Rigidbody2D rb;
    manDrawer drawer, drawer2;
    public SpriteRenderer sel, hl;
    public ParticleSystem ps;
    public ParticleSystem spawnPs;
    public SpriteRenderer mobDraw;
    SpriteRenderer mobDraw2;
    

    public Collider2D col;

    public Vector2 initialSpot;
    public bool dragging;

    public unit toSpawnTo;

    float drawerHeight = 0;

    void Awake()
    {
        col = GetComponent<Collider2D>();
        drawer = GetComponentInChildren <manDrawer>();
        // The copy drawer gets the same parent and local position as the original, so the pair
        // overlaps exactly.
        GameObject g = new GameObject("drawer2");
        g.layer = 16;
        g.transform.parent = drawer.transform.parent;
        g.transform.localPosition = drawer.transform.localPosition;

        drawer2 = g.AddComponent<manDrawer>();
        drawer2.transform.parent = drawer.transform.parent;
        drawer2.transform.localPosition = drawer.transform.localPosition;

        drawer.gameObject.layer = 0; // default;

        rb = GetComponent<Rigidbody2D>();

        // A mobDraw is made 5 units above the token only if none is assigned. mobDraw2 is cloned
        // afterwards, so it copies mobDraw's state at this point.
        if (mobDraw == null)
        {
            mobDraw = new GameObject("mobDraw").AddComponent<SpriteRenderer>();
            mobDraw.transform.parent = transform;
            mobDraw.transform.localPosition = new Vector3(0, 5, 0);
        }
        mobDraw2 = GameObject.Instantiate(mobDraw.gameObject, mobDraw.transform.position, mobDraw.transform.rotation).GetComponent<SpriteRenderer>();
        mobDraw2.transform.parent = mobDraw.transform.parent;
        mobDraw2.transform.localPosition = mobDraw.transform.localPosition;
        mobDraw.gameObject.layer = 0; // default

        mobDraw2.color = new Color(1, 1, 1, 0.2f);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Does nothing when m is already shown. A mobName longer than one character hides both drawers
    /// and shows the first sprite under Resources "mobs/&lt;name&gt;"; otherwise the mob sprites
    /// are cleared. Both drawers still receive m, the copy at 0.1 opacity.
    /// </summary>
    public void CheckMan(man m)
    {
        if (drawer.current != m)
        {
            if (m == null)
            {
                drawer.gameObject.SetActive(false);
                drawer2.gameObject.SetActive(false);
            } 
            else
            {
                drawer.gameObject.SetActive(true);
                drawer2.gameObject.SetActive(true);

                if (m.mobName.Length > 1)
                {
                    drawer.gameObject.SetActive(false);
                    drawer2.gameObject.SetActive(false);
                    mobDraw.sprite = Resources.LoadAll<Sprite>("mobs/" + m.mobName)[0];
                    mobDraw2.sprite = mobDraw.sprite;
                }
                else
                {
                    drawer.transform.parent.transform.localScale = Vector3.one;
                    drawer.transform.parent.transform.localScale = Vector3.one;
                    mobDraw.sprite = null;
                    mobDraw2.sprite = null;
                }

                drawer.SetMan(m);
                drawer2.SetMan(m);
                drawer2.SetOpacity(0.1f);
            }
        }
    }


    void LateUpdate()
    {
        // z is 0.01 × y for all four visuals. The copies take x and y from the originals, so each
        // pair stays aligned.
        drawer.transform.position = new Vector3(drawer.transform.position.x, drawer.transform.position.y, 0.01f * transform.position.y);
        drawer2.transform.position = new Vector3(drawer.transform.position.x, drawer.transform.position.y, 0.01f * transform.position.y);

        mobDraw.transform.position = new Vector3(mobDraw.transform.position.x, mobDraw.transform.position.y, 0.01f * transform.position.y);
        mobDraw2.transform.position = new Vector3(mobDraw.transform.position.x, mobDraw.transform.position.y, 0.01f * transform.position.y);

        // Height rises at 100 per second while dragging and falls at 200 per second after release,
        // clamped to 0..5. The pickup sound plays when it leaves 0. The place sound and five smoke
        // puffs, scattered within 5 units of a point one unit below, come when it returns to 0.
        if (dragging)
        {
            if (drawerHeight <= 0)
            {
                soundPlayer.PlayFromResources("sounds/pickup", 0.6f, 1f);
            }

            drawerHeight += Time.deltaTime * 100;
        }
        else
        {
            if (drawerHeight > 0)
            {
                drawerHeight -= Time.deltaTime * 200;

                if (drawerHeight <= 0)
                {
                    soundPlayer.PlayFromResources("sounds/place", 0.6f, 1f);
                    for (int i = 0; i < 5; i++)
                    {
                        GameObject smoke = Instantiate(abilityPrefabs.inst.kickSmoke) as GameObject;
                        smoke.transform.position = tools.RoundVector((Random.insideUnitCircle * 5.0f) + (Vector2)transform.position + new Vector2(0, -1), 25);
                    }
                }
            }
        }

        if (drawerHeight > 5)
            drawerHeight = 5;

        if (drawerHeight < 0)
            drawerHeight = 0;

        // Example: 0.03 s of dragging gives height 3, so both bodies sit at local y 4. A full lift
        // takes 0.05 s and the drop 0.025 s.
        int d = Mathf.RoundToInt(drawerHeight);

        drawer.DrawBody().transform.localPosition = new Vector3(0, d + 1, 0);
        drawer2.DrawBody().transform.localPosition = new Vector3(0, d + 1, 0);
    }

    public void MoveTo(Vector2 v)
    {
        // The target is rounded before Rigidbody2D.MovePosition moves the body there.
        rb.MovePosition(tools.RoundVector(v, 0));
    }
}
