/*
 * Builds and animates a layered sprite figure for a character under a child "drawBody" transform.
 * Generate finds the man reference through a manRef or peacefulAvatar component and creates
 * shadow, weapon, body, legs, skin, hair and head objects; Update retries it until legs exist.
 * Each normal Update derives a state from 0 to 3 from running and facing, advances the walk frame
 * timer, and then SetDisplacement moves head, hair, weapon and body to bob with that frame. Fire
 * switches to a short attack pose until fireTimer runs out, HitFlash blinks the figure by scaling
 * drawBody to zero, and LateUpdate places the transform from truePos.
 */
using UnityEngine;

public class peaceDrawer : CharDrawer 
{
    public man selfMan;
    public bool noWeapon = true;
    public bool preset;
    public bool stealthed;
    public int team;
    public GameObject skin, body, hair, head, wep;
    public GameObject shield;
    public GameObject shadow;
    public SpriteRenderer legs;
    public Transform drawBody;
    public float animScale = 1f;
    /// <summary>
    /// Set once Generate has built the parts; Update clears it again while legs is still null, so
    /// building is retried on the next frame.
    /// </summary>
    private bool generated;
    /// <summary>
    /// Seconds per walk frame, halved while the avatar runs fast: 0.3 gives 0.3 s per frame walking
    /// and 0.15 s running.
    /// </summary>
    public float runFrameTime = 0.3f;

    /// <summary>
    /// Local offset of drawBody from the root; the shadow is placed one unit below this and 2
    /// further in z.
    /// </summary>
    private Vector2 displace = new Vector2(0,7);
    public float drawBodyHeight = 7f;

    private int currentFrame;
    private float timer;
    private float flickerTimer;
    private float arrowHitTimer;

    /// <summary>
    /// Remaining blink cycles for FlashUpdate; -2 marks the state after the final Visible(true), so
    /// FlashUpdate does nothing until HitFlash sets it again.
    /// </summary>
    private int flashes;
    /// <summary>
    /// Countdown within one 0.15 s blink cycle; the figure is hidden while this is below 0.07.
    /// </summary>
    private float hitFlash = 0.2f;


    /// <summary>
    /// 0 idle facing down, 1 idle facing up, 2 walk facing down, 3 walk facing up, as set by
    /// GetState.
    /// </summary>
    public int currentState;
    /// <summary>
    /// The state from the previous normal Update, so walk sprites can be set on the first frame of
    /// a walk state instead of waiting for the timer.
    /// </summary>
    private int prevState;
    public bool beingKnocked;
    public bool stopDisplacing;
    public bool crouched;
    private int fireDirection;
    /// <summary>
    /// -1 means no attack pose; Fire sets it to 0 and Update shows the attack branch until
    /// fireTimer drops below zero.
    /// </summary>
    private int fireFrame = -1;
    private float fireTimer;
    public int overrideWeapon = -1;
    public bool dontSetWeapon;
    /// <summary>
    /// truePos as of the previous LateUpdate, compared there to detect movement.
    /// </summary>
    private Vector2 prevPos;
    /// <summary>
    /// When set, Update builds the parts and runs one full pass so the figure gets its sprites and
    /// offsets, then returns early on every later frame.
    /// </summary>
    public bool unmoving;
    private bool firstUpdate=true;

    private bool runFast;
    
    private void Start()
    {
        stopDisplacing = false;
        // Seeds truePos from the placed position, so the first LateUpdate places the object where
        // it already is.
        truePos = transform.position;
    }

    /// <summary>
    /// Starts num+1 blink cycles of 0.15 s through FlashUpdate, and also asks flashManager to flash
    /// each direct child renderer of drawBody; before Generate has run, only the counters are set.
    /// </summary>
    public void HitFlash(int num)
    {
        flashes = num;
        hitFlash = 0.15f;

        if(drawBody==null)
        {
            return;
        }

        // Iterating a Transform visits direct children only, so skin, which sits under body, is
        // not passed to flashManager here.
        foreach(Transform drawPart in drawBody)
        {
            if(drawPart.GetComponent<SpriteRenderer>()!=null)
            {
                flashManager.StartFlash(drawPart.GetComponent<SpriteRenderer>(),3,0.05f,0.05f);
            }
        }
    }

    public void StopFlashing()
    {
        flashes = 0;
    }

    /// <summary>
    /// Each cycle hitFlash counts down from 0.15: visible above 0.07, hidden below it, and when it
    /// passes zero it refills by 0.15 and one flash is used. HitFlash(2) runs cycles ending with
    /// flashes at 1, 0 and -1, so three blinks, then the else branch shows the figure and parks
    /// flashes at -2.
    /// </summary>
    void FlashUpdate()
    {
        if(flashes>=0)
        {
            hitFlash -= unit.dt();
            if(hitFlash<0.07)
            {
                Visible(false);
            }
            else
            {
                Visible(true);
            }

            if(hitFlash<0)
            {
                hitFlash += 0.15f;
                flashes-=1;
            }
        }
        else if(flashes>-2)
        {
            Visible(true);
            flashes = -2;
        }
    }

    void Update()
    {
        // Static figures still need one full pass to get initial sprites and offsets, so they
        // return early only after firstUpdate has been cleared.
        if(unmoving)
        {
            if(!generated)
            {
                Generate();
                generated = true;
            }

            if(!firstUpdate)
            {
                return;
            }
        }
        firstUpdate=false;

        // Read every frame so a change in running speed halves or restores the walk frame time at
        // the next frame change.
        if(GetComponent<peacefulAvatar>()!=null)
        {
            runFast = GetComponent<peacefulAvatar>().RunningFast();
        }

        GetState();

        // fireFrame of -1 selects the idle and walk branch; any other value shows the attack pose
        // instead.
        if(fireFrame==-1)
        {
            //Idle & Walk animation, don't show during attack (has own animation for that)
            if(!generated)
            {
                Generate();
                generated = true;
            }

            // Generate bails out when no man reference is found yet; clearing generated makes the
            // next frame try again, and a static figure keeps its full first update for then.
            if(legs==null)
            {
                generated = false;
                firstUpdate = true;
                return;
            }

            // Crouching lowers drawBody by 2 and raises legs by 2 inside it, so the legs end at
            // the same height as when standing while everything else sinks by 2.
            if(crouched)
            {
                legs.transform.localPosition = new Vector3(0f,2,0.0012f);
                drawBody.transform.localPosition = tools.RoundVector(new Vector2(0f,drawBodyHeight),0)+new Vector3(0,-2,0);
            }
            else
            {
                legs.transform.localPosition = new Vector3(0f,0,0.0012f);
                drawBody.transform.localPosition = tools.RoundVector(new Vector2(0f,drawBodyHeight),0);
            }

            // Shown every normal frame; FlashUpdate runs later in the same Update and can hide it
            // again, so blinking still works.
            Visible(true);

            switch(currentState)
            {
                case 0: //Idle, facing down
                body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(0);
                skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(0);
                currentFrame=0;
                break;

                case 1: //Idle, facing up
                body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(1);
                skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(1);
                currentFrame=0;
                break;

                // The timer is scaled by animScale, and each expiry steps the frame 0, 1, 2, 3, 0;
                // walk-down frames use sprite indices 2 to 5. With runFrameTime 0.3 and animScale
                // 1, a full cycle takes 1.2 s, or 0.6 s when running fast.
                case 2: //Walk, facing down
                timer-=unit.dt()*animScale;
                if(timer<0)
                {
                    currentFrame+=1;
                    if(currentFrame>3)
                    {
                        currentFrame =0;
                    }
                    body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(2+currentFrame);
                    skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(2+currentFrame);
                    timer = runFrameTime;

                    if(runFast)
                    {
                        timer = runFrameTime/2;
                    }
                }

                // On the first frame of a walk state the timer may not have expired yet, so the
                // sprites are set right away for the current frame.
                if(prevState!=currentState)
                {
                    body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(2+currentFrame);
                    skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(2+currentFrame);
                }
                break;

                // Walking up uses sprite indices 6 to 9 when the timer expires.
                case 3: //Walk, facing up
                timer-=unit.dt()*animScale;
                if(timer<0)
                {
                    currentFrame+=1;
                    if(currentFrame>3)
                    {
                        currentFrame =0;
                    }
                    body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(6+currentFrame);
                    skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(6+currentFrame);
                    timer = runFrameTime;

                    if(runFast)
                    {
                        timer = runFrameTime/2;
                    }
                }

                if(prevState!=currentState)
                {
                    body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(2+currentFrame);
                    skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(2+currentFrame);
                }
                break;
            }

            // Stored after the switch, so the entry check above fires only on the first frame of a
            // new state.
            prevState = currentState;

            // stopDisplacing lets other code keep its own part offsets; Start resets it to false.
            if(!stopDisplacing)
            {
                SetDisplacement();
            }

            if(stealthed != stealthed)
            {
                stealthed = stealthed;

                if(stealthed)
                {
                    SetOpacity(0.25f);
                }
                else
                {
                    SetOpacity(1f);
                    shadow.GetComponent<Renderer>().enabled = true;
                }
            }

            // While not stealthed, full opacity and the shadow renderer are restored every normal
            // frame, so any other fade is undone on the next frame.
            if(stealthed==false)
            {
                SetOpacity(1f);
                shadow.GetComponent<Renderer>().enabled = true;
            }
        }
        else
        {
            // Attack branch: legs being null means the parts are not built yet. Fire sets
            // fireTimer to 0.2, so the pose for the frame Fire set stays up for about 0.2 s of
            // unit.dt time before the normal animation resumes.
            if(legs!=null)
            {
                FireFrameUpdate(fireFrame);
            }
            fireTimer -= unit.dt();
            if(fireTimer<0)
            {
                fireFrame = -1;
            }
        }


        FlashUpdate();
    }

    /// <summary>
    /// Sets alpha, keeping each color's RGB, on every renderer under drawBody, nested ones
    /// included, such as skin and faded overlays; sprites on layer 25 get a fifth of it, so 0.25
    /// becomes 0.05.
    /// </summary>
    public void SetOpacity(float a)
    {
        foreach(var sprite in drawBody.GetComponentsInChildren<SpriteRenderer>())
            {
                Color prevC = sprite.color;
                sprite.color = new Color(prevC.r,prevC.g,prevC.b,a);

                if(sprite.gameObject.layer==25)
                {
                    sprite.color = new Color(prevC.r,prevC.g,prevC.b,a*0.2f);
                }
            }
    }

    public void GetState()
    {
        // With no man found yet, currentState keeps its previous value.
        if(selfMan==null)
        {
            return;
        }

        // During a cutscene running alone does not pick a walk state; it also needs
        // overrideRunning, which is true when truePos moved during the last LateUpdate, so
        // scripted moves still animate.
        if(running && (!fgm.cutscene || overrideRunning))
        {
            if(facingUp)
            {
                currentState = 3;
            }
            else
            {
                currentState = 2;
            }
        }
        else
        {
            if(facingUp)
            {
                currentState = 1;
            }
            else
            {
                currentState = 0;
            }
        }

    }

    private bool overrideRunning;

    void LateUpdate()
    {   
        // Any change of truePos since the last LateUpdate counts as moving.
        overrideRunning = prevPos!=truePos;
        prevPos = truePos;
        // transform.position is rebuilt from truePos every frame, so moving code must change
        // truePos; a direct write to the transform is overwritten here.
        transform.position = tools.RoundVector(truePos,truePos.y*0.01f);
    }

    /// <summary>
    /// Calls SetDisplacement first so head, hair and weapon offsets follow currentState. Directions
    /// 0 and 1 use archer fire frames from 6 and directions 2 and 3 from 1, offset by the frame,
    /// with the sheet chosen by job type; the bow always uses frames from 2. Direction 2 at frame 0
    /// gives fire sprite 1 and bow sprite 2.
    /// </summary>
    private void FireFrameUpdate(int i)
    {
        //Attack animation
        SetDisplacement();

        switch(fireDirection)
        {
            case 0: //Down
            body.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherFire((int)selfMan.jobType,6+i);
            wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherBow(2+i);
            break;

            case 1: //Left
            body.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherFire((int)selfMan.jobType,6+i);
            wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherBow(2+i);
            break;

            case 2: //Up
            body.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherFire((int)selfMan.jobType,1+i);
            wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherBow(2+i);
            break;

            case 3: //Right
            body.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherFire((int)selfMan.jobType,1+i);
            wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherBow(2+i);
            break;
        }
    }

    /// <summary>
    /// Recomputes the state and moves only the weapon, with the same offsets SetDisplacement uses:
    /// raised by 1 on walk frames 0 and 2, and z of -0.003 facing down and +0.003 facing up.
    /// </summary>
    public void SetJustWeapon()
    {
        GetState();
        switch(currentState)
        {
            case 0: //Idle, facing down
            wep.transform.localPosition = new Vector3(0,0,-0.003f);
            break;

            case 1: //Idle, facing up
            wep.transform.localPosition = new Vector3(0,0,0.003f);
            break;

            case 2: //Walk, facing down
            if(currentFrame==0 || currentFrame==2)
            {
                wep.transform.localPosition = new Vector3(0,1,-0.003f);
            }
            else
            {
                wep.transform.localPosition = new Vector3(0,0,-0.003f);
            }
            break;

            case 3: //Walk, facing up
            if(currentFrame==0 || currentFrame==2)
            {
                wep.transform.localPosition = new Vector3(0,1,0.003f);
            }
            else
            {
                wep.transform.localPosition = new Vector3(0,0,0.003f);
            }
            break;
        }
    }

    /// <summary>
    /// Walk frames 0 and 2 are the raised frames: body and weapon move up 1 and head and hair sit
    /// at extraHeight. Idle and frames 1 and 3 place them one unit lower, so with extraHeight 2 the
    /// head is at y 1 when idle and at y 2 on walk frame 0. Hair and head swap depth sign between
    /// facing down and facing up, which swaps their draw order.
    /// </summary>
    public void SetDisplacement()
    {
        switch(currentState)
        {
            case 0: //Idle, facing down
            hair.transform.localPosition = new Vector3(0,0-1+selfMan.extraHeight,0.002f);
            head.transform.localPosition = new Vector3(0,0-1+selfMan.extraHeight,-0.001f);
            wep.transform.localPosition = new Vector3(0,0,-0.003f);
            break;

            case 1: //Idle, facing up
            hair.transform.localPosition = new Vector3(0,0-1+selfMan.extraHeight,-0.002f);
            head.transform.localPosition = new Vector3(0,0-1+selfMan.extraHeight,0.001f);
            wep.transform.localPosition = new Vector3(0,0,0.003f);
            break;

            case 2: //Walk, facing down
            if(currentFrame==0 || currentFrame==2)
            {
                hair.transform.localPosition = new Vector3(0,0+selfMan.extraHeight,0.002f);
                head.transform.localPosition = new Vector3(0,0+selfMan.extraHeight,-0.001f);
                wep.transform.localPosition = new Vector3(0,1,-0.003f);
            }
            else
            {
                hair.transform.localPosition = new Vector3(0,0-1+selfMan.extraHeight,0.002f);
                head.transform.localPosition = new Vector3(0,0-1+selfMan.extraHeight,-0.001f);
                wep.transform.localPosition = new Vector3(0,0,-0.003f);
            }
            break;

            case 3: //Walk, facing up
            if(currentFrame==0 || currentFrame==2)
            {
                hair.transform.localPosition = new Vector3(0,0,-0.002f);
                head.transform.localPosition = new Vector3(0,selfMan.extraHeight,0.001f);
                wep.transform.localPosition = new Vector3(0,1,0.003f);
            }
            else
            {
                hair.transform.localPosition = new Vector3(0,0-1,-0.002f);
                head.transform.localPosition = new Vector3(0,0-1+selfMan.extraHeight,0.001f);
                wep.transform.localPosition = new Vector3(0,0,0.003f);
            }
            break;
        }

        // Legs get the walk frame in walk states and -1 when idle, with the set chosen by facing
        // and job type.
        if(currentState==2 || currentState==3)
        {
            if(currentFrame==0 || currentFrame==2)
            {
                body.transform.localPosition = new Vector3(0,1,0);
            }
            else
            {
                body.transform.localPosition = new Vector3(0,0,0);
            }

            legs.sprite = spriteRef.GetLegs(currentFrame,facingUp,(int)selfMan.jobType);
        }
        else
        {
            body.transform.localPosition = new Vector3(0,0,0);
            legs.sprite = spriteRef.GetLegs(-1,facingUp,(int)selfMan.jobType);
        }

        if(selfMan!=null)
        {
            // Find looks only at direct children, which is where GenerateFadedSprites puts the
            // head's "fadedSprite"; that overlay is hidden while facing up.
            if(head.transform.Find("fadedSprite")!=null)
            {
                if(facingUp)
                {
                    head.transform.Find("fadedSprite").GetComponent<Renderer>().enabled = false;
                }
                else
                {
                    head.transform.Find("fadedSprite").GetComponent<Renderer>().enabled = true;
                }
            }
        }

        // The body is mirrored when exactly one of facingLeft and facingUp is set: left and down
        // gives -1, left and up gives 1. Hair is mirrored on facingLeft alone.
        if(facingLeft!=facingUp)
        {
            body.transform.localScale = new Vector3(-1,body.transform.localScale.y,body.transform.localScale.z);
        }
        else
        {
            body.transform.localScale = new Vector3(1,body.transform.localScale.y,body.transform.localScale.z);
        }

        if(facingLeft)
        {
            hair.transform.localScale = new Vector3(-1,hair.transform.localScale.y,hair.transform.localScale.z);
        }
        else
        {
            hair.transform.localScale = new Vector3(1,hair.transform.localScale.y,hair.transform.localScale.z);
        }

        // With dontSetWeapon set, the weapon scale is left to other code; otherwise the weapon is
        // mirrored whenever the figure faces up.
        if(!dontSetWeapon) {
        if(facingUp)
        {
            wep.transform.localScale = new Vector3(-1,1,1);
        }
        else
        {
            wep.transform.localScale = new Vector3(1,1,1);
        }}
    }

    /// <summary>
    /// Returns null before a man is found. The man's customFront sprite wins when facing down and
    /// customBack when facing up; otherwise the torso for its job type is used.
    /// </summary>
    private Sprite FetchArmorSprite(int index)
    {
        if(selfMan==null)
        {
            return null;
        }

        if(!facingUp && selfMan.customFront!=null)
        {
            return selfMan.customFront;
        }

        if(facingUp && selfMan.customBack!=null)
        {
            return selfMan.customBack;
        }

        return spriteRef.GetTorso((int)selfMan.jobType,facingUp,0);
    }
    /// <summary>
    /// Always the job-0 torso for the current facing.
    /// </summary>
    private Sprite FetchSkinSprite(int index)
    {
        return spriteRef.GetTorso(0,facingUp,0);
    }

    public void Generate() {
        //Create all the sprites

        if(GetComponent<manRef>()!=null)
            {
                selfMan = GetComponent<manRef>().refMan;
            }
            else if(GetComponent<peacefulAvatar>()!=null)
            {
                selfMan = GetComponent<peacefulAvatar>().refMan;
            }

        if(selfMan==null)
        {
            return;
        }

        // Each call creates a new drawBody and set of parts, which is why callers guard it with
        // the generated flag.
        drawBody = new GameObject("drawBody").transform;
        drawBody.parent = transform;
        drawBody.localPosition = displace;

        // Moving the health bar under drawBody makes it follow the crouch offset and disappear
        // with the zero-scale blinks.
        if(transform.GetComponentInChildren<healthBar>()!=null)
        {
            transform.GetComponentInChildren<healthBar>().transform.parent = drawBody;
        }

        shadow = spriteRef.GetSpriteObject("spriteObject");
        shadow.GetComponent<SpriteRenderer>().sprite = spriteRef.GetShadowSprite();
        shadow.GetComponent<SpriteRenderer>().color = new Color(0f,0f,0f,0.4f);

        // A level-wide shadow sprite and colour replace the default when one is configured.
        if(levelShadows.inst!=null)
            {
                if(levelShadows.inst.manShadow!=null)
                {
                    shadow.GetComponent<SpriteRenderer>().sprite = levelShadows.inst.manShadow;
                    shadow.GetComponent<SpriteRenderer>().color = levelShadows.inst.shadowColor;
                }
            }

        // The shadow hangs off the root, not drawBody, so it neither crouches nor vanishes during
        // blinks.
        shadow.transform.parent = transform;
        shadow.transform.localPosition = displace+new Vector2(0,-1);
        shadow.transform.localPosition += new Vector3(0,0,2);
        shadow.name = "shadow";

        wep = spriteRef.GetSpriteObject("spriteObject");
        if(noWeapon)
        {
            wep.GetComponent<SpriteRenderer>().sprite = null;
        }
        else
        {
            if(overrideWeapon>=0)
            {
                wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetWeapon(selfMan);
            }
            else
            {
                wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetWeapon(selfMan);
            }
        }
        wep.transform.parent = drawBody;
        wep.transform.localPosition = Vector3.zero;

        body = spriteRef.GetSpriteObject("spriteObject");
        body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(0);
        
        // Job type 0 tints the torso with the skin colour.
        if(((int)selfMan.jobType)==0)
        {
            body.GetComponent<SpriteRenderer>().color = selfMan.skinColor;
        }
        body.transform.parent = drawBody;
        body.transform.localPosition = new Vector3(0,0,0);
        body.name = "body";



        legs = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
        legs.color = new Color(0.1f,0.1f,0.1f,1f);
        legs.transform.parent = drawBody;
        legs.transform.localPosition = new Vector3(0,0,0.0012f);
        legs.sprite = spriteRef.GetLegs(-1,false,(int)selfMan.jobType);


        // Skin is a child of body, so it bobs and mirrors with the torso; when the job shows no
        // skin it is hidden by a zero scale rather than removed.
        skin = spriteRef.GetSpriteObject("spriteObject");
        skin.GetComponent<SpriteRenderer>().color = selfMan.skinColor;
        skin.transform.parent = body.transform;
        skin.transform.localPosition = new Vector3(0,0,0.001f);
        if(spriteRef.GetSkinShowing((int)selfMan.jobType))
        {
            skin.GetComponent<SpriteRenderer>().color = selfMan.skinColor;
            skin.GetComponent<SpriteRenderer>().sprite = spriteRef.GetNude(0);
        }
        else
        {
            skin.transform.localScale = Vector3.zero;
        }
        skin.name = "skin";

        hair = spriteRef.GetSpriteObject("spriteObject");
        hair.GetComponent<SpriteRenderer>().sprite = spriteRef.GetHairStyle(selfMan.hairType);
        hair.GetComponent<SpriteRenderer>().color = selfMan.hairColor;
        hair.transform.parent = drawBody;
        hair.transform.localPosition = new Vector3(0,(selfMan.extraHeight),0.002f);
        hair.name = "hair";

        head = spriteRef.GetSpriteObject("spriteObject");
        head.GetComponent<SpriteRenderer>().sprite = spriteRef.GetHeadSprite();
        head.GetComponent<SpriteRenderer>().color = selfMan.skinColor;
        head.transform.parent = drawBody;
        head.transform.localPosition = new Vector3(0,(selfMan.extraHeight),-0.001f);
        head.name = "head";

        generated = true;

        // Parts still on default layer 0 take the figure's layer; only direct children of drawBody
        // are visited.
        foreach(Transform drawPart in drawBody)
        {
            if(drawPart.gameObject.layer==0)
            {
                drawPart.gameObject.layer = this.gameObject.layer;
            }
        }

        // Faded overlays are made only when a prefab for them is set.
        if(spriteRef.inst.fadedSpriteObject!=null)
        {
            GenerateFadedSprites();
        }
    }

    /// <summary>
    /// Adds one "fadedSprite" child to each renderer under drawBody except the skin and layer-16
    /// sprites, linking it back to that renderer. GetComponentsInChildren returns an array before
    /// the loop starts, so the new overlays are not processed again.
    /// </summary>
    public void GenerateFadedSprites()
    {
        foreach(var sprite in drawBody.GetComponentsInChildren<SpriteRenderer>())
        {
            if(sprite!=skin.GetComponent<SpriteRenderer>() && sprite.gameObject.layer!=16)
            {
                GameObject fade = GameObject.Instantiate(spriteRef.inst.fadedSpriteObject);
                fade.name = "fadedSprite";
                fade.transform.parent = sprite.transform;
                fade.transform.localPosition = Vector2.zero;
                fade.GetComponent<fadedUnitSprite>().parent = sprite;
            }
        }
    }

    public void ArrowHit()
    {
        arrowHitTimer = 1f;
    }

    /// <summary>
    /// Hiding scales drawBody to zero, which hides every part and the health bar under it but not
    /// the shadow.
    /// </summary>
    private void Visible(bool b)
    {
        if(!b)
        {
            drawBody.localScale = Vector3.zero;
        }
        else
        {
            drawBody.localScale = new Vector3(1f,1f,1f);
        }
    }



    /// <summary>
    /// Directions 0 and 1 set facingUp and 2 and 3 clear it, and the attack pose starts at frame 0
    /// for 0.2 s.
    /// </summary>
    public void Fire(int direction)
    {
        if(direction==0 ||  direction==1)
        {
            facingUp = true;
        }
        else
        {
            facingUp = false;
        }

        fireDirection = direction;
        fireFrame = 0;
        fireTimer = 0.2f;
    }

    /// <summary>
    /// Puts the walk timer just below zero, so the next walk update advances a frame at once.
    /// </summary>
    public void SetRunInstant()
    {
        timer = -0.0001f;
    }
}
