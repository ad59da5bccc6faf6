/*
 * Lets a challenge editor place, drag and delete unit markers, each backed by a challengeUnit
 * record that can build a man for preview. All editorUnit instances share static state: the mouse
 * world position, computed once per frame by whichever Update runs first, and the highlighted,
 * selected and dragged markers. Update only marks a marker under the mouse as highlighted.
 * LateUpdate then handles clicks on it, moves the dragged marker, snaps the rest to rounded
 * positions, and flags as invalid any marker whose 8 by 6 box touches an obstacle hitbox.
 */
using UnityEngine;

public class challengeUnit
{
    public int team;
    public bool invalid;
    public Vector2 position;
    public bool facingUp;
    public bool facingLeft;
    public fjob currentJob = fjob.Soldier;
    public fjob[] prevJobs = new fjob[0];
    public int level = 5;
    public int health = -1;
    public string mobName = string.Empty;

    public challengeUnit()
    {

    }
    /// <summary>
    /// Copies team, jobs, level, health and mob name, with prevJobs copied into a new array;
    /// position, facing and the invalid flag keep their defaults.
    /// </summary>
    public challengeUnit(challengeUnit cu)
    {
        team = cu.team;
        prevJobs = new fjob[cu.prevJobs.Length];
        for (int i = 0; i < prevJobs.Length; i++)
        {
            prevJobs[i] = cu.prevJobs[i];
        }
        currentJob = cu.currentJob;
        level = cu.level;
        health = cu.health;
        mobName = cu.mobName;
    }

    public man ToMan()
    {
        man m = new man();
        m.jobType = currentJob;
        // The man receives the same prevJobs array, not a copy.
        m.previousJobs = prevJobs;
        m.level = level;
        m.mobName = mobName;
        m.GenerateRandom = true;
        m.KickStart();
        // Health is assigned after KickStart, so it overwrites whatever KickStart left in
        // vitality.
        m.vitality = health;
        return m;
    }
}
public class editorUnit : MonoBehaviour
{
    public challengeUnit currentUnit;
    public manDrawer drawer1;
    public manDrawer drawer2;
    private SpriteRenderer mobDraw1;
    private SpriteRenderer mobDraw2;
    private LineRenderer lr;
    public SpriteRenderer htag;
    private Collider2D col;
    public GameObject noGo;


    private Color full;
    private Color faded;
    public static editorUnit selected;
    public static editorUnit highlighting;
    public static editorUnit dragging;
    public static Vector2 dragDisplace;
    /// <summary>
    /// Mouse world position shared by all markers; mpSet makes the first Update of each frame
    /// compute it, and LateUpdate clears mpSet for the next frame.
    /// </summary>
    private static Vector2 mp;

    private bool fu = true;

    private void Awake()
    {
        mobDraw1 = drawer1.GetComponent<SpriteRenderer>();
        mobDraw2 = drawer2.GetComponent<SpriteRenderer>();
        lr = GetComponent<LineRenderer>();
        full = Color.white;
        faded = lr.startColor;
        col = GetComponent<Collider2D>();
    }


    private void FirstUpdate()
    {
        // A marker placed without a record gets a fresh default one.
        if(currentUnit == null)
        {
            currentUnit = new challengeUnit();
        }
        Refresh();
        fu = false;
    }
    private static bool mpSet = false;
    void Update()
    {
        if(fu)
        {
            FirstUpdate();
        }
        if(!mpSet)
        {
            mp = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
            mpSet = true;
        }
        // Each marker under the mouse overwrites highlighting, so when markers overlap, the one
        // whose Update runs last wins.
        if(col.OverlapPoint(mp))
        {
            highlighting = this;
        }
    }

    private void LateUpdate()
    {
        // Records the position from before this frame's drag or snap.
        currentUnit.position = transform.position;
        if (dragging == this)
        {
            Vector2 goTo = mp - dragDisplace;
            Vector2 toMove = goTo - (Vector2)transform.position;
            // z is 0.01 of y, so depth follows height while dragging, as it does in the snapped
            // case.
            transform.position = new Vector3(goTo.x, goTo.y, 0.01f * goTo.y);
            if (FInput.GetMouseButtonUp(0))
            {
                dragging = null;
            }
        }
        else
        {
            Vector2 pos = transform.position;
            transform.position = tools.RoundVector(pos, 0.01f * pos.y);
        }
        // Clicking off the selected marker deselects it, unless the click lands on the GUI.
        if (!col.OverlapPoint(mp) && selected == this && FInput.GetMouseButtonDown(0) && !uiCam.overlapGUI)
        {
            selected = null;
        }
        if (highlighting == this)
        {
            
            lr.startColor = full;
            lr.endColor = full;
            
            if (FInput.GetMouseButtonDown(0))
            {
                selected = this;
                dragging = this;
                // Keeps the grab offset so the marker does not jump to centre itself on the
                // cursor.
                dragDisplace = mp - (Vector2)transform.position;
            }
            if (FInput.GetMouseButtonDown(1) && !uiCam.overlapGUI)
            {
                Destroy(gameObject);
                return;
            }
            // Cleared after handling, so a marker no longer under the mouse loses its highlight
            // next frame.
            highlighting = null;
        }
        else
        {
            lr.startColor = faded;
            lr.endColor = faded;
        }
        
        mpSet = false;
        bool isOverlapping = false;
        // The marker's own collider is skipped; any other obstacle-mask collider in the box marks
        // the marker invalid and shows noGo.
        Collider2D[] allOverlapping = Physics2D.OverlapBoxAll(transform.position, new Vector2(8,6), 0f, abilityPrefabs.inst.obstHitboxMask);
        foreach(Collider2D c in allOverlapping)
        {
            if(c == col)
            {
                continue;
            }
            isOverlapping = true;
            break;
        }
        noGo.SetActive(isOverlapping);
        currentUnit.invalid = isOverlapping;
    }

    private void Refresh()
    {
        // A mob marker loads the prefab named by mobName, takes its spawner's mob name and shows
        // the first sprite under "mobs/" plus that name. If either lookup finds nothing, a deny
        // sound plays, mobName is cleared, and the marker falls back to a plain unit drawing.
        if(currentUnit.mobName != string.Empty)
        {
            string mainMobName = GetMainMobName();
            Sprite[] mobSprites = mainMobName == null ? null : Resources.LoadAll<Sprite>("mobs/" + mainMobName);
            if(mobSprites == null || mobSprites.Length == 0)
            {
                soundPlayer.PlayFromResources("sounds/deny", 1, 1);
                currentUnit.mobName = string.Empty;
                man m = currentUnit.ToMan();
                drawer1.SetMan(m);
                drawer2.SetMan(m);
                mobDraw1.sprite = null;
                mobDraw2.sprite = null;
            }
            else
            {
                drawer1.SetMan(null);
                mobDraw1.sprite = mobSprites[0];
                drawer2.SetMan(null);
                mobDraw2.sprite = mobSprites[0];
            }
        }
        else
        {
            mobDraw1.sprite = null;
            drawer1.SetMan(currentUnit.ToMan());
            mobDraw2.sprite = null;
            drawer2.SetMan(currentUnit.ToMan());
        }
        htag.color = manager.GetTeamColor(currentUnit.team, true, false);
        // drawer2 is always drawn at quarter opacity.
        drawer2.SetOpacity(0.25f);
    }

    private string GetMainMobName()
    {
        GameObject g = Resources.Load<GameObject>("challenges/specials/" + currentUnit.mobName);
        if (g == null)
        {
            // Null when no prefab exists at that path.
            return null;
        }
        newSpawner ns = g.GetComponent<newSpawner>();
        return ns.mobStats.name;
    }

}
