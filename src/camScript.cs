/*
 * Drives the main orthographic camera: Update turns pan-button drags, two-finger touches,
 * screen-edge hovering, arrow keys, the right stick and the Zoom axis into the inherited truePos
 * and into orthToGo, and LateUpdate writes truePos plus the rumble offset to the transform before
 * camInBounds.Adjust corrects it. Awake fills zooms with pixel-exact orthographic sizes for the
 * current screen height, and the static Zoom, SetZoom, CanZoomIn and CanZoomOut step an index
 * through that table. The static inst is set in Awake, and Zoom, Focus, ZoomScale and ButtonScale
 * dereference it without a null check, so this camera must have awoken before they are called.
 * Rumbles are coroutines that decay rumbleVec linearly, and a weaker rumble cannot replace a
 * stronger running one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class camScript : camSnapper {
    public int desiredZoom = 100;

    public int mobileDesiredZoom = 50;
    public int mainZoom = 0;
    

    public int desiredScale = 1;

    Vector3 panAnchor;
    Vector3 prevPos;

    public bool screenMultiple;
    public int desiredAnchor = 0;

    float prevScreenHeight;

    public int buttonScale;

    ScreenOrientation so;

    public Vector2 desiredPosition;
    Vector2 rumbleVec = Vector2.zero;

    /// <summary>
    /// Depth the camera is placed at in LateUpdate; truePos carries only x and y.
    /// </summary>
    float camZ = -900;
    /// <summary>
    /// Target orthographic size; Update eases the camera's current size toward it.
    /// </summary>
    public float orthToGo = 5;

    /// <summary>
    /// When above zero, FindOrths starts at the first table entry smaller than this value instead
    /// of the middle zoom.
    /// </summary>
    public int overrideDesiredZoom = -1;
    public float orthZoomedIn;

    public float orthZoomMid;
    public float orthZoomedOut;
    public float orthZoomedFarOut;
    public float dialogueZoom;

    /// <summary>
    /// Orthographic sizes ordered from farthest (index 0, largest size) to closest; only the first
    /// numZooms entries are filled.
    /// </summary>
    public float[] zooms;
    public int numZooms = 0;
    public int currentZoom = 0;
    

    Vector2 prevPanMouse = Vector2.zero;
    
    public static camScript inst;

    Camera cam;

    Vector3 mousePosition;
    Vector3 touchPosition;
    Vector3 panMouse;

    /// <summary>
    /// Position written in the previous LateUpdate, before camInBounds.Adjust, used to detect that
    /// the camera has stopped moving.
    /// </summary>
    Vector3 ppp;

    /// <summary>
    /// Countdown that limits the edge-pan sound to one play every 0.2 seconds.
    /// </summary>
    float masT = 0;
    private void Awake()
    {
        so = Screen.orientation;
        inst = this;
        prevScreenHeight = Screen.height;
        cam = GetComponent<Camera>();
        // Integer scale for the screen; for example a height of 1080 gives round(6.97) = 7.
        desiredScale = Mathf.RoundToInt(Screen.height / 155.0f);//169 <-- iPad
        truePos = transform.position;
        GetComponent<Camera>().farClipPlane = 2000;
        foreach (Camera c in GetComponentsInChildren<Camera>())
        {
            c.farClipPlane = 2000;
        }
        // FindOrths reads Screen.height and the inspector values overrideDesiredZoom and mainZoom,
        // and sets the starting orthographic size.
        FindOrths();

        
        

    }
    public void SmoothMove(Vector2 dest, float time)
    {
        StartCoroutine(cutsceneActionReader.moveCamWithParamsStatic(dest, time, 0, null));
    }
    private void Start()
    {
    }
    /// <summary>
    /// The index counts from the farthest zoom and must be below numZooms, since it is used
    /// directly on the table.
    /// </summary>
    public void SetZoom(int fromFarthest)
    {
        inst.currentZoom = fromFarthest;
        inst.orthToGo = inst.zooms[inst.currentZoom];
    }

    /// <summary>
    /// Walks the even divisors i = 2, 4, 6 and so on of Screen.height, so each candidate size j
    /// gives a whole i / 2 screen pixels per world unit, and records each j above 55 until j drops
    /// to 85 or below. For a 1080 pixel screen the table becomes 540, 270, 180, 135, 108, 90,
    /// 77.14, and the far-out, out, mid and in sizes become 270, 180, 108 and 90.
    /// </summary>
    void FindOrths()
    {
        zooms = new float[20];


        numZooms = 0;
        float zoomedFarOut = Screen.height / 2;
        float zoomedOut = Screen.height / 2;
        float zoomMid = Screen.height / 2;
        float zoomedIn = Screen.height / 2;

        currentZoom = 0;
        bool overrideFound = false;
        for (int i = 2; i < 500; i+=2)
        {
            float j = (float)Screen.height / (float)i;
            
           if(j > 55)
            {
                zooms[numZooms] = j;
                numZooms++;
              
            }
            if (j > 200)
            {
                zoomedFarOut = j;
                
            }
            if (j > 150)
            {
                zoomedOut = j;
            }
            if(j > 100)
            {
                zoomMid = j;
                if(overrideDesiredZoom <= 0)
                {
                    // Without an override the start zoom is the last entry above 100, which is
                    // index 4 (size 108) on a 1080 pixel screen.
                    currentZoom = numZooms-1;
                }
            }
            if(j > 85)
            {
                zoomedIn = j;
                
            }
            else
            {
                // Sizes of 85 or less end the walk, but the first of them was already added above
                // as the closest zoom.
                break;
            }
            
            // The override is only checked for sizes above 85 and picks the first one below
            // overrideDesiredZoom; if none qualifies, currentZoom stays 0.
            if(overrideDesiredZoom > 0 && overrideFound == false)
            {
                if(j < overrideDesiredZoom)
                {
                    currentZoom = numZooms - 1;
                    overrideFound = true;
                }
            }

        }
        int cz = currentZoom;
        orthToGo = zooms[currentZoom];
        // Steps mainZoom entries closer from the start zoom, capped by the filled zoom entries.
        for (int i = 0; i < mainZoom; i++)
        {
            // For example cz 4, mainZoom 2 and numZooms 7 end at index 5.
            if(numZooms > cz + i)
            {
                currentZoom = cz + i;
            }
            else
            {
                break;
            }
        }
        
        // The camera snaps to the start size here, so Update's easing only applies to later
        // changes of orthToGo.
        GetComponent<Camera>().orthographicSize = zooms[currentZoom];

         
        orthToGo = zooms[currentZoom];
        orthZoomedFarOut = zoomedFarOut;

        orthZoomMid = zoomMid;
        orthZoomedOut = zoomedOut;
        orthZoomedIn = zoomedIn;

        
    }
    /// <summary>
    /// Finds the largest integer i of at least 1 for which Screen.height / i still exceeds
    /// desiredZoom, using integer division; 1080 pixels with desiredZoom 100 stops at i = 10
    /// because 1080 / 11 = 98.
    /// </summary>
    void Resize()
    {
        int i = 1;
        bool success = false;
        while (!success)
        {
            if (Screen.height / (i + 1) > desiredZoom)
            {
                i++;
            }
            else
            {
                break;
            }
        }
        desiredScale = i;
        phaseButton.RepositionButton();
        
    }
    void ScaleTo(int i)
    {
        // Integer division: the size is Screen.height / i rounded down before it becomes a float.
        GetComponent<Camera>().orthographicSize = Screen.height / i;
    }
    
    public static bool CanZoomOut()
    {
        if(inst == null)
        {
            return false;
        }
        return inst.currentZoom > 0;
    }
    public static bool CanZoomIn()
    {
        if (inst == null)
        {
            return false;
        }
        return inst.currentZoom < (inst.numZooms - 1);
    }
    /// <summary>
    /// Moves one table step, where closer means a higher index and a smaller size, clamped to the
    /// filled range, and returns true only when the result is the farthest zoom. For example, at
    /// index 6 of 7, Zoom(true) stays at 6.
    /// </summary>
    public static bool Zoom(bool closer)
    {
        
        if (closer)
        {
            //zoom closer.
            inst.currentZoom++;
            if (inst.currentZoom >= inst.numZooms)
            {
                inst.currentZoom = inst.numZooms - 1;
            }
        }
        else
        {
            inst.currentZoom--;
            if(inst.currentZoom < 0)
            {
                inst.currentZoom = 0;
            }
        }
        inst.orthToGo = inst.zooms[inst.currentZoom];
        if(inst.currentZoom == 0)
        {
            return true;
        }
        return false;
    }
    public static Vector3 GetMousePos()
    {
        if (inst == null)
        {
            return Vector3.zero;
        }
        return inst.mousePosition;
    }
    /// <summary>
    /// Records the screen-space anchor the drag is measured from, with the touch midpoint replacing
    /// the mouse when two touches are down. prevPos keeps the old truePos as the drag's origin,
    /// then truePos is resynced to the transform.
    /// </summary>
    public void StartPan()
    {
        panning = true;
        panAnchor = FInput.mousePosition;
        panMouse = Vector3.zero;
        if (toucher.TwoDown())
        {
            panAnchor = toucher.TouchMidPoint();
        }
        prevPos = truePos;
        truePos = transform.position;
    }
    public static bool forcePan = false;
    private void Update()
    {
        if (GetComponent<Camera>().orthographicSize != orthToGo)
        {
            // Each frame closes a Time.deltaTime * 18 share of the remaining gap, and all of it
            // once a frame lasts 1/18 second or more.
            GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, orthToGo, Time.deltaTime * 18);
        }
        if (Screen.orientation != so)
        {
            so = Screen.orientation;
        }
        if (prevScreenHeight != Screen.height)
        {
            prevScreenHeight = Screen.height;
        }
        // Cached world-space pointer position returned by GetMousePos.
        mousePosition = GetComponent<Camera>().ScreenToWorldPoint(FInput.mousePosition);
        touchPosition = toucher.TouchMidPoint();
        if (fgm.CutsceneOrMenu())
        {
            panning = false;
        }
        if (!actionPauser.paused)
        {
            if (!manager.cutscene && !manager.MenuOrCutscene() && !fgm.CutsceneOrMenu())
            {
                // A new drag starts when the pan button goes down, or while toucher.TwoDown()
                // holds outside dialogue cutscenes.
                if (!fgm.CutsceneOrMenu() && (Input.GetButtonDown("MousePan") || (toucher.TwoDown() && dialogueScreen.doingCutscene == false && fgm.cutscene == false)))
                {
                    StartPan();
            }
                    else if (MouseAtSidePan() != Vector2.zero)
            {
                // Edge panning moves truePos directly, scaled by unit.dt(), and plays a sound
                // every 0.2 seconds while it lasts.
                prevPos = transform.position;
                truePos += MouseAtSidePan() * unit.dt();
                masT -= Time.deltaTime;
                if (masT < 0)
                {
                    masT += 0.2f;
                    soundPlayer.PlayFromResources("staminaRelease", 0.5f, 1);
                }
            }
            else if (Input.GetAxis("ArrowHorizontal") != 0 || Input.GetAxis("ArrowVertical") != 0 || JoystickSupport.RightStick(0.4f).magnitude > 0)
            {
                prevPos = transform.position;
                // Keys and stick move at 1.5 orthographic sizes per unit of unit.dt(), so the
                // on-screen speed is the same at every zoom.
                truePos += new Vector2(Input.GetAxis("ArrowHorizontal"), Input.GetAxis("ArrowVertical")) * cam.orthographicSize * 1.5f * unit.dt();
                truePos += JoystickSupport.RightStick(0.4f) * cam.orthographicSize * 1.5f * unit.dt();
            }
                // The Zoom axis steps one table entry per frame while it is beyond plus or minus
                // 5.
                if (Input.GetAxis("Zoom") > 5)
                {
                    Zoom(true);
                }
                else if (Input.GetAxis("Zoom") < -5)
                {
                    Zoom(false);
                }
            }
        }
        
        // The pan input has been released: the drag finishes by easing truePos to the last drag
        // target, and panning clears once within 2 world units of it.
        if (!(Input.GetButton("MousePan") || toucher.NumTouches() == 2) && MouseAtSidePan() == Vector2.zero && PanButton.Panning()==false)
        {
            
            if (panning)
            {
                // cam.orthographicSize * 2 / Screen.height converts pixels to world units; at size
                // 135 on a 1080 pixel screen one pixel is 0.25 units, so a 100 pixel drag moves
                // the target 25 units opposite the pointer.
                Vector2 des = prevPos + panMouse * ((cam.orthographicSize * 2) / (Screen.height));
                truePos = Vector2.Lerp(truePos, des, Time.deltaTime * 20);

                if ((truePos - des).magnitude < 2)
                {
                    panning = false;
                }
            }
            
        }
        else
        {
            if (panning)
            {
                if ((Input.GetButton("MousePan") || PanButton.Panning() || toucher.NumTouches() == 2))
                {
                    // Dragging cancels any Focus target.
                    desiredPosition = Vector2.zero;
                    panMouse = panAnchor - FInput.mousePosition;
                    // A sound plays each time the drag has moved more than 125 pixels from where
                    // the last one played.
                    if(Vector2.Distance(panMouse, prevPanMouse) > 125)
                    {
                        prevPanMouse = panMouse;
                        soundPlayer.PlayFromResources("staminaRelease", 0.5f, 1);
                    }
                    if (toucher.NumTouches() == 2)
                    {
                        // Two-finger panning moves the view directly at a fixed 0.2 ratio
                        // instead of the zoom-based ratio.
                        truePos = prevPos + (panAnchor - touchPosition) * 0.2f;
                    }
                    else
                    {
                    Vector2 des = prevPos + (panAnchor - FInput.mousePosition) * ((cam.orthographicSize * 2) / (Screen.height));
                    truePos = Vector2.Lerp(truePos, des, Time.deltaTime * 20);
                }
            }
        }

        }
        // Focus target: a zero vector means none, so the origin itself cannot be focused, and
        // LateUpdate clears the target once the camera stops moving.
        if(desiredPosition != Vector2.zero)
        {
            truePos = Vector2.Lerp(truePos, desiredPosition, unit.dt() * 1);
        }
    }
    /// <summary>
    /// Returns a pan velocity of plus or minus orthographicSize on x when the pointer is in the
    /// outer 2% of the width and on y in the outer 3% of the height, or zero when the Edge Pan
    /// preference is 0 or a drag is in progress. On a 1920 pixel wide screen x is 1 from 1881.6
    /// pixels on.
    /// </summary>
    public Vector2 MouseAtSidePan()
    {
        if (PlayerPrefs.GetInt("Edge Pan", 0) == 0)
        {
            return Vector2.zero;
        }
        if(Input.GetButton("MousePan") || panning)
        {
            return Vector2.zero;
        }
        Vector2 midPoint = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 topLeft = new Vector2(FInput.mousePosition.x, FInput.mousePosition.y);
        
        Vector2 dif = topLeft - midPoint;

        dif *= (2.0f / Screen.height);
        
        if(dif.x > 1)
        {
            dif = new Vector2(1,dif.y);
        }
        if (dif.x < -1)
        {
            dif = new Vector2(-1, dif.y);
        }
        dif *= cam.orthographicSize;
        float speedmult = 1.0f;
        float x = 0;
        float y = 0;
        if (FInput.mousePosition.x >= Screen.width * 0.98f)
        {
            x = 1;
        }
        else if (FInput.mousePosition.x <= Screen.width * 0.02f)
        {
            x = -1;
        }
        if (FInput.mousePosition.y >= Screen.height * 0.97f)
        {
            y = 1;
        }
        else if (FInput.mousePosition.y <= Screen.height *0.03f)
        {
            y = -1;
        }


        return new Vector2(x * cam.orthographicSize * speedmult, y * cam.orthographicSize * speedmult);
    }
    

    private void LateUpdate()
    {
        // Rounds truePos plus rumble through tools.RoundVector at depth camZ and nudges the result
        // by -0.01 on x and y.
        transform.localPosition = tools.RoundVector(truePos + rumbleVec, camZ) + new Vector3(-0.01f, -0.01f, 0);
        if (rumbleVec.magnitude > 0)
        {
            // While rumbling, only truePos is rounded and the rumble offset is added unrounded,
            // without the nudge.
            transform.localPosition = tools.RoundVector(truePos, camZ) + (Vector3)rumbleVec;
        }
        // An unchanged position means a Focus move has stalled or arrived, so the target is
        // dropped.
        if (ppp == transform.position)
        {
            desiredPosition = Vector2.zero;
        }
        ppp = transform.position;
        
        // camInBounds.Adjust runs last so that its correction is what gets rendered.
        GetComponent<camInBounds>().Adjust();
    }

    /// <summary>
    /// Magnitude of the running rumble as it decays; StartRumble compares new requests against it.
    /// </summary>
    float currentRumbleMag = 0;
    Coroutine rumbleRoutine;
    /// <summary>
    /// Ignores a request whose maxMagnitude is not above the current decaying magnitude; otherwise
    /// it replaces the running rumble and sends half the magnitude to uiCam.
    /// </summary>
    public void StartRumble(float maxMagnitude, float duration, float frequency = 30)
    {
        
        if (currentRumbleMag >= maxMagnitude)
        {
            //do not allow lower magnitude rumbles to interrupt exist rumbles.
            return;
        }

        
        if (rumbleRoutine != null)
        {
            StopCoroutine(rumbleRoutine);
        }
        if (uiCam.inst != null)
        {
            uiCam.inst.StartRumble(maxMagnitude / 2.0f, duration, frequency);
        }
        rumbleVec = Vector2.zero;
        rumbleRoutine = StartCoroutine(Rumble(maxMagnitude, duration, frequency));
    }

    public void StopRumble()
    {
        if (rumbleRoutine != null)
        {
            StopCoroutine(rumbleRoutine);
        }
        rumbleVec = Vector2.zero;
    }

    public Vector2 GetRumbleVector()
    {
        return rumbleVec;
    }
    public void SetRumbleVectorRand(float r)
    {
        rumbleVec = Random.insideUnitCircle * r;
    }

    /// <summary>
    /// Magnitude falls linearly from maxMagnitude to 0 over duration, and a new random offset
    /// within that magnitude is drawn every 1/frequency seconds. With 4, 0.25 and 30 it loses 16
    /// per second, is about 2 halfway through, and redraws roughly every 0.033 seconds.
    /// </summary>
    public IEnumerator Rumble(float maxMagnitude, float duration, float frequency)
    {
        rumbleVec = Random.insideUnitCircle * maxMagnitude;
        float minus = maxMagnitude / (duration);
        float mag = maxMagnitude;
        float timer = duration;
        float fTimer = 1 / frequency;

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            fTimer -= Time.deltaTime;
            mag -= minus * Time.deltaTime;
            currentRumbleMag = mag;
            if (mag < 0)
            {
                mag = 0;
            }

            if (fTimer <= 0)
            {
                fTimer = 1.0f / frequency;
                rumbleVec = Random.insideUnitCircle * mag;
            }

            yield return true;
        }
        rumbleVec = Vector2.zero;

        yield break;
    }
    public static void Focus(Vector2 v)
    {
        inst.desiredPosition = v;
    }
    public static int ZoomScale()
    {
        return inst.desiredScale;
    }
    public static float ButtonScale()
    {
        // Smaller of Screen.height / 100 and Screen.width / 100 in integer pixels, with a minimum
        // of 1; a 1920 by 1080 screen gives 10.
        inst.buttonScale = Screen.height / 100;

        if (inst.buttonScale > Screen.width / 100)
        {
            inst.buttonScale = Screen.width/100;
        }

        if (inst.buttonScale > 0)
        {
            return inst.buttonScale;
        }
        return 1;
        
    }
    /// <summary>
    /// Float ratio of ButtonScale to desiredScale, or 1 if it is not positive; a height of 1080
    /// gives 10 / 7, about 1.43.
    /// </summary>
    public static float ButtonZoomDivision()
    {
        if (ButtonScale() / ZoomScale() > 0)
        {
            return ButtonScale() / ZoomScale();
        }
        return 1;
    }
}
