/*
 * Drives the free-movement player avatar in peaceful areas, along with its interact prompt. Update
 * turns mouse, keyboard or joystick input into a target velocity and eases the stored velocity
 * toward it. FixedUpdate then moves a separate physics body by that velocity so colliders block
 * it, and LateUpdate copies the body's position to the peaceDrawer for display. A coroutine
 * started in Start polls the interactable list every frame, parks the interact button over the
 * nearest object and triggers that object on a click or the PeaceUse button. The static inst
 * points at the live instance, so doors reach it without holding a reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class peacefulAvatar : manRef
{
    public static peacefulAvatar inst;
    /// <summary>
    /// Physics proxy spawned in Awake. Its position is the avatar's real position, read by TruePos
    /// and handed to the drawer each LateUpdate.
    /// </summary>
    private Rigidbody2D physSim;
    /// <summary>
    /// Last position sent to the physics body. The mouse heading in Update is measured from this
    /// value.
    /// </summary>
    private Vector2 truePos;
    private float moveSpeed = 50;
    private Vector2 velocity = Vector2.zero;
    private peaceDrawer drawer;

    private bool running;
    /// <summary>
    /// Walking speed, doubled while running. This matches the doubling of the target velocity in
    /// Update.
    /// </summary>
    public float Speed()
    {
        if(running)
        {
            return moveSpeed * 2;
        }
        return moveSpeed;
    }

    public Vector2 TruePos()
    {
        return physSim.position;
    }

    void Awake()
    {
        inst = this;
        truePos = transform.position;
        // The avatar moves by steering this body rather than its own transform, so collision comes
        // from the proxy's circle of radius 4.
        physSim = tools.CreateFromResources("unitDragSimulator").GetComponent<Rigidbody2D>();
        physSim.GetComponent<CircleCollider2D>().radius = 4;
        physSim.transform.position = transform.position;
        drawer = GetComponent<peaceDrawer>();
    }

    void Start()
    {
        DoStart();
        StartCoroutine(InteractRtn());
    }

    private bool interacting;

    private List<MonoBehaviour> interactablesInScene;
    private InteractButton ib;

    public bool InteractButtonIsHighlighting()
    {
        // True only while the button is attached to an object and shown. Hiding the button sets
        // active to false but leaves parent set, so both checks are needed.
        return ib.parent != null && ib.active;
    }

    private IEnumerator InteractRtn()
    {
        // Runs for the object's lifetime from Start. Each yield return 1 waits one frame, so the
        // loop polls once per frame.
        ib = tools.CreateFromResources("InteractButton").GetComponent<InteractButton>();
        GameObject ig = ib.gameObject;
        ib.active = false;
        RefreshInteractables();

        float maxDistToInteract = 30;

        while(true)
        {
            yield return 1;
            // Menus, cutscenes and dialogue hide the prompt and skip all interaction until they
            // end.
            if(!AllowedToMove() || fgm.CutsceneOrMenu())
            {
                ib.active = false;
                continue;
            }
            ig.SetActive(true);
            MonoBehaviour m = FindClosestInteractable(maxDistToInteract);
            if(m != null)
            {
                ig.transform.position = m.transform.position;
                // Only a change of target plays the flick and records the new parent, so the flick
                // fires once per switch rather than every frame.
                if (ib.parent != m.gameObject)
                {
                    ib.FlickDownward();
                    ib.parent = m.gameObject;
                }

                if (!ig.activeSelf)
                {
                    ib.ResetColors();
                }
                ib.active = true;
                if (m is civilian)
                {
                    ib.SetText("Talk");
                    if (ib.Clicked() || Input.GetButtonDown("PeaceUse"))
                    {
                        // The conversation starts one frame after the press, with the button
                        // colours reset first.
                        yield return 1;
                        ib.ResetColors();
                        ((civilian)m).SpeakTo();
                        soundPlayer.PlayFromResources("interact", 1, 1);
                    }
                }
                else if (m is peacefulDoor)
                {
                    ib.SetText("Enter");
                    string s = ((peacefulDoor)m).overrideButtonText;
                    // Door text replaces Enter only when it is longer than one character, so the
                    // default empty string keeps Enter.
                    if (s != null && s.Length > 1)
                    {
                        ib.SetText(s);
                    }
                    if (ib.Clicked() || Input.GetButtonDown("PeaceUse"))
                    {
                        ((peacefulDoor)m).Activate();
                        yield return 1;
                    }
                }
                else if (m is peacefulInteractable)
                {
                    ib.SetText("Use");
                    if (ib.Clicked() || Input.GetButtonDown("PeaceUse"))
                    {
                        ((peacefulInteractable)m).Activate();
                        soundPlayer.PlayFromResources("interact", 1, 1);
                        yield return 1;
                    }
                }
            }
            else
            {
                ib.active = false;
            }
        }
    }

    /// <summary>
    /// Linear scan that returns the nearest usable interactable, or null. It skips destroyed
    /// entries, disabled or inactive objects, and civilians spoken to less than 0.6 s ago. An
    /// object qualifies if the avatar's point lies inside its collider or its centre is closer than
    /// maxDist, so a large collider can qualify beyond 30 units. Among qualifying objects the
    /// smallest centre distance wins: a door at 10 beats a civilian at 20. The starting closestDist
    /// of -1 is never compared, because the first candidate is taken through the null check.
    /// </summary>
    private MonoBehaviour FindClosestInteractable(float maxDist)
    {
        float closestDist = -1;
        MonoBehaviour closest = null;
        for(int i = 0; i < interactablesInScene.Count; i++)
        {
            MonoBehaviour m = interactablesInScene[i];
            if(m == null)
            {
                continue;
            }
            if(!m.enabled || !m.gameObject.activeInHierarchy)
            {
                continue;
            }
            if(m is civilian && ((civilian)m).timeSinceTalk < 0.6f)
            {
                continue;
            }
            Collider2D c = m.GetComponent<Collider2D>();
            float dist = Vector2.Distance(transform.position, m.transform.position);
            if((c != null && c.OverlapPoint(transform.position)) || dist < maxDist)
            {
                if(closest == null || closestDist > dist)
                {
                    closest = m;
                    closestDist = dist;
                }
            }
        }
        return closest;
    }

    /// <summary>
    /// Rebuilds the list from scratch. FindObjectsOfType returns only active objects, which is why
    /// doors call this from their OnEnable to be included once enabled.
    /// </summary>
    public void RefreshInteractables()
    {
        interactablesInScene = new List<MonoBehaviour>();
        interactablesInScene.AddRange(FindObjectsOfType<civilian>());
        interactablesInScene.AddRange(FindObjectsOfType<peacefulDoor>());
        interactablesInScene.AddRange(FindObjectsOfType<peacefulInteractable>());
    }

    /// <summary>
    /// Unity runs OnEnable after Awake, so physSim already exists for TruePos here. The camera is
    /// snapped onto the avatar instead of eased.
    /// </summary>
    void OnEnable()
    {
        inst = this;
        drawer = GetComponent<peaceDrawer>();
        if (cam == null)
        {
            cam = Camera.main.GetComponent<camSnapper>();
        }
        cam.truePos = TruePos();
    }

    /// <summary>
    /// Teleports the display transform and the physics proxy together. The new truePos also becomes
    /// the origin for the next mouse heading.
    /// </summary>
    public void SetTruePos(Vector2 pos)
    {
        truePos = pos;
        transform.position = tools.RoundVector(truePos, 0.01f * truePos.y);
        if (physSim != null)
        {
            physSim.transform.position = transform.position;
        }
    }
    public camSnapper cam;

    float doubleClickTimer;
    float smokeTimer;
    bool tryingToMove;
    float hoverTimer;
    void Update()
    {
        // hoverTimer stays positive for 0.3 s after the menu button was last hovered, and
        // click-to-move below is blocked until it drops under zero.
        hoverTimer -= Time.deltaTime;
        if(menuButton.Hovering())
        {
            hoverTimer = 0.3f;
        }
        ReticleUpdate();
        Debug.Log(AllowedToMove());
        tryingToMove = false;
        if (!fgm.CutsceneOrMenu())
        {
            if (!civilianDialogueBox.Active())
            {
                // A step size proportional to the remaining gap gives an eased follow: at 30 units
                // away and 60 fps, the camera moves 1.5 units this frame.
                cam.truePos = Vector2.MoveTowards(cam.truePos, TruePos(), (TruePos() - cam.truePos).magnitude * Time.deltaTime * 3);
            }
            else
            {
                // During dialogue the camera eases toward the speaking civilian instead of the
                // avatar.
                Vector2 camTarg = civilianDialogueBox.currentCivilian.transform.position;
                cam.truePos = Vector2.MoveTowards(cam.truePos, camTarg, (camTarg - cam.truePos).magnitude * Time.deltaTime * 3);
            }
        }
        if (systemMenu.active || fgm.CutsceneOrMenu() || civilianDialogueBox.Active())
        {
            drawer.running = false;
            // Velocity decays instead of stopping at once: at 60 fps each frame removes about a
            // third of what is left, and facing is left unchanged.
            velocity = Vector2.Lerp(velocity, Vector2.zero, Time.deltaTime * 20);
            return;
        }
        doubleClickTimer -= Time.deltaTime;
        if (FInput.GetMouseButtonDown(0))
        {
            if (doubleClickTimer > 0)
            {
                running = true;
            }
            else
            {
                doubleClickTimer = 0.45f;
            }
        }
        Debug.Log("moving...");
        Vector2 targV = Vector2.zero;
        if ((FInput.GetMouseButton(0) || FInput.GetMouseButtonDown(0)) && !JoystickSupport.ACTIVE && hoverTimer < 0)
        {
            tryingToMove = true;
            // Mouse movement heads from truePos toward the cursor's world point at walking speed,
            // whatever the distance to the cursor.
            Vector2 mp = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
            targV = (mp - truePos).normalized * moveSpeed;
        }
        else
        {
            targV = new Vector2(Input.GetAxis("ArrowHorizontal"), Input.GetAxis("ArrowVertical"));
            targV += new Vector2(Input.GetAxis("PeaceHorizontal"), Input.GetAxis("PeaceVertical"));

            // Joystick dead zone of 0.4, with the rest of the range rescaled to 0..1: a stick
            // pushed to 0.7 contributes 0.5.
            Vector2 joyStickV = JoystickSupport.LeftStick(0.4f);
            if (joyStickV.magnitude < 0.4f)
            {
                joyStickV = Vector2.zero;
            }
            else
            {
                joyStickV = joyStickV.normalized * (joyStickV.magnitude - 0.4f) / 0.6f;
            }

            targV += joyStickV;
            // The summed input is normalised, so combined keys and stick never exceed moveSpeed.
            // When there is no input, the zero vector stays zero.
            targV = targV.normalized * moveSpeed;
        }
        if (Input.GetButton("PeaceRun") || Input.GetButton("Joy B") || Input.GetButton("Joy LClick"))
        {
            running = true;
        }
        else
        {
            running = false;
        }

        // A target below 1 counts as no input, which also cancels running.
        if(targV.magnitude < 1)
        {
            running = false;
        }
        else
        {
            tryingToMove = true;
        }

        if(running)
        {
            smokeTimer -= Time.deltaTime;
            if(smokeTimer < 0)
            {
                // Smoke puffs spawn every 0.08 to 0.13 s while running. Adding to the timer rather
                // than resetting it keeps the average rate when a frame overshoots.
                smokeTimer += Random.Range(0.08f, 0.13f);
                Instantiate(abilityPrefabs.inst.kickSmoke, tools.RoundVector(TruePos(), transform.position.z + 0.5f), abilityPrefabs.inst.kickSmoke.transform.rotation);
            }
            // With the default moveSpeed of 50, the running target is 100.
            targV *= 2;
        }

        // Eases toward the target at dt*12, about a fifth per frame at 60 fps. Tiny values are
        // then snapped to zero so the avatar comes to a full stop.
        velocity = Vector2.Lerp(velocity, targV, Time.deltaTime * 12);
        if (velocity.magnitude < 1 && targV.magnitude < 1)
        {
            velocity = Vector2.zero;
        }

        if (velocity.magnitude > 3 || tryingToMove)
        {
            drawer.running = true;
            // Facing changes only on a nonzero component, so purely vertical motion keeps the last
            // left/right facing, and vice versa.
            if (velocity.x > 0)
            {
                drawer.facingLeft = false;
            }
            else if (velocity.x < 0)
            {
                drawer.facingLeft = true;
            }

            if (velocity.y > 0)
            {
                drawer.facingUp = true;
            }
            else if (velocity.y < 0)
            {
                drawer.facingUp = false;
            }
        }
        else
        {
            drawer.running = false;
        }

    }

    private abilityReticle reticle;
    /// <summary>
    /// Creates the reticle on first use and then places it ahead along the velocity at 14 + 14 *
    /// speed/moveSpeed. That is 28 units at walking speed and 42 when running.
    /// </summary>
    private void ReticleUpdate()
    {
        if(reticle == null)
        {
            GameObject g = tools.CreateFromResources("dotsToReticle2");
            reticle = g.GetComponent<abilityReticle>();
            reticle.parent = this;
            reticle.parentDisp = new Vector2(0, 8);
        }
        if(velocity.magnitude > moveSpeed * 0.8f || tryingToMove)
        {
            reticle.transform.position = (Vector2)transform.position + velocity.normalized * (14 + 14 * (velocity.magnitude / moveSpeed));
            reticle.gameObject.SetActive(true);
        }
        else
        {
            reticle.gameObject.SetActive(false);
        }
    }

    bool AllowedToMove()
    {
        return !systemMenu.active && !fgm.CutsceneOrMenu() && !civilianDialogueBox.Active();
    }

    void FixedUpdate()
    {
        // Moves the proxy by one step of velocity scaled by unit.fdt(). MovePosition lets the
        // physics engine stop the body at colliders.
        truePos = physSim.position + (velocity * unit.fdt());
        physSim.MovePosition(truePos);
    }

    private void LateUpdate()
    {
        // The drawing follows the proxy after physics has run for this frame.
        drawer.truePos = physSim.position;
    }

    public bool RunningFast()
    {
        return running;
    }

    /// <summary>
    /// Clears velocity only. The next Update rebuilds it from whatever input is still held.
    /// </summary>
    public void Stop()
    {
        velocity = Vector2.zero;
    }
}
