/*
 * Runs a selectable world-map location: it registers itself in static lists, shows its save state
 * as flags or markers, fades its title and highlight when hovered or occupied, and starts pathing
 * on a click. Awake registers the location and keeps the inspector call string as its default.
 * Start builds the visuals and calls SetToSave, which reads the saved call string and hides the
 * location when there is none. Each frame, Update fades the location and handles clicks using the
 * hovered location that the previous LateUpdate pass picked as nearest to the cursor.
 */
using UnityEngine;
using System.Collections;
using System;

public class mapLocation : worldMapNode
{
    public bool small;

    public Color titleColor = Color.white;

    public SpriteRenderer revealSprite;


    /// <summary>
    /// Null after SetToSave means the location is locked and its object is inactive.
    /// </summary>
    public string mapCallString;

    public string nameOnMap;
    /// <summary>
    /// Inspector value captured in Awake, before Start overwrites mapCallString from the save;
    /// UnlockEverything restores it.
    /// </summary>
    private string defaultMapCallString;

    private bool active;
    private bool blocked;

    public float cloudEraserRadius = 55;


    public TextMesh title;
    public Sprite highlight;
    public Sprite regular;
    private SpriteRenderer hl;
    private float a;

    public static mapLocation[] allLocations;
    public static int numLocations;
    public saveCondition[] curiosities;

    /// <summary>
    /// numTotal counts started locations; numComplete ends up counting those whose saved call
    /// string is exactly "noVisit".
    /// </summary>
    public static int numTotal;
    public static int numComplete;


    private GameObject cloudEraser;

    private static Sprite[] mapCircles;

    private static mapLocation mousingOver;
    public static bool pathing;

    /// <summary>
    /// Returns mapCallString as it stands: the inspector value until Start, the saved value after
    /// SetToSave.
    /// </summary>
    public string GetDefaultCallString()
    {
        return mapCallString;
    }

    public bool HasCuriosity() {
        for (int i = 0; i < curiosities.Length; i++) {
            if (curiosities[i].IsTrue()) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only inactive, locked locations are reset; each gets its default call string written to the
    /// save, and SetToSave activates it when that string is non-null.
    /// </summary>
    public static void UnlockEverything() {
        for (int i = 0; i < numLocations; i++) {
            if (!allLocations[i].gameObject.activeSelf) {
                allLocations[i].SetDefaultAndSave();
            }
        }
    }


    public float GetAlpha()
    {
        return a;
    }

    public static mapLocation GetLocation(string name)
    {
        // FindGameObjectsWithTag returns only active objects, so a locked location yields null.
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("mapLocation"))
        {
            if (go.name == name)
            {
                return go.GetComponent<mapLocation>();
            }
        }
        return null;
    }




    void Awake()
    {


        // On a scene load every Awake runs before any Start, so the counters are zeroed before
        // Start increments them.
        numTotal = 0;
        numComplete = 0;
        if (revealSprite != null) tools.SetAlpha(revealSprite, 0);

        // The shared arrays are allocated when their counts are zero, with fixed capacities of
        // 1000 nodes and 250 locations.
        if (worldMapNode.numNodes == 0)
        {
            worldMapNode.allNodes = new worldMapNode[1000];
        }
        worldMapNode.allNodes[worldMapNode.numNodes] = this;
        worldMapNode.numNodes++;

        if (numLocations == 0) {
            allLocations = new mapLocation[250];
        }
        mapLocation.allLocations[mapLocation.numLocations] = this;
        mapLocation.numLocations++;
        defaultMapCallString = mapCallString;

        // The cloud eraser is parented to the location, so it moves with it.
        cloudEraser = (Instantiate(Resources.Load("mapCloudEraser"))) as GameObject;
        cloudEraser.transform.position = transform.position;
        cloudEraser.GetComponent<CircleCollider2D>().radius = cloudEraserRadius;
        cloudEraser.transform.parent = transform;

        title.transform.position = new Vector3(title.transform.position.x, title.transform.position.y, -400);
    }

    void Start()
    {
        GetComponent<CircleCollider2D>().radius = 24;
        numTotal++;
        GetAdjacents(true);

        // The circle sprites are loaded once and shared by every location: index 0 is the base,
        // index 1 the highlight.
        if (mapCircles==null) {
            mapCircles = Resources.LoadAll<Sprite>("mapCircle");
        }
        hl = new GameObject("hl").AddComponent<SpriteRenderer>();
        hl.transform.parent = transform;
        hl.transform.localPosition = new Vector3(0, 0, -0.06f);
        hl.sprite = mapCircles[1];

        GetComponent<SpriteRenderer>().sprite = mapCircles[0];

        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        title.text = nameOnMap;
        title.color = titleColor;

        // Blocked locations get a block overlay and are skipped by the hover search in LateUpdate.
        if (LocationBlocker.Blocked(this)) {
            blocked = true;
            GameObject eraser = tools.CreateFromResources("worldMap/mapBlock");
            eraser.transform.position = transform.position + new Vector3(0, 0, -0.2f);
        }

        SetToSave();
    }

    public void SetToSave() {
        // A null value from the save means locked: the object is deactivated, so its Update and
        // LateUpdate stop.
        mapCallString = gameSave.GetLevelCallString(name, null);
        if (mapCallString == null) {
            gameObject.SetActive(false);
        }
        else
        {
            // numComplete rises here and falls again below unless the call string is "noVisit". A
            // "noVisit" string therefore nets +1, any other string 0, and null no change.
            numComplete++;
            gameObject.SetActive(true);
            shop.shopState ss = shopLocation.ShopAt(this);
            if (ss != null && ss.Available()) {
                GameObject signpost = (Instantiate(Resources.Load("map_signpost"))) as GameObject;
                signpost.transform.position = transform.position + new Vector3(0, 7, -0.2f);
            }
        }

        string ov = fgm.CurrentSave().variables.Get("overrideObjective");

        // A visitable location gets a peaceful flag when its call string contains "eaceful" and
        // equals the overrideObjective variable. It gets a boss or normal flag when it lacks
        // "eaceful", and otherwise a question mark if any curiosity holds.
        if (mapCallString != null && mapCallString != "noVisit")
        {
            numComplete--;
            if (mapCallString.Contains("eaceful") && ov == mapCallString)
            {
                GameObject go = (Instantiate(Resources.Load("worldmap/mapFlagPeaceful"))) as GameObject;
                go.transform.position = transform.position + new Vector3(0, 0, -0.2f);
            }
            else if (!mapCallString.Contains("eaceful"))

            {
                GameObject go;
                if (bossLevelsList.IsBossLevel(mapCallString))
                {
                    go = (Instantiate(Resources.Load("worldmap/bossflag"))) as GameObject;
                }
                else
                {
                    go = (Instantiate(Resources.Load("worldmap/mapFlag"))) as GameObject;
                }
                go.transform.position = transform.position + new Vector3(0, 0, -0.2f);
            }
            else if (mapCallString != null &&
                  mapCallString.Length >= 1 &&
                   mapCallString != "novisit" &&
                    HasCuriosity())
            {
                GameObject go2 = (Instantiate(Resources.Load("mapQuestionMark"))) as GameObject;
                go2.transform.position = transform.position + new Vector3(0, 0, -0.2f);
            }
        }
        else
        {
            // In this branch, a "noVisit" location with a true curiosity gets a question mark, and
            // a null one gets nothing.
            bool flagPlaced = false;
            if (ov == null || ov == string.Empty)
            {
                if (mapCallString != null &&
                                mapCallString.Length >= 1 &&
                                !mapCallString.Contains("eaceful") &&
                                mapCallString != "noVisit")
                {
                    GameObject go = (Instantiate(Resources.Load("worldmap/mapFlag"))) as GameObject;
                    go.transform.position = transform.position + new Vector3(0, 0, -0.2f);
                    flagPlaced = true;
                }
            }
            if (!flagPlaced &&
                  mapCallString != null &&
                  mapCallString.Length >= 1 &&
                   mapCallString != "novisit" &&
                    HasCuriosity())
            {
                GameObject go2 = (Instantiate(Resources.Load("mapQuestionMark"))) as GameObject;
                go2.transform.position = transform.position + new Vector3(0, 0, -0.2f);
            }
        }
    }

    /// <summary>
    /// Writes under gameObject.name while SetToSave reads under name; on a component both are the
    /// same object name.
    /// </summary>
    public void SetDefaultAndSave() {
        mapCallString = defaultMapCallString;
        gameSave.SetLevelCallString(gameObject.name, mapCallString);
        SetToSave();
    }
    
    public bool GetMouseOver() {
        if (fgm.cutscene) return false;

        // Tests the cursor's world point against this location's collider.
        return GetComponent<Collider2D>().OverlapPoint((Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition));
    }

    /// <summary>
    /// Shared by all locations: Update sets newUpdate, and the first LateUpdate afterwards resets
    /// the search, so each frame's nearest-location search starts fresh.
    /// </summary>
    static bool newUpdate = true;
    static float mouseOverDist = 24;


    void Update()
    {
        if (!Application.isPlaying)
        {
            return;
        }

        if (fgm.cutscene)
        {
            return;
        }


        // While a button is hovered or a menu is open, every location except the avatar's current
        // host hides its title and highlight at once and ignores clicks.
        if ((loadingScreen.isLoading || fgm.cutscene ||
            skitButton.overlapping || goButton.overlapping || shopButton.overlapping || systemMenu.active || shop.active || partyMenu.enabled || worldMap_menuButtons.overlapping) && 
            (worldMapAvatar.inst.host != this && !fgm.cutscene && !loadingScreen.isLoading))
        {
            
            
            a = 0;
            title.color = new Color(titleColor.r, titleColor.g, titleColor.b, a);
            hl.color = new Color(1, 1, 1, a*1);
            return;
        }

        // mousingOver was chosen in the previous frame's LateUpdate pass.
        bool mouseOvered = mousingOver == this;
        active = mouseOvered || worldMapAvatar.inst.host == this;

        if (systemMenu.active)
        {
            active = false;
        }

        title.color = new Color(titleColor.r, titleColor.g, titleColor.b, a);
        hl.color = new Color(1, 1, 1, a * 1);

        if (active)
        {
            // Fading at 8 per second, full opacity takes 0.125 seconds.
            a += Time.deltaTime * 8;
            if (a > 1)
            {
                a = 1;
            }
            if (mouseOvered && FInput.GetMouseButtonDown(0))
            {
                // A click goes through only when no menu button is under the cursor, or the button
                // is this location's own.
                if (menuButton.CurrentMouseOver() == null || menuButton.CurrentMouseOver() == GetComponent<menuButton>())
                {
                    tools.CreateFromResources("WorldMapClick").transform.position = transform.position;
                    StartCoroutine(SetPath(worldMapAvatar.inst, this));
                }
            }
        }
        else
        {
            a -= Time.deltaTime * 8;
            if (a < 0)
            {
                a = 0;
            }
        }

        if (revealSprite != null) {
            // The reveal sprite fades in at 3 per second while the avatar stands here.
            if (worldMapAvatar.inst.host == this) {
                tools.SetAlpha(revealSprite, revealSprite.color.a + Time.deltaTime * 3);
            }
            else {
                tools.SetAlpha(revealSprite, revealSprite.color.a - Time.deltaTime * 3);
            }
        }

        newUpdate = true;
    }


    void LateUpdate()
    {
        if (newUpdate)
        {
            // The search radius restarts at 20 each frame; the initial 24 applies only before the
            // first reset.
            mousingOver = null;
            mouseOverDist = 20;
            newUpdate = false;
        }

        if (!blocked && !partyMenu.enabled && !TotemMenu.active && !systemMenu.active)
        {
            Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
            bool overlap = GetComponent<Collider2D>().OverlapPoint(mousePos);


            // Each location closer than the best so far takes over, so the nearest within 20 units
            // wins whatever the order. With locations at 15 and 8 units, the 8-unit one ends up
            // selected.
            if (Vector2.Distance((Vector2)transform.position, mousePos) < mouseOverDist)
            {
                mouseOverDist = Vector2.Distance((Vector2)transform.position, mousePos);
                mousingOver = this;
            }
        }
    }
    

    public IEnumerator SetPath(worldMapAvatar mapAvatar, mapLocation ml) {
        // The static pathing flag lets only one path search run at a time; clicks during a search
        // are dropped.
        if (pathing)
        {
            yield break;
        }
        pathing = true;
        // Waits for the pathfinder coroutine, then hands its outPath to the avatar.
        yield return StartCoroutine(worldMapPathfinder.GetPath(worldMapAvatar.inst.host, ml));
        worldMapAvatar.inst.SetPath(worldMapPathfinder.outPath);
        pathing = false;
    }
}
