/*
 * Moves the player avatar by click-to-move pathfinding in peaceful areas, keeping its position in
 * the peaceDrawer's truePos rather than in physics. Holding the mouse button repeatedly paths to
 * the cursor through Pathfinder. GoToCivilian, GoToDoor and GoToInteract each set a target that
 * Update paths toward and triggers once close enough. Update walks waypoint by waypoint toward
 * currentTarg, jumping ahead when a radius-7 circle cast to the next waypoint is clear, and
 * LateUpdate writes the result to the transform and touches foliage underneath. Menus, cutscenes,
 * loading and dialogue freeze movement, and after dialogue a 0.25 s delay passes before input
 * resumes.
 */
using UnityEngine;

public class peacefulAvatarDEPREC : manRef
{
    public AudioClip moveSound;
    public static peacefulAvatarDEPREC inst = null;
    public float moveSpeed = 25.0f;
    private SpriteRenderer moveMarker;
    private peaceDrawer pd;

    private path2D currentPath;
    private Vector2 currentTarg;

    public civilian civToTalkTo;
    public peacefulDoor doorToGo;
    public peacefulInteractable toInteract;

    /// <summary>
    /// Seconds until the next path query. It is reset to 0.02 after each query, so a held button or
    /// a pending target repaths at most once every 0.02 s.
    /// </summary>
    private float repathTimer = 0.1f;



    /// <summary>
    /// Seconds of frozen input left. It starts at 0.25 and is reset to that value whenever dialogue
    /// halts the avatar.
    /// </summary>
    private float delayTime = 0.25f;

    private Rigidbody2D physSim;

    /// <summary>
    /// The position lives on the drawer, and LateUpdate copies it to the transform.
    /// </summary>
    public Vector2 TruePos()
    {
        return pd.truePos;
    }

    public void SetTruePos(Vector2 v)
    {
        // Fetches the drawer if it is not cached yet, so this works before Awake has stored it.
        if(pd == null)
        {
            pd = GetComponent<peaceDrawer>();
        }
        pd.truePos = v;
    }

    void Awake()
    {
        inst = this;
        // Restores the normal time scale when the avatar wakes.
        Time.timeScale = 1;
        pd = GetComponent<peaceDrawer>();

        // Any child camera that renders only the highlight layers is switched to render highlight
        // plus UI.
        foreach(Camera c in GetComponentsInChildren<Camera>())
        {
            if(c.cullingMask == (int)fgm.GetResourcesAbilityPrefabs().justHighlight)
            {
                c.cullingMask = (int)fgm.GetResourcesAbilityPrefabs().highlightAndUI;
            }
        }
        // Spawns a drag-simulator body at the starting position. Movement in this class reads and
        // writes pd.truePos instead.
        physSim = tools.CreateFromResources("unitDragSimulator").GetComponent<Rigidbody2D>();
        physSim.position = TruePos();
    }

    void OnEnable()
    {
        inst = this;
        pd = GetComponent<peaceDrawer>();
        if(cs == null)
        {
            cs = Camera.main.GetComponent<camSnapper>();
        }
        // Snaps the camera straight onto the avatar.
        cs.truePos = TruePos();

    }

    private static bool overrideSpawn = false;

	// Use this for initialization
	void Start ()
    {
        overrideSpawn = false;
        // The area title shows the map's name in upper case, or UNKNOWN when no mapInfo exists.
        peacefulAreaTitle t = (Instantiate(Resources.Load("peacefulTitle")) as GameObject).GetComponent<peacefulAreaTitle>();
        t.excused = true;
        if(mapInfo.inst != null)
        {
            t.GetComponent<TextMesh>().text = mapInfo.inst.name.ToUpper();
        }
        else
        {
            t.GetComponent<TextMesh>().text = "UNKNOWN";
        }
        pd = GetComponent<peaceDrawer>();
        cs = Camera.main.GetComponent<camSnapper>();
	    moveMarker = (Instantiate(Resources.Load("peacefulMoveMarker")) as GameObject).GetComponent<SpriteRenderer>();
	    moveMarker.enabled = false;
        pd.truePos = transform.position;
        // Builds the appearance record from fields inherited from manRef. A set overrideCharacter
        // generates a random look for that character; otherwise the inspector's hair and skin
        // values are used.
        refMan = new man();
        refMan.firstName = this.name;
        refMan.jobType = this.job;
        
        if(overrideCharacter != flamChar.None)
        {
            refMan.currentCharacter = overrideCharacter;
            refMan.GenerateRandom = true;
            refMan.KickStart();
        }
        else
        {
            refMan.hairType = this.hairType;
            refMan.hairColor = this.hairColor;
            refMan.skinColor = this.skinColor;
            refMan.KickStart();
        }
        
	}

    public bool RunningFast()
    {
        return run;
    }

    public camSnapper cs;

    float doubleClickTimer;
    bool b;

    bool run;
    float smokeTimer;

	// Update is called once per frame
	void Update ()
    {
        // While frozen, the marker is scaled to nothing and currentTarg is cleared, but the path
        // itself is kept.
        if(fgm.cutscene || manager.MenuOrCutscene() || loadingScreen.isLoading)
        {
            moveMarker.transform.localScale = Vector3.zero;
            pd.running = false;
            currentTarg = Vector2.zero;
            return;
        }
        // Pressing 0 while holding K, O and P spawns an explosion, plays its sound and deactivates
        // the avatar.
        if (Input.GetKeyDown(KeyCode.Alpha0) && Input.GetKey(KeyCode.K) && Input.GetKey(KeyCode.O) && Input.GetKey(KeyCode.P))
        {
            Instantiate(Resources.Load("golemSplode"), transform.position, Quaternion.identity);
            soundPlayer.PlayFromResources("sounds/golemSplode", 1, 1);
            gameObject.SetActive(false);
            return;
        }
        // A second press within 0.35 s of the first starts running, and releasing the button ends
        // it.
        if (FInput.GetMouseButtonDown(0))
        {
            if(doubleClickTimer > 0)
            {
                run = true;
            }
            else
            {
                doubleClickTimer = 0.35f;
            }
        }
        if (FInput.GetMouseButtonUp(0))
        {
            run = false;
        }
        doubleClickTimer -= Time.deltaTime;
        moveMarker.transform.localScale = Vector3.one;
        // Eased camera follow: the step is three times the gap per second, so the camera closes
        // quickly when far away and slowly when near.
        cs.truePos = Vector2.MoveTowards(cs.truePos, pd.truePos, (pd.truePos - cs.truePos).magnitude * Time.deltaTime * 3);
        // While dialogue with a civilian is open, the avatar halts and turns toward that civilian.
        // The flag b limits this reset to the first frame and is set again only after the
        // post-dialogue delay has run out.
        if (civilianDialogueBox.reading || systemMenu.active || dialogueScreen.doingCutscene)
        {
            if (civilianDialogueBox.currentCivilian != null)
            {
                if (b)
                {
                    delayTime = 0.25f;
                    b = false;
                    pd.running = false;
                    moveMarker.enabled = false;
                    currentPath = null;
                    currentTarg = Vector2.zero;
                    // Facing uses the sign of each axis of the offset, and a zero axis keeps the
                    // previous facing.
                    Vector2 was = (Vector2)civilianDialogueBox.currentCivilian.transform.position - pd.truePos;
                    run = false;
                    if (was.x > 0)
                        pd.facingLeft = false;
                    if (was.x < 0)
                        pd.facingLeft = true;
                    if (was.y > 0)
                        pd.facingUp = true;
                    if (was.y < 0)
                        pd.facingUp = false;
                }
                return;
            }

        }

        // Counts down the delay. Update goes no further until it reaches zero.
        if(delayTime > 0)
        {
            delayTime -= Time.deltaTime;
            return;
        }
        b = true;
        Vector2 tp = Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        repathTimer -= Time.deltaTime;
        // A fresh click drops any pending civilian, door or interact target.
        if (FInput.GetMouseButtonDown(0))
        {
            civToTalkTo = null;
            doorToGo = null;
            toInteract = null;
        }
        if (civToTalkTo == null)
        {
            if(FInput.GetMouseButton(0) && repathTimer <= 0)
            {
                repathTimer = .02f;
                // A short cast through the clicked point against obstacles: it starts 2,2
                // below-left and runs 5 units diagonally. Clicking on an obstacle leaves the
                // current path and target untouched.
                RaycastHit2D thingBeingClicked = Physics2D.Raycast(tp - new Vector2(2,2), Vector2.one, 5, (int)abilityPrefabs.inst.fullObstMask);
                if (thingBeingClicked.collider == null)
                {
                    currentPath = Pathfinder.GetStaticPath2D(pd.truePos, tp);
                    if (currentPath == null)
                    {
                        Debug.Log("problem pathing");
                        return;
                    }
                    // After Optimize(6), the first waypoint is taken. If a radius-7 circle cast
                    // toward the following waypoint hits nothing, that waypoint is taken instead,
                    // so the avatar skips points it can reach directly.
                    currentPath.Optimize(6);
                    currentTarg = currentPath.NextPoint();
                    if(Physics2D.CircleCast(TruePos(), 7, currentPath.SeeNextPoint() - TruePos(), (currentPath.SeeNextPoint() - TruePos()).magnitude, (int)abilityPrefabs.inst.fullObstMask).collider == null)
                    {
                        currentTarg = currentPath.NextPoint();
                    }
                    // The marker sits on the clicked point.
                    moveMarker.transform.position = tools.RoundVector(tp, 0.01f * currentPath.end.y + 10);
                    moveMarker.enabled = true;
                }
            }
        }
        if(doorToGo != null)
        {
            moveMarker.enabled = false;
            // Repaths toward the door's position plus its displace offset. The two NextPoint calls
            // advance two waypoints before the clearance check.
            if (repathTimer <= 0)
            {
                repathTimer = .02f;
                currentPath = Pathfinder.GetStaticPath2D(pd.truePos, doorToGo.transform.position + doorToGo.displace);
                // When no path exists, the target is dropped and movement halts.
                if (currentPath == null)
                {
                    Debug.Log("problem pathing");
                    doorToGo = null;
                    currentTarg = Vector2.zero;
                    return;
                }
                currentPath.Optimize(6);
                currentTarg = currentPath.NextPoint();
                currentTarg = currentPath.NextPoint();
                if (Physics2D.CircleCast(TruePos(), 7, currentPath.SeeNextPoint() - TruePos(), (currentPath.SeeNextPoint() - TruePos()).magnitude, (int)abilityPrefabs.inst.fullObstMask).collider == null)
                {
                    currentTarg = currentPath.NextPoint();
                }
            }
            // Within 8.5 units of the door, the target is cleared before Activate, so the door is
            // triggered once.
            if(((Vector2)doorToGo.transform.position - (Vector2)transform.position).magnitude < 8.5f)
            {
                peacefulDoor d = doorToGo;
                doorToGo = null;
                d.Activate();
            }
        }
        else if(civToTalkTo != null)
        {
            Debug.Log("talk...");
            moveMarker.enabled = false;
            if (repathTimer <= 0)
            {
                repathTimer = .02f;
                currentPath = Pathfinder.GetStaticPath2D(pd.truePos, civToTalkTo.transform.position);
                if (currentPath == null)
                {
                    Debug.Log("problem pathing");
                    civToTalkTo = null;
                    currentTarg = Vector2.zero;
                    return;
                }
                currentPath.Optimize(6);
                currentTarg = currentPath.NextPoint();
                currentTarg = currentPath.NextPoint();
                if (Physics2D.CircleCast(TruePos(), 7, currentPath.SeeNextPoint() - TruePos(), (currentPath.SeeNextPoint() - TruePos()).magnitude, (int)abilityPrefabs.inst.fullObstMask).collider == null)
                {
                    currentTarg = currentPath.NextPoint();
                }
            }
            // A civilian is spoken to within 16 units, or within its own overrideDistanceToTalk
            // when that value is positive.
            float distanceForMaxTalk = 16;
            if(civToTalkTo.overrideDistanceToTalk > 0)
            {
                distanceForMaxTalk = civToTalkTo.overrideDistanceToTalk;
            }
            if (((Vector2)civToTalkTo.transform.position - (Vector2)transform.position).magnitude < distanceForMaxTalk)
            {
                civToTalkTo.SpeakTo();
                civToTalkTo = null;
            }
        }
        else if (toInteract != null)
        {
            moveMarker.enabled = false;
            if (repathTimer <= 0)
            {
                repathTimer = .02f;
                currentPath = Pathfinder.GetStaticPath2D(pd.truePos, toInteract.transform.position);
                if (currentPath == null)
                {
                    Debug.Log("problem pathing");
                    toInteract = null;
                    currentTarg = Vector2.zero;
                    return;
                }
                currentPath.Optimize(6);
                currentTarg = currentPath.NextPoint();
                currentTarg = currentPath.NextPoint();
                if (Physics2D.CircleCast(TruePos(), 7, currentPath.SeeNextPoint() - TruePos(), (currentPath.SeeNextPoint() - TruePos()).magnitude, (int)abilityPrefabs.inst.fullObstMask).collider == null)
                {
                    currentTarg = currentPath.NextPoint();
                }
            }
            // An interactable fires within 16 units and is then cleared so it fires once.
            if (((Vector2)toInteract.transform.position - (Vector2)transform.position).magnitude < 16f)
            {
                toInteract.Activate();
                toInteract = null;
            }
        }
        // Within 0.5 of the path's end the avatar stops. currentTarg is kept, so this branch holds
        // the avatar still until a new path is set.
        if (currentPath != null && (pd.truePos - currentPath.end).magnitude < 0.5f)
        {
            moveMarker.enabled = false;
            pd.running = false;
        }
        else if (currentTarg != Vector2.zero)
        {
            // With defaults, speed is 25 walking and 50 running.
            float amt = moveSpeed;
            if (run)
            {
                amt = moveSpeed * 2f;
            }
            if (run)
            {
                smokeTimer -= Time.deltaTime;
                if(smokeTimer < 0)
                {
                    smokeTimer += Random.Range(0.08f, 0.13f);
                    Instantiate(abilityPrefabs.inst.kickSmoke, tools.RoundVector(TruePos(), transform.position.z + 0.5f), abilityPrefabs.inst.kickSmoke.transform.rotation);
                }
            }
            // Steps toward the waypoint by at most speed*dt and never past it.
            Vector2 temp = Vector2.MoveTowards(pd.truePos, currentTarg, Time.deltaTime * amt);
            pd.running = true;

            if (temp.x > pd.truePos.x)
            {
                pd.facingLeft = false;
            }
            else if (temp.x < pd.truePos.x)
            {
                pd.facingLeft = true;
            }

            if (temp.y > pd.truePos.y)
            {
                pd.facingUp = true;
            }
            else if (temp.y < pd.truePos.y)
            {
                pd.facingUp = false;
            }

            pd.truePos = temp;
            // Within 1 unit of the waypoint: without a path the move ends; otherwise the avatar
            // advances two waypoints with the same clearance skip used when pathing.
            if ((pd.truePos - currentTarg).magnitude < 1)
            {
                if (currentPath == null)
                {
                    currentTarg = Vector2.zero;
                    pd.running = false;
                    moveMarker.enabled = false;
                }
                else
                {
                    currentTarg = currentPath.NextPoint();
                    currentTarg = currentPath.NextPoint();
                    if (Physics2D.CircleCast(TruePos(), 7, currentPath.SeeNextPoint() - TruePos(), (currentPath.SeeNextPoint() - TruePos()).magnitude, (int)abilityPrefabs.inst.fullObstMask).collider == null)
                    {
                        currentTarg = currentPath.NextPoint();
                    }
                }
            }
        }
        else
        {
            moveMarker.enabled = false;
            pd.running = false;
        }
	}
    
    private bool jj;
    void LateUpdate()
    {
        if(fgm.cutscene)
        {
            currentTarg = Vector2.zero;
        }
        if(loadingScreen.isLoading)
        {
            currentTarg = Vector2.zero;
        }
        // Copies the drawer position to the transform once all Update movement is done.
        transform.position = tools.RoundVector(pd.truePos, 0.01f * pd.truePos.y);
        // jj is set by the GoTo methods and consumed here, flashing the mouse-over highlight once
        // per command.
        if(jj)
        {
            jj = false;
            if(peacefulMouseOver.inst != null)
            {
                peacefulMouseOver.inst.Flash();
            }
        }
        CheckForShroud();
    }

    public bool CheckForShroud()
    {
        // Linecast across the diagonal of a 2x2 box centred on the avatar, against the shroud
        // mask. Every foliage hit is touched, and any hit makes the result true.
        RaycastHit2D[] rays = Physics2D.LinecastAll(pd.truePos + Vector2.one, pd.truePos - Vector2.one, (int)abilityPrefabs.inst.shroudMask);
        bool ok = false;
        for (int i = 0; i < rays.Length; i++)
        {
            //got something
            if (rays[i].collider != null)
            {
                if(rays[i].collider.GetComponent<foliage>() != null)
                {
                    rays[i].collider.GetComponent<foliage>().Touch();
                }
                ok = true;
            }
        }
        
        return ok;
    }

    /// <summary>
    /// Each GoTo method sets its target, plays the interact sound and flags a highlight flash.
    /// GoToDoor leaves toInteract set, but Update checks the door branch first.
    /// </summary>
    public void GoToCivilian(civilian c)
    {
        jj = true;
        civToTalkTo = c;
        soundPlayer.PlayFromResources("interact", 1, 1);
        doorToGo = null;
        toInteract = null;
    }

    public void GoToDoor(peacefulDoor pd)
    {
        jj = true;
        doorToGo = pd;
        soundPlayer.PlayFromResources("interact", 1, 1);
        civToTalkTo = null;
    }

    public void GoToInteract(peacefulInteractable pi)
    {
        jj = true;
        doorToGo = null;
        civToTalkTo = null;
        toInteract = pi;
        soundPlayer.PlayFromResources("interact", 1, 1);
    }

    /// <summary>
    /// Clears every target and the path, so Update idles until new input arrives.
    /// </summary>
    public void Stop()
    {
        jj = false;
        doorToGo = null;
        toInteract = null;
        civToTalkTo = null;
        currentPath = null;
        pd.running = false;
        currentTarg = Vector2.zero;
    }
}
