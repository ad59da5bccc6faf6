/*
 * Represents one combatant on the battle map and drives its whole turn cycle. During planning
 * (manager state 0), orders are added to the queue array as 5-unit movement steps or as ability
 * orders. Each one is paid for out of a movement budget of moveSpeed × 5 and stamped with the
 * second of the five-second turn it falls in; DragUpdate, DirectBlipsTo and the PathfindBlips
 * methods build the queue, and blips mark it on screen. Commence switches to acting (state 1),
 * where MoveUpdate walks truePos through the queue and starts abilities at power orders, while
 * DoLateUpdate routes the position through a separate physics rigidbody. PlanningPhase then ticks
 * cooldowns, bleed and stealth, and calls Reset to rebuild the queue from the new home; Damage
 * runs each hit through ability, equipment and status modifiers before Die reports the death to
 * the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class unit : MonoBehaviour {
    public bool active = true;
    public bool mob = false;
    public mobStat mobStats;
    public unitBehavior behavior = null;
    /// <summary>
    /// Source of battleID: DoStart copies it into battleID on first spawn and then increments it,
    /// so each unit spawned since the static was last set gets a distinct ID. Damage also uses
    /// battleID to seed the random direction of the damage indicator.
    /// </summary>
    public static int currentID = 0;
    public man repMan = null;
    public bool noDrawer = false;
    public unitDrawer drawer;
    public int team = 0;
    /// <summary>
    /// health is the current value; totalHealth is the bar's ceiling. After a hit, PlanningPhase
    /// bleeds totalHealth down by one per turn toward health, and Heal clamps to totalHealth, so
    /// healing cannot win back a maximum that has already bled away.
    /// </summary>
    public int health;
    public int totalHealth;
    /// <summary>
    /// Set by Update when the mouse button is released while a power is being aimed, unless
    /// preventMouseClick is set; in that case the deny sound plays instead.
    /// </summary>
    public static bool mouseClick = false;
    public static bool preventMouseClick;
    /// <summary>
    /// Previous frame's stealthed value, used by LateUpdate to detect the frame on which stealth
    /// ends.
    /// </summary>
    bool prevStealthed = false;
    public bool stealthed = false;
    public bool noUnstealthOnHit = false;
    /// <summary>
    /// Counted down once per PlanningPhase; on reaching zero it is clamped to 0 and stealthed is
    /// cleared.
    /// </summary>
    public int turnsToUnstealth = 0;
    public bool blind = false;
    /// <summary>
    /// Position captured at the end of Start, after DoStart has run; PathHome walks back to it.
    /// </summary>
    Vector2 originalHome;
    //invincibilityParameters
    private bool invincible = false;
    private bool incremental = false;
    private bool immortal = false;
    public bool noDrag;
    public bool potentialAlly = false;
    public bool visibleOverride = true;
    public float initialStatusKnockUp = 0f;
    public int turnsDead = 0;
    public unit killer;
    public unit aggroTarget;
    public unit onlyAggro;
    public itemPickup itemDrop;
    ParticleSystem itemDropShine;
    public bool firstSpawn = true;
    float timeSinceFireBurn;
    public bool patrolling;
    public int battleID = -1;
    public baseAI currentAI = null;
    /// <summary>
    /// Abilities queued for the coming turn; FinishAiming and UseAbilityPlan add to it, and Reset
    /// clears it.
    /// </summary>
    List<ability> abilitiesPlanned = new List<ability>();
    public bool usedAbility;
    /// <summary>
    /// Set to true by any unit that runs its movement branch in DoUpdate; nothing in this class
    /// clears it.
    /// </summary>
    static public bool someoneMoving;
    /// <summary>
    /// Cleared at every DoLateUpdate; while it is true, StillMoving reports the unit as still
    /// moving.
    /// </summary>
    private bool justShoved;
    public ability[] powers;
    public ability aimingPower = null;
    public ability usingPower = null;
    public int coolDown = 0;
    /// <summary>
    /// Turns left before each power slot can be used again. On first spawn DoStart replaces this
    /// with a four-slot array, ApplyCooldown adds to it, and PlanningPhase counts it down toward
    /// zero.
    /// </summary>
    public int[] cooldowns = new int[3];
    public LayerMask unitMask = (1 << 9);
    public bool commandable = true;
    /// <summary>
    /// Logical position used for planning and movement. The transform is derived from it in
    /// DoLateUpdate, rounded and with z computed from y.
    /// </summary>
    public Vector2 truePos;
    private Vector2 lastValidTruepos = Vector2.zero;
    public bool facingUp;
    public bool facingLeft = false;
    public float moveSpeed;
    public bool planningPhase;
    /// <summary>
    /// queue[0] is always the starting order at home. queuePoints is the index of the last filled
    /// slot, so a value of 0 means nothing has been ordered beyond the start.
    /// </summary>
    public order[] queue;
    public int queuePoints = 0;
    public bool dragging = false;
    Vector2 home;
    /// <summary>
    /// Movement distance still available this turn. It starts at moveSpeed × 5, and each queued
    /// 5-unit step removes 5.
    /// </summary>
    public float spendingLeft;
    /// <summary>
    /// Seconds of the five-second turn already filled by queued steps. Each 5-unit step adds 25 /
    /// TotalSpending, and running out of budget sets it to exactly 5.
    /// </summary>
    public float timeIntoTurn = 0f;
    public float spent;
    /// <summary>
    /// Offset between the point where the mouse grabbed the unit and truePos. DragUpdate subtracts
    /// it, so the unit keeps the same position relative to the cursor during the drag.
    /// </summary>
    public Vector2 dragDisplace = Vector2.zero;
    public static unit draggingUnit;
    public int elevation = 0;
    public int homeElevation = 0;
    public int initialSpawnElevation = 0;
    public bool moving = false;
    /// <summary>
    /// Set to 2 by Reset and decremented on every DoLateUpdate.
    /// </summary>
    public int reset = 0;
    public bool recovering = false;
    public bool willRecover = false;
    public Vector2 prevPos = Vector2.zero;
    public int prevY = 0, prevX = 0;
    /// <summary>
    /// Index of the queue order being walked during acting. Commence sets it to 0, and MoveUpdate
    /// advances it.
    /// </summary>
    public int currentPoint;
    public statusEffect status;
    public teamAI commander;
    public bool delayingDamage;
    public float overrideAggroRadius = -1f;
    public healthBar hTag;
    bool firstActingUpdate = false;
    bool ignoreNextPush = false;
    public bool waitingForPathfind = false;
    public bool pathed;
    public float overrideTotalSpending = -1f;
    /// <summary>
    /// Seconds an Auto-mode power is allowed to keep the turn open. Commence sets it to 1,
    /// ActAbilityUpdate drains it by fdt, and StillMoving counts the unit as moving while it is
    /// above zero.
    /// </summary>
    float autoModeBuffer = 1f;
    /// <summary>
    /// Set by Die; the next UpdateCallFromManager deactivates the GameObject, which is what makes
    /// Dead() true for units outside a gateway.
    /// </summary>
    bool dieOnNextUpdate = false;
    /// <summary>
    /// Last whole second that received a numbered time blip. Reset sets it to -1 so that second 0
    /// gets a numbered blip too.
    /// </summary>
    float prevSecond = -1f;
    public GameObject autoRadiusReticle, autoAura;
    ParticleSystem autoAuraCircleParticles;
    public int mpScore = 0;
    public static int allyExp;
    public bool cannonOnly = false;
    public bool noCannon = false;
    public bool cannoneerDeployed = false;
    public battleWeapon currentWeapon;
    public battleAccessory currentAccessory;
    public battleConsumable currentConsumable;

    /// <summary>
    /// Rigidbody created in DoStart and kept inactive during planning. In the acting states,
    /// DoLateUpdate activates it and moves it toward truePos while the unit walks, then reads its
    /// position back once the unit has stopped.
    /// </summary>
    Rigidbody2D physSimRig;
    /// <summary>
    /// Set when the unit spawns in the air; DoLateUpdate makes the landing spot the new home once
    /// knockedUp clears.
    /// </summary>
    bool waitingForLandingToSetHome = false;

    public float initialHeight = -1f;

    /// <summary>
    /// Multiplier applied by dt() and fdt() to all unit time. MAX_MOVE_TIME is the turnTimer value
    /// in seconds after which MoveUpdate stops walking unless a power is in use or the unit is
    /// knocked up.
    /// </summary>
    public static float timeScale = 1f;
    public static readonly float MAX_MOVE_TIME = 6f;
    public Vector2 initialSpawnPosition = Vector2.zero;
    public Vector2 initialStatusVelocity = Vector2.zero;

    public float extraHtagHeight = 0f;

    public int experienceOverride = -1;

    public bool visibleToPlayerThisUpdate = false;
    /// <summary>
    /// Delay for the next spotted icon. Update adds 0.25 each time it schedules one and SpottedIcon
    /// subtracts 0.25, so icons from several units spotting at once appear a quarter second apart.
    /// </summary>
    public static float spotIconQueue = 0f;
    readonly float timeBetweenSpotIcon = 0.25f;

    public bool hasNotSpottedAllies = true;

    /// <summary>
    /// Point the unit moves to check on; Vector2.zero means no investigation, which is what
    /// Investigating() tests.
    /// </summary>
    public Vector2 investigationTarget = Vector2.zero;

    public Vector2 lastVisibleSpot = Vector2.zero;

    public bool dead = false, unkillable = false;

    public Vector2 groupMoveDisplace;


    bool prevConcealed = true;
    /// <summary>
    /// Both are set to the queued ability's bufferTilNextAbility. Each queued 5-unit step subtracts
    /// time from abilityBufferTimer, and TryAiming refuses to aim while it is above zero. With a 1
    /// s buffer and a TotalSpending of 200, each step subtracts 0.125, so eight steps (40 units)
    /// must be queued before the next ability.
    /// </summary>
    public float totalBufferTimer, abilityBufferTimer;

    unitItemManager items;

    smallDialogueBox dialogue;
    float dialogueTimer;

    /// <summary>
    /// Aggro target already acknowledged by Update; a mismatch with aggroTarget triggers the
    /// spotted icon.
    /// </summary>
    unit prevAggro = null;

    public bool overrideToDodge;
    /// <summary>
    /// Set in Commence when health is above 1 and Difficulty allows it. Damage uses it once,
    /// leaving the unit at 1 health instead of letting it die.
    /// </summary>
    private bool lastChanceAvailable;
    /// <summary>
    /// When set, the next Damage call skips the defense subtraction and clears the flag.
    /// </summary>
    public bool defenseCleaved;
    /// <summary>
    /// While in a gateway, a unit with positive health that is not marked dead counts as alive in
    /// Dead() even if its GameObject is inactive.
    /// </summary>
    public bool inGateway;

    public virtual void Awake(){

    }

    /// <summary>
    /// Ability that StayPutWithAutoAbility prepares for the acting phase. Commence or MoveUpdate
    /// starts it and then clears it.
    /// </summary>
    private ability launchImmediately = null;

    /// <summary>
    /// Caps fire damage at one call per second of fdt time. DoUpdate advances the timer, and the
    /// hit passes no attacker, so no aggro or investigation is triggered.
    /// </summary>
    public void AttemptBurn(){
        if (timeSinceFireBurn > 1f) {
            timeSinceFireBurn = 0f;
            Damage(1, null, Vector2.zero, true);
        }
    }
    /// <summary>
    /// Interaction waiting for an async path; WaitingForPathUpdate queues it once the path ends
    /// within the interactable's range.
    /// </summary>
    interact temp = null;

    /// <summary>
    /// Radius of the pulsing auto reticle used by AimAbilityUpdate for powers with a range above
    /// 160. It grows from 24 to 200 at 64 units per second and then restarts.
    /// </summary>
    float pRange = 24f; //for the radialReticle

    /// <summary>
    /// Shared parent object for every order blip; the blip methods create it lazily the first time
    /// it is needed.
    /// </summary>
    static public GameObject blipObject;
    GameObject keyBlip;

    /// <summary>
    /// Order of checks: a unit in a gateway with health and no dead flag is alive; otherwise it is
    /// dead if flagged, or if its GameObject has been deactivated by the dieOnNextUpdate path.
    /// </summary>
    public bool Dead(){
        if (!dead && inGateway && health > 0){
            return false;
        }
        return dead || !gameObject.activeSelf;
    }

    /// <summary>
    /// Runs through Invoke with a delay from spotIconQueue. Passive AI shows nothing. If the
    /// player's team cannot see this unit, only a quieter sound plays; otherwise an icon is
    /// parented 12 units above the unit, pointing from this unit to the aggro target. Both paths
    /// give back their share of the queue delay.
    /// </summary>
    public void SpottedIcon(){
        if (currentAI != null && currentAI.passive)
            return;
        if (!VisibleToTeam(player.Team())){
            soundPlayer.PlayFromResources("sounds/spotted", 0.6f, 1f);
            spotIconQueue -= timeBetweenSpotIcon;
            return;
        }
        GameObject prefab = Resources.Load("spotted!") as GameObject;
        GameObject newIcon = Instantiate(prefab, base.transform.position + new Vector3(0f, 12f, -15f), Quaternion.identity);
        soundPlayer.PlayFromResources("sounds/spotted", 1f, 1f);
        newIcon.transform.parent = base.transform;
        spotIconQueue -= timeBetweenSpotIcon;
        newIcon.GetComponent<spottedIcon>().spotted = aggroTarget;
        newIcon.GetComponent<spottedIcon>().parent = this;
    }    

    /// <summary>
    /// Gives the unit a fresh statusEffect and attaches, finds or creates the drawer. For units
    /// spawned with initialHeight, it sets the body height and arms waitingForLandingToSetHome so
    /// home moves to where the unit lands. It applies the spawn knock-back and knock-up velocities
    /// and reapplies the height after DoStart and after each Generate call. Units flagged noDrawer
    /// have any unitDrawer component removed and get only the status.
    /// </summary>
    public void SetDrawerAndStatus(){
        if (behavior != null){
            behavior.parent = this;
            behavior.StartUp();
        }
        status = new statusEffect();
        status.parent = this;
        if (this.noDrawer){
            if (GetComponent<unitDrawer>() != null){
                Destroy(GetComponent<unitDrawer>());
            }
        }
        else {
            if (drawer == null){
                drawer = GetComponent<unitDrawer>();   
            }
            if (drawer == null){
                drawer = gameObject.AddComponent<unitDrawer>();
            }
            drawer.currentState = 0;
            drawer.self = this;
            drawer.selfMan = repMan;
            drawer.mob = mob;
            drawer.Generate();
            if (initialHeight > 0){
                status.SetDrawBodyY(initialHeight);
                waitingForLandingToSetHome = true;
            }
            status.SetKnockBackVelocity(initialStatusVelocity);
            if (initialStatusKnockUp > 0){
                status.SetKnockUpVelocity(initialStatusKnockUp);
            }
            if (initialHeight > 0){
                SetDrawBodyY(initialHeight);
            }
            drawer.DoStart();
            if (initialHeight > 0){
                SetDrawBodyY(initialHeight);
            }
            drawer.Generate();
            if (initialHeight > 0){
                SetDrawBodyY(initialHeight);
            }
        }
    }

    public void SetStatsToMob(){
        repMan.level = mobStats.level;
        repMan.vitality = mobStats.vitality;
        repMan.strength = mobStats.strength;
        repMan.defense = mobStats.defense;
        repMan.speed = mobStats.speed;
        repMan.range = mobStats.range;
    }

    /// <summary>
    /// Only the two named mob types count as big; Die uses this to pick the larger death explosion
    /// and to skip turning the effect toward the killer.
    /// </summary>
    public bool IsBig(){
        if (mobStats == null) return false;
        string name = mobStats.name;
        return name == "greyKnight" || name == "flameKnight";
    }

    public BoxCollider2D FindHitbox(){
        return transform.Find("hitbox").GetComponent<BoxCollider2D>();
    }
    /// <summary>
    /// Full initialisation runs only while firstSpawn is true, and DoStart clears that flag, so
    /// later calls only re-record originalHome.
    /// </summary>
    public virtual void Start(){
        if (firstSpawn){
            SetDrawerAndStatus();
            DoStart();
        }
        originalHome = transform.position;
    }


    /// <summary>
    /// Restores full health from mob stats or from the represented character, clears every
    /// cooldown, and calls Reset(true) so the queue and position return to home even outside
    /// planning.
    /// </summary>
    public void Revive(){
            status.Reset();
            if (mob){
                health = mobStats.vitality;
                totalHealth = mobStats.vitality;
            }
            else {
                health = repMan.vitality;
                repMan.dead = false;
                totalHealth = health;
            }
            drawer.StopFlashing();
            hTag.UpdateHealth(health);
            coolDown = 0;
            for (int i = 0; i < cooldowns.Length; i ++){
                cooldowns[i] = 0;
            }
            Reset(true);
    }

    /// <summary>
    /// True only when the unit has at least one power and every slot holding a power is still
    /// cooling down. For example, powers in slots 0 and 1 with cooldowns {2, 1} give true; {2, 0}
    /// gives false. A unit with no powers is never disarmed.
    /// </summary>
    public bool Disarmed(){
        bool hasPower = false;
        for (int i = 0; i < powers.Length; i ++){
            if (powers[i] != null){
                hasPower = true;
            }
        }
        if (!hasPower) return false;
        for (int i = 0; i < cooldowns.Length; i ++){
            if (cooldowns[i] <= 0 && powers[i] != null){
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Last order the player or AI has queued; in planning, truePos snaps back to this order's
    /// position.
    /// </summary>
    public order LastQueuePoint(){
        return queue[queuePoints];
    }

    /// <summary>
    /// Team 1 speech goes through SigianLanguage first. The display time grows with length: a
    /// 20-character line stays for 1.25 + 0.25 to 0.5 + 0.8 seconds, about 2.3 to 2.55 s, counted
    /// down in Update once the text has finished appearing.
    /// </summary>
    public void Say(string s){
        if (Sigian()){
            s = SigianLanguage.Process(s);
        }
        dialogue.Say(s);
        dialogueTimer = 1.25f + Random.Range(0.25f, 0.5f) + s.Length * 0.04f;
    }

    public bool Sigian(){
        return team == 1;
    }

    public Vector2 Position(){
        return transform.position;
    }

    /// <summary>
    /// Centre of the drawn body, which differs from Position() while the body is raised by a
    /// knock-up or by elevation.
    /// </summary>
    public Vector2 Center(){
        return drawer.drawBody.transform.position;
    }

    /// <summary>
    /// Per-spawn setup, run from Start on first spawn and also usable on a revived unit. It builds
    /// the item manager, dialogue box, optional drop shine, physics simulator and active-unit
    /// arrow, chooses powers, and recreates equipment from the represented character. Only on first
    /// spawn does it allocate the queue, set health, assign battleID and register with the manager;
    /// noDrawer units return before speed, health tag and vision are set up.
    /// </summary>
    public void DoStart(){
        items = new unitItemManager();
        items.parent = this;
        gameObject.tag = "unit";
        hasNotSpottedAllies = true;

        
        currentWeapon = null;
        currentConsumable = null;
        currentAccessory = null;
        
        dialogue = Instantiate(Resources.Load<GameObject>("smallDialogueBox")).GetComponent<smallDialogueBox>();
        dialogue.Clear();
        dialogue.transform.parent = transform;
        dialogue.transform.localPosition = new Vector3(8f, 20f);

        if (itemDrop != null){
            itemDropShine = Instantiate(Resources.Load<GameObject>("littleShine"), transform.position, Quaternion.identity).GetComponent<ParticleSystem>();
            itemDropShine.transform.parent = GetDrawBody();
            // An item the unit will drop is also equipped on it for the battle, through the same
            // factory used below for the character's gear.
            Equip(getBattleEquipable.GetBattleEquipable(itemDrop.award));
        }
        // The simulator starts inactive; DoLateUpdate activates it once the manager leaves the
        // planning state.
        physSimRig = tools.CreateFromResources("unitPhysSimulator").GetComponent<Rigidbody2D>();
        physSimRig.gameObject.SetActive(false);
        physSimRig.GetComponent<UnitPhysicsSimulator>().parent = this;
        prevY = Mathf.RoundToInt((transform.position.y));
        prevX = Mathf.RoundToInt((transform.position.x));

        GameObject arrow = Instantiate(Resources.Load<GameObject>("activeUnitArrow"));
        arrow.transform.parent = uiCam.UICam().transform;
        arrow.GetComponent<activeUnitArrow>().watching = this;

        // A unit not flagged as a mob is still treated as one whenever its mobStats has a name
        // longer than one character.
        if (!mob && mobStats != null){
            if (mobStats.name.Length > 1){
                mob = true;
            }
        }
        if (mob){
            SetStatsToMob();
            powers = mobStats.powers;
            if (powers == null) powers = new ability[4];

            for (int i = 0; i < powers.Length; i ++){
                // maxAbilities above zero caps the usable slots: with maxAbilities 2, slots 2 and
                // 3 are nulled. A value of 0 leaves every slot in place.
                if (repMan.maxAbilities > 0 && repMan.maxAbilities <= i){
                    powers[i] = null;
                    continue;
                }
                if (powers[i] != null) powers[i].StartUp(this);
            }
        }
        else {
            if (repMan != null){
                powers = repMan.powers;
                // A character with no first power has powers generated from its job before the
                // slots are initialised.
                if (powers == null || powers.Length == 0 || powers[0] == null){
                    repMan.GeneratePowerFromJob();
                    powers = repMan.powers;
                }
                if (powers == null) powers = new ability[4];
                for (int i = 0; i < powers.Length; i ++){
                    if (repMan.maxAbilities > 0 && repMan.maxAbilities <= i){
                        powers[i] = null;
                        continue;
                    }
                    if (powers[i] != null) powers[i].StartUp(this);
                }
            }
            else {
                powers = new ability[0];
            }
        }

        //give them equipment
        if (repMan.currentWeapon != null){
            // Equipment is rebuilt for the battle from the type name of the character's item, so
            // the unit gets a new battle object for each slot instead of the inventory instance.
            currentWeapon = (battleWeapon)getBattleEquipable.GetBattleEquipable(repMan.currentWeapon.GetType().ToString());
            if (currentWeapon != null){
                currentWeapon.Initialize(this);
                currentWeapon.self = this;
            } 
        }
        if (repMan.currentAccessory != null){
            currentAccessory = (battleAccessory)getBattleEquipable.GetBattleEquipable(repMan.currentAccessory.GetType().ToString());
            if (currentAccessory != null){
                currentAccessory.Initialize(this);
                currentAccessory.self = this;
            }
        }
        if (repMan.currentConsumable != null){
            currentConsumable = (battleConsumable)getBattleEquipable.GetBattleEquipable(repMan.currentConsumable.GetType().ToString());
            if (currentConsumable != null){
                currentConsumable.Initialize(this);
                currentConsumable.self = this;
            }
        }
        if (firstSpawn){
            firstSpawn = false;
            // Fixed capacity of 10000 orders; Reset allocates the same size again each planning
            // phase.
            queue = new order[10000];
            if (!noDrawer){
                if (mob){
                    health = mobStats.vitality;
                    totalHealth = health;
                }
                else {
                    health = repMan.vitality;
                    totalHealth = health;
                }
            }
            truePos = transform.position;
            lastVisibleSpot = truePos;
            lastValidTruepos = truePos;
            home = truePos;
            currentAI = GetComponent<baseAI>();
            if (currentAI != null){
                currentAI.self = this;
                currentAI.Initialize();
            }
            homeElevation = elevation;
            // Seeds the queue with the starting order at second 0, which MoveUpdate skips on its
            // first acting frame.
            queue[0] = new order(truePos, null, 0f);
            cooldowns = new int[4];
            battleID = currentID;
            currentID++;
            // Units without a drawer are never added to or revived in the manager's unit list.
            if (!noDrawer) manager.AddUnit(this);

            GameObject aggPointer = Instantiate(Resources.Load("aggroPointer")) as GameObject;
            
            if (drawer == null || drawer.drawBody == null){
                aggPointer.transform.parent = this.transform;
                aggPointer.transform.localPosition = new Vector3(0f, -1f, 10f);
            } 
            else{
                aggPointer.transform.parent = drawer.drawBody;
                aggPointer.transform.localPosition = new Vector3(0f, -8f, 10f);
            }
            aggPointer.GetComponent<aggroPointer>().parent = this;
        }
        else {
            if (!noDrawer) manager.ReportRevived(battleID, this);
        }
        if (noDrawer){
            moveSpeed = 1f;
            prevPos = truePos;
            return;
        }
        // ResetMoveSpeed also sets runFrameTime, but the next line overrides that value for the
        // first turn. For speed 2 it gives 8 / 50 = 0.16, and Reset later changes it back to 6 /
        // moveSpeed.
        ResetMoveSpeed();
        drawer.runFrameTime = 8f / (40f + 5f *repMan.speed);
        spendingLeft = moveSpeed * 5f;
        spent = 0f;
        prevPos = truePos;

        if (!noDrawer){

            hTag = Instantiate(spriteRef.inst.healthTag).GetComponent<healthBar>();
            hTag.totalHealth = health;
            hTag.health = health;
            hTag.transform.parent = transform;
            hTag.transform.localPosition = new Vector3(0f, 14f + extraHtagHeight, 0f);
            
            hTag.col = manager.GetTeamColor(team, commandable, potentialAlly);
            hTag.UpdateHealth(health);
            hTag.parent = this;
        }
        if (repMan != null && !mob){
            // Display name becomes the job name followed by the last name in brackets; a named
            // character overrides this with its upper-cased identifier.
            name = jobNames.JobName(repMan.jobType) + " [" + repMan.lastName + "]";
        }
        if (repMan.currentCharacter != flamChar.None){
            name = repMan.currentCharacter.ToString().ToUpper();
        }
        initialSpawnPosition = truePos;
        initialSpawnElevation = elevation;

        lightingEngine.RequestVisionCircle(this);
    }

    /// <summary>
    /// Player-side speed formula: speed 2 gives 30 + 10 = 40 units per second, which is a budget of
    /// 200 per turn.
    /// </summary>
    void SetBasicMoveSpeed(){
        moveSpeed = 30f + repMan.speed * 5f;
    }

    /// <summary>
    /// Moves the unit to team 0 under player command and adds a named character to the caravan if
    /// it is not already in the party.
    /// </summary>
    public void Recruit(){
        team = 0;
        commandable = true;
        potentialAlly = false;
        if (repMan.currentCharacter != flamChar.None){
            if (!fgm.GetCaravan().HasPartyMember(repMan.currentCharacter)){
                fgm.GetCaravan().AddPartyMember(repMan);
            }
        }
    }

    /// <summary>
    /// Mobs use (speed + 1) × 6.5, so speed 3 gives 26. Others use the basic formula. Either way
    /// the run animation frame time is 6 / moveSpeed, and the turn budget is refilled to moveSpeed
    /// × 5.
    /// </summary>
    public void ResetMoveSpeed(){
        if (mob){
            moveSpeed = (mobStats.speed + 1) * 6.5f;
            drawer.runFrameTime = 6f / moveSpeed;
        }
        else {
            SetBasicMoveSpeed();
            drawer.runFrameTime = 6f / moveSpeed;
        }

        
        spendingLeft = moveSpeed * 5f;
        spent = 0f;

    }

    /// <summary>
    /// Units are expected to be root objects; a parented unit is detached with a warning on its
    /// next Update.
    /// </summary>
    void CheckForIssues(){
        if (transform.root != transform){
            Debug.LogWarning("Warning: Units should always be the root of their own transforms. Do not parent units to other objects.");
            transform.parent = null;
        }
    }

    //Below functions are wrappers for handling whether or not a unit is active

    public virtual void Update(){
        CheckForIssues();
        // When the dialogue text has finished appearing and the timer from Say runs out, the box
        // is cleared by saying an empty string.
        if (dialogue.textReader.done){
            if (dialogueTimer > 0){
                dialogueTimer -= Time.deltaTime;
                if (dialogueTimer <= 0){
                    Say(string.Empty);
                }
            }
        }
        
        // A new aggro target is acknowledged only during planning or acting, outside menus,
        // cutscenes and loading; otherwise prevAggro keeps its old value and the check repeats
        // next frame. The icon is shown only when going from no target to one while not
        // investigating.
        if (prevAggro != aggroTarget){

            if (manager.GetCurrentState() == 0 || manager.GetCurrentState() == 1){

                if (!preparationsMenu.preparing && !fgm.cutscene && !loadingScreen.isLoading){
                    if (prevAggro == null && investigationTarget == Vector2.zero){
                            Invoke("SpottedIcon", spotIconQueue);
                        spotIconQueue += timeBetweenSpotIcon;
                    }
                    
                    prevAggro = aggroTarget;
                }
            }
        }
        // onlyAggro forces the aggro target every frame, overriding anything the AI or damage
        // sets.
        if (onlyAggro != null){
            aggroTarget = onlyAggro;
        }
        for (int i = 0; i < powers.Length; i ++){
            if (powers[i] != null){
                powers[i].ReticleUpdate();
            }
        }
        if (aimingPower != null){
            if (FInput.GetMouseButtonUp(0)){
            if (!preventMouseClick){
                mouseClick = true;
            }
            else{
                soundPlayer.PlayFromResources("sounds/deny", 1f, 1f);
            }
        }
        }
    }

    /// <summary>
    /// Inactive units skip the per-frame update and have both their own collider and their hitbox
    /// child's collider disabled. A death scheduled by Die is carried out here by deactivating the
    /// GameObject one call later.
    /// </summary>
    public void UpdateCallFromManager(){
        if (active){
            DoUpdate();
            transform.Find("hitbox").GetComponent<Collider2D>().enabled = true;
            GetComponent<Collider2D>().enabled = true;
        }
        else {
            transform.Find("hitbox").GetComponent<Collider2D>().enabled = false;
            GetComponent<Collider2D>().enabled = false;
        }
        if (dieOnNextUpdate){
            gameObject.SetActive(false);
            dieOnNextUpdate = false;
            return;
        }
    }



    /// <summary>
    /// Planning-state frames run the AI's planning step, and acting-state frames run its acting
    /// step.
    /// </summary>
    void AIUpdate(){
        if (manager.GetCurrentState() == 0){
            if (currentAI != null){
                currentAI.PlanUpdate();
            }
        }
        if (manager.GetCurrentState() == 1){
            if (currentAI != null){
                currentAI.ActUpdate();
            }
        }
    }

    /// <summary>
    /// Outside planning, the physics body's position becomes truePos before this frame's movement
    /// so that collisions and shoves are carried into the movement step.
    /// </summary>
    void PreMoveUpdate(){
        if (manager.GetCurrentState() != 0){
            if (physSimRig.gameObject.activeSelf){
                truePos = physSimRig.position;
            }
        }
    }

    //The "true" update.
    public void DoUpdate(){
        // Runs in a fixed order: read the physics position, run the AI, tick burn time, then
        // choose between movement and ability handling. The ability aim is dropped when the unit
        // is not the player's selection.
        PreMoveUpdate();
        AIUpdate();
        timeSinceFireBurn += fdt();

        if (usingPower != null){
            usingPower.parent = this;
        }

        if (currentConsumable != null && currentConsumable.used){
            currentConsumable = null;
        }

        if (behavior != null){
            if (behavior.parent == null){
                behavior.parent = this;
                behavior.StartUp();
            }
            behavior.ActUpdate();
        }
        // Status conditions get their planning or acting hook according to the manager state.
        foreach (statusCondition sc in allConditions){
            if (manager.GetCurrentState() == 0){
                sc.DoPlanUpdate();
            }
            if (manager.GetCurrentState() == 1){
                sc.DoActUpdate();
            }
        }
        if (player.inst.selected != this){
            aimingPower = null;
        }

        prevPos = truePos;
        //this is for handling when a unit's power has finished, and it's time to move
        if ((usingPower == null || !usingPower.noMoveAfterCast) && aimingPower == null){

            // A drag ends automatically once the budget is spent or the queued time reaches the
            // five-second turn length.
            if (planningPhase && dragging){
                DragUpdate();
                if (spendingLeft <= 0f || timeIntoTurn >= 5f){
                    StopDrag();
                }
            }
            else if (!planningPhase){
                
                if (moving){
                    unit.someoneMoving = true;
                    if (status.CanMove()){
                        MoveUpdate();
                    }
                    else if (!status.BeingMovedByStatus()){
                        StopActing();
                    }
                    
                }

                if (usingPower != null && !usingPower.noMoveAfterCast){
                ActAbilityUpdate();
                }

            
            }
            else if (planningPhase && !dragging) {
                // While planning without a drag, the unit previews where it will be at the
                // timeline's preview time; a negative preview time or one of 5 s or more shows the
                // final queued position.
                if (uiTimeline.PREVIEW_TIME < 0){
                    truePos = LastQueuePoint().position;
                }
                else if (uiTimeline.PREVIEW_TIME >= 5f){
                    truePos = LastQueuePoint().position;
                }
                else {
                    truePos = PredictedPosition(uiTimeline.PREVIEW_TIME);
                }
            }
        }
        else {
            if (usingPower != null){
                ActAbilityUpdate();
            }
            if (aimingPower != null){
                AimAbilityUpdate();
            }
        }
        // Knock physics and other status movement advance only in states 1 and 4.
        if (manager.GetCurrentState() == 1 || manager.GetCurrentState() == 4)
        {
            status.StatusUpdate();
        }
        
        if (autoAura == null){
            autoAura = Instantiate(Resources.Load<GameObject>("AutoAura"));
            autoAura.transform.parent = transform;
            autoAura.transform.localPosition = new Vector3(0f, 0f, 1f);
            autoAuraCircleParticles = autoAura.transform.Find("Radius").GetComponent<ParticleSystem>();
        }
        // The range circle shows only during acting while an Auto-mode power is waiting for a
        // target. Its start size is the full diameter, so a range of 40 gives a size of 80.
        if (planningPhase || usingPower == null || usingPower.fMode != ability.FiringMode.Auto){
            if (autoAuraCircleParticles.isPlaying){
                autoAuraCircleParticles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
        }
        else{
            var main = autoAuraCircleParticles.main;
            main.startSize = usingPower.range * 2f;
            autoAura.SetActive(true);
            if (autoAuraCircleParticles.isStopped){
                autoAuraCircleParticles.Play(true);
            }
        }
        // A concealed unit's aura is hidden by scaling it to zero, so it does not reveal the
        // unit's position.
        if (Concealed()){
            autoAura.transform.localScale = Vector3.zero;
        }
        else {
            autoAura.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Walks the queue from home and returns the position at the given second of the turn. It
    /// interpolates between the two orders on either side of that time, for example orders at 1.0 s
    /// and 1.5 s with seconds = 1.2 give 40 % of the way from the first to the second. Before the
    /// first order it moves from home at moveSpeed. Past the last order it returns the last
    /// position.
    /// </summary>
    public Vector2 PredictedPosition(float seconds){
        Vector2 v = home;

        float prevTime = 0f;
        for (int i = 0; i < queuePoints; i ++){
            if (queue[i] == null) break;
            if (queue[i].estimatedSeconds > seconds){

                //get the position between the two queue points
                
                //if its the first order, that is at zero, which is not an accurate measurement of time.
                if (i > 0){
                    if (queue[i-1] == null) break;
                    float firstSeconds = queue[i-1].estimatedSeconds;
                    float secondSeconds = queue[i].estimatedSeconds;
                    float dif = secondSeconds - firstSeconds;
                    // Fraction of the way between the two orders; dif is positive because each
                    // order is stamped later than the one before.
                    float previewPer = (seconds - firstSeconds) / dif;

                    v = queue[i-1].position + (queue[i].position - queue[i-1].position) * previewPer;
                }
                else {
                    // At index 0 the order's timestamp is 0, so distance is taken from elapsed
                    // time × moveSpeed along the direction from home.
                    float times = (seconds - prevTime) * moveSpeed;
                    v = v + (queue[i].position - v).normalized * times;
                }
                break;
            }
            v = queue[i].position;
            prevTime = queue[i].estimatedSeconds;
        }
        return v;
    }

    /// <summary>
    /// Vision and concealment caches are cleared every frame outside planning and acting, because
    /// DoLateUpdate only clears them in those states.
    /// </summary>
    public virtual void LateUpdate(){
        if (fgm.cutscene || (manager.GetCurrentState() != 0 && manager.GetCurrentState() != 1)){
            enemyInVisionCheckedThisUpdate = false;
            concealedCheckedThisUpdate = false;
        }
        // On the frame stealth ends, smoke and a sound play at the body and the item manager is
        // told about the unstealth.
        if (!stealthed && prevStealthed){
            GameObject smoke = Instantiate(Resources.Load("sneakSmoke")) as GameObject;
            smoke.transform.position = (drawer.drawBody != null ? drawer.drawBody.position : transform.position) + new Vector3(0f, 4f, 0f);
            soundPlayer.PlayFromResources("sounds/sneak", 1f, 1f);
            items.OnUnstealth();
        }
        prevStealthed = stealthed;
    }

    /// <summary>
    /// Per-frame tail of the unit's update. It records the last visible spot, settles home after a
    /// spawn landing, runs passive power updates (skipping the first acting frame), places the
    /// transform, finishes any pending path job and clears the per-frame caches.
    /// </summary>
    public void DoLateUpdate(){
        if (!Concealed()){
            lastVisibleSpot = truePos;
        }
        // A unit that spawned in the air takes its landing position as home once it is no longer
        // knocked up.
        if (waitingForLandingToSetHome && !status.knockedUp){
            SetHome(transform.position, elevation);
            waitingForLandingToSetHome = false;
        }
        // firstActingUpdate is set by Commence, so passive powers start on the second acting
        // frame.
        if (!planningPhase && !firstActingUpdate){
            for (int i = 0; i < powers.Length; i ++){
                if (powers[i] != null){
                    powers[i].PassiveUpdate();
                }
            }
        }
        firstActingUpdate = false;
        justShoved = false;
        if (!planningPhase && status.CanMove() && !ignoreNextPush){
            PushUpdate();
        }
        ignoreNextPush = false;
        reset--;
        inSmokeTimer -= fdt();
        inFoliageTimer -= fdt();
        // Depth sorting: lower y draws with a smaller z, and each elevation level subtracts 10.
        // For example y = 200 at elevation 1 gives 2 - 10 = -8. Bodies raised above 20 units use
        // -90 + 0.01 y instead.
        float depth = 0.01f * truePos.y - elevation * 10;
        if (drawer.drawBodyHeight > 20f){
            depth = -90f + 0.01f * truePos.y;
        }
        // Outside planning, the physics body owns the drawn position. On the first frame it is
        // activated at the transform; after that it is pushed toward truePos while walking and
        // read back when idle, so collisions can displace a resting unit.
        if (manager.GetCurrentState() != 0){
            if (!physSimRig.gameObject.activeSelf){
                physSimRig.transform.position = transform.position;
                physSimRig.gameObject.SetActive(true);
            }
            else {
                if (!moving && !StillMoving()){
                    truePos = physSimRig.position;
                }
                else {
                    physSimRig.MovePosition(truePos);
                }
                transform.position = tools.RoundVector(physSimRig.position, physSimRig.position.y * 0.01f);
            }
        }
        else if (PlayerIsCommander()){
            transform.position = tools.RoundVector(truePos, depth);
        }
        else {
            // Uses home.y for depth without the elevation term, unlike the commander branch.
            transform.position = tools.RoundVector(home, home.y * 0.01f);
        }
        if (waitingForPathfind){
            WaitingForPathUpdate();
        }
        CheckForValidTruePos();
        if (manager.GetCurrentState() == 1){
            enemyInVisionCheckedThisUpdate = false;
        }
        concealedCheckedThisUpdate = false;
    }

    /// <summary>
    /// True when no collider on the obstacle mask overlaps a circle of radius 1 at the point.
    /// </summary>
    bool ValidOpenPosition(Vector2 v){
        Collider2D hit = Physics2D.OverlapCircle(v, 1f, abilityPrefabs.inst.obstMask);
        return hit == null;
    }

    void CheckForValidTruePos(){
    }

    /// <summary>
    /// Polls the pathfinder's current job. When a job exists, it lays blips along the found path
    /// and marks the unit as pathed. If a deferred interaction's target lies within range of the
    /// final queued point, the interaction is queued; otherwise it stays pending.
    /// </summary>
    void WaitingForPathUpdate(){
        path2D job = Pathfinder.inst.currentJob;
        if (job != null){
            if (!job.isNull){
                PathfindBlipsAllAtOnce(job.end, false, true, job);
            }
            waitingForPathfind = false;
            pathed = true;
            if (temp != null){
                if (((Vector2)temp.toInteractWith.transform.position - queue[queuePoints].position).magnitude <= temp.toInteractWith.range){
                    AddInteract(temp.toInteractWith, temp.inputVector);
                    temp = null;
                }
            }
        }
    }

    public bool Investigating(){
        return investigationTarget != Vector2.zero;
    }

    public void StopInvestigating(){
        investigationTarget = Vector2.zero;
    }

    /// <summary>
    /// Plans a turn of standing still with one Auto-mode ability. Two orders at truePos carry the
    /// ability, and launchImmediately makes Commence start it at once. If that power is still
    /// cooling down, the queue is cleared to the start order instead, so Commence stops the unit
    /// straight away.
    /// </summary>
    public void StayPutWithAutoAbility(int index){
        queuePoints = 1;


        ability a = powers[index];

        if (aggroTarget != null){
            // The aggro target's position is set as the initial aim point; with no target the
            // point is zero.
            a.clickPos = aggroTarget.truePos;
        }
        else{
            a.clickPos = Vector2.zero;
        }

        if (cooldowns[index] > 0){
            pathed = true;
            queuePoints = 0;
            return;
        }

        a.AttemptSetFiringMode(ability.FiringMode.Auto);
        
        queue[0] = new order(truePos, a, CurrentSecondsInOrder());
        queue[1] = new order(truePos, a, CurrentSecondsInOrder());
        pathed = true;

        launchImmediately = a;
    }

    /// <summary>
    /// Converts budget already used into a timestamp within the five-second turn. With a
    /// TotalSpending of 200 and 150 left, (200 - 150) / 200 × 5 = 1.25 s.
    /// </summary>
    float CurrentSecondsInOrder(){
        float diff = TotalSpending() - spendingLeft;
        float per = diff / TotalSpending();
        float seconds = per * 5f;
        return seconds;
    }

    public List<ability> AbilitiesPlanned(){
        return abilitiesPlanned;
    }

    /// <summary>
    /// Case-insensitive match against the names of the three equipped battle items.
    /// </summary>
    public bool HasItem(string itemName){
        if (currentWeapon != null && currentWeapon.name.ToLower() == itemName.ToLower()){
            return true;
        }
        if (currentAccessory != null && currentAccessory.name.ToLower() == itemName.ToLower()){
            return true;
        }
        if (currentConsumable != null && currentConsumable.name.ToLower() == itemName.ToLower()){
            return true;
        }
        return false;
    }

    void PushUpdate(){
    }

    /// <summary>
    /// A positive overrideTotalSpending replaces the normal moveSpeed × 5 budget; Reset sets it
    /// back to -1.
    /// </summary>
    public float TotalSpending(){
        if (overrideTotalSpending > 0f){
            return overrideTotalSpending;
        }
        return moveSpeed * 5f;
    }

    /// <summary>
    /// Distance the full budget covers in t seconds: t = 2 with a TotalSpending of 200 gives 80.
    /// </summary>
    public float SpendingInTime(float t){
        return TotalSpending() * t / 5f;
    }

    /// <summary>
    /// Always clears the turn timers, the ability buffers and the planned-abilities list. When
    /// planning, or when forced with b, it also resets status (unless status.keepStatic), puts the
    /// unit back at home, allocates a fresh queue with only the start order, refills the budget and
    /// unqueues every power. A unit that cannot move or is immobilized gets a budget of 0.
    /// </summary>
    public void Reset(bool b = false){
        timeIntoTurn = 0f;
        prevSecond = -1f;
        drawer.runFrameTime = 6f / moveSpeed;
        overrideTotalSpending = -1f;
        totalBufferTimer = 0f;
        abilityBufferTimer = 0f;
        drawer.crouched = false;
        abilitiesPlanned.Clear();

        if (planningPhase || b){
            if (!status.keepStatic){
                status.Reset();
            }
            reset = 2;
            usedAbility = false;
            truePos = home;
            // Depth uses the elevation from before the reset, because homeElevation is restored on
            // the following lines.
            float fn = 0.01f * truePos.y - elevation * 10;
            transform.position = tools.RoundVector(truePos, fn);
            elevation = homeElevation;
            queue = new order[10000];
            queue[0] = new order(truePos, null, 0f);
            queuePoints = 0;
            prevY = Mathf.RoundToInt((transform.position.y));
            prevX = Mathf.RoundToInt((transform.position.x));
            movingNextTurn = false;

            spendingLeft = moveSpeed * 5f;
            spent = 0f;
            moving = false;
            if ((status != null && !status.CanMove()) || Immobilized()){
                spendingLeft = 0f;
            }
            for (int i = 0; i < powers.Length; i ++){
                if (powers[i] != null){
                    powers[i].queued = false;
                 }
            }
            StopDrag();
        }
    }

    /// <summary>
    /// Stops the current power and finishes it with overrideNoMove false, so a noMoveAfterCast
    /// power also stops the unit's acting.
    /// </summary>
    public void CancelAbility(){
        if (usingPower == null) return;
        usingPower.Stop();
        FinishActAbility(false);
    }

    /// <summary>
    /// Start of each planning turn. It closes any running power, resets speed, runs status,
    /// equipment and power hooks, ages stealth and bleed, makes the current position the new home,
    /// and calls Reset(false) so the queue restarts there. Finally it counts down cooldowns.
    /// </summary>
    public void PlanningPhase(){
        if (usingPower != null){
            FinishActAbility(false);
        }
        ResetMoveSpeed();
        usingPower = null;

        int i = 0;
        // A condition may remove itself during StartPlanningPhase. In that case the list shifts
        // and the next condition is now at index i, so the index is not advanced.
        while (i < allConditions.Count){
            statusCondition sc = allConditions[i];
            sc.StartPlanningPhase();
            if (!allConditions.Contains(sc)){

            }
            else {
                i ++;
            }
        }

        if (currentConsumable != null) currentConsumable.PlanningPhase();
        if (currentAccessory != null) currentAccessory.PlanningPhase();
        if (currentWeapon != null) currentWeapon.PlanningPhase();

        // stunned only lasts until the next planning phase.
        stunned = false;

        for (i = 0; i < powers.Length; i ++){
            if (powers[i] != null){
                powers[i].queued = false;
            }
        }
        if (aggroTarget == null || aggroTarget.Dead()){
            aggroTarget = null;
        }
        if (aggroTarget != null){
            hasNotSpottedAllies = false;
        }

        // A unit left stealthed with this counter at 1 loses stealth here; values of 0 or below
        // also clear it.
        turnsToUnstealth--;
        if (turnsToUnstealth <= 0){
            turnsToUnstealth = 0;
            stealthed = false;
        }

        if (!status.keepStatic){
            status.StopKnocks();
        }

        if (usingPower != null){
            FinishActAbility(false);
        }
        
        // The unit's end-of-action position becomes truePos and then home, so the next plan starts
        // where the unit actually ended up.
        truePos = transform.position;
        usedAbility = false;
        
        // A hit from full health sets prebleed to 1, so the first planning phase only uses up that
        // delay. From the next turn on, totalHealth drops by one per turn until it equals health.
        // For example, 20/20 hit down to 14 stays at 20 for one turn, then shows 19, 18 and so on
        // down to 14.
        if (!noBleed){
            if (prebleed > 0){
                prebleed--;
            }
            else if (totalHealth > health){
                totalHealth --;
                hTag.Bleed();
            }
        }

        pathed = false;
        waitingForPathfind = false;
        
        planningPhase = true;
        drawer.beingKnocked = false;
        moving = false;
        drawer.GetState();

        home = truePos;
        homeElevation = elevation;
        if (status != null){
            status.NewTurn();
        }
        spendingLeft = moveSpeed * 5f;
        spent = 0f;
        Reset(false);
        StopDrag();
        if (powers != null){
            for (i = 0; i < powers.Length; i ++){
                if (powers[i] != null){
                    powers[i].EndAct();
                }
            }   
        }
        // Cooldowns tick only for units with a health tag and a first power; each slot drops by
        // one and stops at zero.
        if (hTag != null){
            if (powers.Length > 0 && powers[0] != null){
                for (i = 0; i < powers.Length; i ++){
                    cooldowns[i] --;
                    if (cooldowns[i] < 0){
                        cooldowns[i] = 0;
                    }
                }
                coolDown --;
            }
        }
    }

    /// <summary>
    /// Decides whether the unit still holds the acting phase open: walking, being knocked back or
    /// up (unless status.keepStatic), just shoved, or an Auto power still inside its one-second
    /// buffer. Otherwise it is moving only while a power is running that is not flagged to be
    /// ignored.
    /// </summary>
    public bool StillMoving(){
        if (moving) return true;
        else if (!status.keepStatic && (status.knockedBack || status.knockedUp)) return true;
        else if (justShoved) return true;
        else if ((usingPower != null) && (usingPower.fMode == ability.FiringMode.Auto && autoModeBuffer > 0f)) return true;
        else if ((usingPower == null) || (usingPower.ignoreForContinue || usingPower.ignore2)) return false;
        else return true;
    }

    /// <summary>
    /// Switches from planning to acting. It puts the unit, transform and physics body back at home,
    /// resets powers, equipment and status, cancels any aim, and arms the single last-chance save.
    /// It then either launches the prepared ability or, with no orders queued, stops acting
    /// straight away.
    /// </summary>
    public void Commence(){
        Debug.Log(gameObject);
        autoModeBuffer = 1f;
        StopDrag();
        planningPhase = false;
        moving = true;
        truePos = home;
        drawer.crouched = false;
        float fn = 0.01f * truePos.y - elevation * 10;
        // The last chance is armed only when more than 1 health is left, so a unit already at 1
        // gets no save this turn.
        lastChanceAvailable = health > 1 && Difficulty.LastChanceAvailable();
        physSimRig.transform.position = home;
        transform.position = tools.RoundVector(truePos, fn);
        // Order 0 is the starting position, and MoveUpdate's first frame just advances past it.
        currentPoint = 0;
        firstActingUpdate = true;
        ignoreNextPush = false;
        elevation = homeElevation;
        foreach (statusCondition sc in allConditions){
            sc.StartActingPhase();
        }
        if (currentConsumable != null) currentConsumable.ActingPhase();
        if (currentAccessory != null) currentAccessory.ActingPhase();
        if (currentWeapon != null) currentWeapon.ActingPhase();
        for (int i = 0; i < powers.Length; i ++){
            if (powers[i] != null){
                powers[i].DoReset();
                powers[i].NewTurn();
                powers[i].parent = this;
            }
        }
        if (!status.keepStatic){
            status.Reset();
        }
        if (aimingPower != null){
            aimingPower.CancelAim();
            aimingPower = null;
            autoRadiusReticle.SetActive(false);
        }
        if (launchImmediately != null){
            launchImmediately.StartAbilityParent();
            usingPower = launchImmediately;
            launchImmediately = null;
        }
        else if (queuePoints == 0){
            StopActing();
        }
    }

    public void CancelAim(){
        if (autoRadiusReticle != null){
            autoRadiusReticle.SetActive(false);
        }
        if (aimingPower != null){
            aimingPower.CancelAim();
        }
    }

    bool AIIsReactive(){
        return currentAI != null && currentAI is reactiveAI;
    }

    /// <summary>
    /// Walks truePos along the queued orders during acting. Distance for the frame is moveSpeed ×
    /// fdt, for example 40 × 0.02 = 0.8, and any left over after reaching a point carries on toward
    /// the next one in the same frame. A power order starts its ability and ends the frame's
    /// walking. Reactive AI never walks the queue here. Facing follows changes in the rounded
    /// transform position.
    /// </summary>
    void MoveUpdate(){
        //if health is zero, then the unit should be dead, so we return.
        if (this == null) return;

        if (usingPower != null && usingPower.noMoveDuringCast){
            return;
        }

        // After MAX_MOVE_TIME seconds of turn time, walking stops unless a power is in use or the
        // unit is airborne.
        if ((status == null || !status.knockedUp)){
            if (usingPower == null){
                if (manager.inst.turnTimer > MAX_MOVE_TIME){
                    moving = false;
                    return;
                }
            }
        }

        if (launchImmediately != null){
            launchImmediately.StartAbilityParent();
            launchImmediately = null;
        }

        
        prevPos = truePos;
        float moveCalc = moveSpeed * fdt();
        if ((truePos - investigationTarget).magnitude < 6f){
            StopInvestigating();
        }
        // The first acting frame only moves past the start order, so walking begins on the next
        // frame.
        if (currentPoint == 0){
            currentPoint ++;
            return;
        }
        while (moveCalc > 0 && currentPoint <= queuePoints && !AIIsReactive()){
            if (queue[currentPoint].power == null){
                // Not enough distance left to reach the point this frame: move part of the way and
                // stop until the next frame.
                if (Vector2.Distance(queue[currentPoint].position, truePos) > moveCalc){
                    truePos = Vector2.MoveTowards(truePos, queue[currentPoint].position, moveCalc);
                    moveCalc = 0f;
                    break;
                }
               
                // The point is reached; whatever distance remains is carried on to the following
                // order.
                moveCalc = moveCalc - Vector2.Distance(queue[currentPoint].position, truePos);
                truePos = queue[currentPoint].position;
                
                currentPoint++;
                
            }
            else if (queue[currentPoint].power != null){
                usingPower = queue[currentPoint].power;
                
                usingPower.parent = this;
                usingPower.DoReset();

                // Auto-mode powers do not fire here. They are marked so StillMoving ignores them,
                // and ActAbilityUpdate fires them once a target appears. Powers with
                // stopMovingForAuto also end walking.
                if (usingPower.fMode != ability.FiringMode.Auto){
                    usingPower.StartAbilityParent();
                    if (stealthed && usingPower != null && usingPower.unstealths){
                        stealthed = false;
                    }
                }
                else {
                    usingPower.ignore2 = true;
                    if (usingPower.stopMovingForAuto){
                        moving = false;
                        Debug.Log(gameObject.name);
                    }
                }

                // A power that forbids moving after it is cast stays on its order, so walking
                // resumes only if something else moves the index on.
                if (usingPower != null && usingPower.noMoveAfterCast){
                    moveCalc = 0;
                    moving = false;
                }
                else {
                    currentPoint++;
                }
                break;
            }
        }
        
        // Walking past the last order ends acting, which hands position control back to the
        // physics body.
        if (currentPoint > queuePoints && !AIIsReactive()){
            StopActing();
        }
        // Powers may take control of facing for one frame through overrideCharDirection, which is
        // cleared again below.
        if (usingPower == null || !usingPower.overrideCharDirection){
            if (prevY != Mathf.RoundToInt(transform.position.y)){
                facingUp = (prevY < transform.position.y);
                prevY = Mathf.RoundToInt(transform.position.y);
            }
            if (prevX != Mathf.RoundToInt(transform.position.x)){
                facingLeft = (prevX > transform.position.x);
                prevX = Mathf.RoundToInt(transform.position.x);
            }
        }
        if (usingPower != null) {
            usingPower.overrideCharDirection = false;    
        }
        
    }

    /// <summary>
    /// Moves currentPoint to the nearest order from currentPoint up to, but not including, the last
    /// one.
    /// </summary>
    public void SkipToClosestPoint(){
        float closest = 1000000f;
        for (int i = currentPoint; i < queuePoints; i ++){
            if ((queue[i].position - truePos).magnitude < closest){
                currentPoint = i;
                closest = (queue[i].position - truePos).magnitude;
            }
        }
    }

    /// <summary>
    /// Ends walking and copies the physics body's position into truePos before deactivating it, so
    /// the logical position keeps any displacement from collisions.
    /// </summary>
    public void StopActing(){
        drawer.crouched = false;
        moving = false;
        truePos = physSimRig.position;
        physSimRig.gameObject.SetActive(false);
        Debug.Log(gameObject.name);
    }

    /// <summary>
    /// Per-frame aiming of the selected power. A disabled power is refused with a sound. Otherwise
    /// the ability runs its own aim step, which may end the aim, and then the radius reticle is
    /// placed. Auto mode centres the reticle on the unit with the power's range (or the pulsing
    /// pRange for ranges over 160) and returns. Other modes clamp the aim point to reach from the
    /// unit.
    /// </summary>
    void AimAbilityUpdate(){
        if (!aimingPower.enabled){
            soundPlayer.PlayFromResources("sounds/deny", 1f, 1f);
            aimingPower.CancelAim();
            aimingPower = null;
            return;
        }
        aimingPower.CheckFiringMode();
        aimingPower.AimUpdateParent();
        if (aimingPower == null) return;
        if (aimingPower.reticle != null){
            aimingPower.ReticleUpdate();
        }
        if (autoRadiusReticle == null){
            autoRadiusReticle = Instantiate(abilityPrefabs.inst.radialReticle);
            autoRadiusReticle.name = "autoRadiusReticle";
            autoRadiusReticle.transform.parent = transform;
        }
        autoRadiusReticle.SetActive(aimingPower.autoRadius > 0f && aimingPower.useAutoTrack);
        if (aimingPower.fMode == ability.FiringMode.Manual){
            autoRadiusReticle.SetActive(false);
        }
        else if (aimingPower.fMode == ability.FiringMode.Auto){
            autoRadiusReticle.SetActive(aimingPower.autoRadius > 0f && aimingPower.useAutoTrack);
            autoRadiusReticle.transform.position = transform.position;
            if (aimingPower.range > 160f){
                autoRadiusReticle.GetComponent<radialReticle>().radius = pRange;
                pRange += 64f * Time.deltaTime;
                if (pRange > 200f){
                    pRange = 24f;
                }
            }
            else {
                autoRadiusReticle.GetComponent<radialReticle>().radius = aimingPower.range;
            }
            return;
        }
        Vector2 aimPos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        // Reach keeps the whole auto radius inside the power's range: a range of 100 with an
        // autoRadius of 40 gives 80. Manual mode always places the point at exactly that distance
        // in the mouse's direction.
        float reach = aimingPower.range - aimingPower.autoRadius * 0.5f;
        if ((aimPos - truePos).magnitude > reach || aimingPower.fMode == ability.FiringMode.Manual){
            aimPos = truePos + (aimPos - truePos).normalized * reach;
        }
        autoRadiusReticle.transform.position = aimPos;
        autoRadiusReticle.GetComponent<radialReticle>().radius = aimingPower.autoRadius;
    }

    /// <summary>
    /// An interaction is queued as an order at truePos and uses up the whole remaining budget, so
    /// no movement can be planned after it.
    /// </summary>
    public void AddInteract(interactable useThis, Vector2 v){
        queuePoints++;
        interact action = new interact();
        action.toInteractWith = useThis;
        action.inputVector = v;
        queue[queuePoints] = new order(truePos, action, CurrentSecondsInOrder());
        usedAbility = true;
        spendingLeft = 0f;
        soundPlayer.PlayFromResources("sounds/confirm", 1f, 1f);
        tools.CreateFromResources("confirmMoveEffect").transform.position = transform.position + new Vector3(0f, 6f, 0f);
    }

    /// <summary>
    /// Commits the aimed power as the next order, adds its blip and marks it queued. A power that
    /// moves the unit also queues a movement order at its destination and charges its moveTime
    /// against the budget. The aim point comes from the AI's target choice for AI units, or from
    /// the reticle for the player's own units. The aim is then cleared.
    /// </summary>
    public void FinishAiming(ability a){
        if (aimingPower == null){
            Debug.Log("Trying to FinishAiming, but there is no active power");
            return;
        }
        player.PermitClick();
        queuePoints++;
        queue[queuePoints] = new order(truePos, aimingPower, CurrentSecondsInOrder());
        orderBlip blip = AddAbilityBlip(truePos, aimingPower, true);
        abilitiesPlanned.Add(aimingPower);
        if (team == player.Team()){
            UnitCardAbilities.inst.DoFlash(a, this);
        }
        if (aimingPower.movesUnit){
            AddArrow(blip, aimingPower.movePosition);
            if (!aimingPower.noMoveAfterCast){
                transform.position = aimingPower.movePosition;
                truePos = aimingPower.movePosition;
                queuePoints++;
                // moveTime is in seconds of the turn: 1 s with a TotalSpending of 200 costs 40
                // units of budget.
                spendingLeft -= TimeToSpending(aimingPower.moveTime);
                queue[queuePoints] = new order(truePos, null, CurrentSecondsInOrder());
                AddBlip(truePos, true);
            }
        }
        if (VisibleToTeam(player.Team())){
            if (PlayerIsCommander()){
                soundPlayer.PlayFromResources("sounds/confirm", 1f, 1f);
            }
            else {
                soundPlayer.PlayFromResources("readySound", 1f, 1f);
            }
            tools.CreateFromResources("confirmMoveEffect").transform.position = transform.position + new Vector3(0f, 6f, 0f);
        }
        abilityBufferTimer = aimingPower.bufferTilNextAbility;
        totalBufferTimer = abilityBufferTimer;
        // expendsMove ends further movement for the turn unless the ability overrides it with
        // overrideNoMove.
        if (!aimingPower.overrideNoMove && aimingPower.expendsMove){
            spendingLeft = 0f;
        }
        aimingPower.queued = true;
        if (!aimingPower.canUseAbilityAfterward){
            usedAbility = true;
        }
        if (currentAI != null){
            unit target;
            aimingPower.clickPos = aiTools.TargetForAbility(this, queuePoints, out target, 5f, false);
            // An investigating AI switches the power to Auto mode and gives up the investigation.
            if (Investigating()){
                aimingPower.AttemptSetFiringMode(ability.FiringMode.Auto);
                StopInvestigating();
            }
        }
        else if (player.inst.team == team && autoRadiusReticle != null){
            aimingPower.clickPos = autoRadiusReticle.transform.position;
        }
        aimingPower = null;
        if (autoRadiusReticle != null){
            autoRadiusReticle.SetActive(false);
        }
    }

    /// <summary>
    /// Inverse of the seconds stamp: t seconds costs t / 5 of the full budget.
    /// </summary>
    public float TimeToSpending(float t){
        return t / 5f * TotalSpending();
    }

    /// <summary>
    /// Power of the last order, or of the order before it when the last one is a movement step
    /// queued after the ability; null when nothing beyond the start is queued.
    /// </summary>
    public ability LastPower(){
        if (queue == null || queue.Length == 0 || queuePoints == 0){
            return null;
        }
        if (queue[queuePoints].power != null){
            return queue[queuePoints].power;
        }
        if (queuePoints > 0){
            return queue[queuePoints - 1].power;
        }
        return null;
    }

    public bool IsPassive(){
        return currentAI != null && currentAI.passive;
    }

    /// <summary>
    /// Scans from the start of the queue and stops at the first empty slot, so only the currently
    /// planned orders are considered.
    /// </summary>
    public ability FirstAbilityNextTurn(){
        if (queue == null) return null;
        for (int i = 0; i < queue.Length; i ++){
            if (queue[i] != null && queue[i].power != null){
                return queue[i].power;
            }
            if (queue[i] == null){
                return null;
            }
        }
        return null;
    }

    public bool IsAiming(int powerIndex){
        if (aimingPower == null) return false;
        if (powerIndex < 0 || powerIndex >= powers.Length) return false;
        return aimingPower == powers[powerIndex];
    }

    /// <summary>
    /// Aims a usable item instead of a power. It is refused with a sound while the item is cooling
    /// down or the ability buffer is running, and any aim already in progress is cancelled first.
    /// </summary>
    public bool TryAiming(battleEquipable usableItem){
        if (!PlayerIsCommander()) return false;
        if (usableItem.Cooldown() > 0 || abilityBufferTimer > 0f){
            soundPlayer.PlayFromResources("sounds/deny", 1f, 1f);
            return false;
        }
        soundPlayer.PlayFromResources("sounds/equipWeapon", 1f, 1f);
        useItem itemUse = usableItem.MakeUse(this);
        if (aimingPower != null){
            aimingPower.CancelAim();
        }
        aimingPower = itemUse;
        return true;
    }

    /// <summary>
    /// Same checks as TryAiming(int) but without sounds or side effects, for callers that only need
    /// to know whether the slot is usable.
    /// </summary>
    public bool CanUsePower(int powerIndex){
        if (!PlayerIsCommander()) return false;
        if (powerIndex < 0 || powerIndex >= cooldowns.Length || powerIndex >= powers.Length) return false;
        if (powers[powerIndex] == null) return false;
        if (cooldowns[powerIndex] > 0 || abilityBufferTimer > 0f || !powers[powerIndex].enabled) return false;
        return true;
    }

    public bool TryAiming(int powerIndex){
        if (!PlayerIsCommander()) return false;
        if (powerIndex < 0 || powerIndex >= cooldowns.Length || powerIndex >= powers.Length){
            soundPlayer.PlayFromResources("sounds/deny", 1f, 1f);
            return false;
        }
        if (powers[powerIndex] == null){
            soundPlayer.PlayFromResources("sounds/deny", 1f, 1f);
            return false;
        }
        if (cooldowns[powerIndex] > 0 || abilityBufferTimer > 0f || !powers[powerIndex].enabled){
            soundPlayer.PlayFromResources("sounds/deny", 1f, 1f);
            return false;
        }
        soundPlayer.PlayFromResources("sounds/equipWeapon", 1f, 1f);
        if (aimingPower != null){
            aimingPower.CancelAim();
        }
        aimingPower = powers[powerIndex];
        return true;
    }

    /// <summary>
    /// Auto-mode powers look for a target every frame while autoModeBuffer drains. When a target is
    /// found, the power switches to Adjusted mode aimed at that unit and fires, after which it runs
    /// through the normal acting path.
    /// </summary>
    void ActAbilityUpdate(){
        if (usingPower.fMode == ability.FiringMode.Auto){
            autoModeBuffer -= fdt();
            unit target = usingPower.FindForAutoMode(true, false);
            if (target != null){
                usingPower.clickPos = target.truePos;
                usingPower.ignore2 = false;
                usingPower.fMode = ability.FiringMode.Adjusted;
                usingPower.StartAbilityParent();
            }
            return;
        }
        usingPower.IsActing();
        usingPower.ActUpdateParent();
    }

    public bool PlayerIsCommander(){
        return team == player.Team() && commandable;
    }


    /// <summary>
    /// Starts true and is cleared by PlanningPhase, so a unit counts as stunned until its first
    /// planning phase.
    /// </summary>
    bool stunned = true;
    public bool Stunned(){
        return stunned;
    }

    /// <summary>
    /// The hit effect is placed 3 units from this unit's centre toward the attacker's centre.
    /// </summary>
    public void Stun(unit attacker){
        Stun(Center() + (attacker.Center() - Center()).normalized * 3f);
    }
    
    /// <summary>
    /// Interrupts any running power, then plays the stun effect, a 0.2 s pause and a screen rumble
    /// only if the unit was not already stunned. Either way it drops the aggro target and stops
    /// acting.
    /// </summary>
    public void Stun(Vector3 hitPos){
        if (usingPower != null){
            usingPower.ResetWeaponSprite();
            FinishActAbility(false);
        }
        if (!stunned){
            stunned = true;
            GameObject stunParts = tools.CreateFromResources("StunParticles");
            stunParts.transform.parent = drawer.transform;
            stunParts.transform.localPosition = Vector3.zero;
            if (repMan.extraHeight > 0){
                stunParts.transform.localPosition += new Vector3(0f, repMan.extraHeight, 0f);
            }
            stunParts.GetComponent<StunParticles>().parent = this;

            stunParts = tools.CreateFromResources("StunHit");
            stunParts.transform.position = hitPos;

            manager.Pause(0.2f);
            camScript.inst.StartRumble(4f, 0.25f, 30f);
        } 
        stunned = true;
        aggroTarget = null;
        StopActing();
    }

    /// <summary>
    /// Cooldown is charged before the power stops. A noMoveAfterCast power also ends the unit's
    /// acting unless overrideNoMove is passed.
    /// </summary>
    public void FinishActAbility(bool overrideNoMove = false){
        drawer.crouched = false;
        ApplyCooldown();
        
        usingPower.Stop();
        drawer.animScale = 1f;
        drawer.dontSetWeapon = false;
        if (usingPower.noMoveAfterCast && !overrideNoMove){
            StopActing();
        }
        usingPower.FinishActing();
        usingPower = null;
    }

    public void StartNewAbility(ability thisPower){
        usingPower = thisPower;
        thisPower.parent = this;
        thisPower.StartAbilityParent();
    }

    /// <summary>
    /// Like FinishActAbility but without FinishActing or StopActing, so the unit keeps walking its
    /// queue.
    /// </summary>
    public void InterruptActAbility(){
        if (usingPower == null) return;
        ApplyCooldown();
        
        usingPower.Stop();
        drawer.animScale = 1f;
        drawer.dontSetWeapon = false;
        
        usingPower = null;
    }

    /// <summary>
    /// Actions are shown for units on the player's team, or for units whose AI component opts in.
    /// </summary>
    public bool DiscloseActions(){
        return team == player.Team() || (GetComponent<baseAI>() != null && GetComponent<baseAI>().discloseActions);
    }  

    /// <summary>
    /// Only the slot holding the running power is charged, and only if it is not in Auto mode. An
    /// Auto power that finds a target has already become Adjusted by then, so it is charged when it
    /// actually fires.
    /// </summary>
    void ApplyCooldown(){
        for (int i = 0; i < powers.Length; i ++){
            if (powers[i] != null && powers[i] == usingPower){
                if (usingPower.fMode != ability.FiringMode.Auto){
                    cooldowns[i] += usingPower.totalCooldown;
                }
            }
        }
    }

    public void SetPointToQueue(){
        queuePoints ++;
        queue[queuePoints] = new order(truePos, null, CurrentSecondsInOrder());
    }

    /// <summary>
    /// Follows the pointer minus the grab offset, adding 5-unit steps from the last queued point
    /// toward it. Facing changes only when at least one step was added. truePos follows the pointer
    /// directly, and StopDrag later snaps it back to the last queued point.
    /// </summary>
    void DragUpdate(){
        if (player.noDrag || noDrag){
            dragging = false;
            return;
        }
        Vector2 determination = player.dragPosition - dragDisplace;
        
        //get next truepos and do some tests
        if (CanDragTo(determination)){
            Vector2 lastPlace = queue[queuePoints].position;
            
            if (DirectBlipsTo(determination, true)){
                facingUp = determination.y > lastPlace.y;
                facingLeft = determination.x < lastPlace.x;
            }
            truePos = determination;
        }

    }

    /// <summary>
    /// Controller drag moves the target by a direction vector, and extends the queue only when a
    /// line from the last queued point is clear of obstacles at the unit's elevation.
    /// </summary>
    public void XControllerDrag(Vector2 direction){
        Vector2 nextTruePos = truePos + direction;
        if (CanDragTo(nextTruePos)){
            Vector2 lastPlace = queue[queuePoints].position;
            if ((lastPlace - nextTruePos).magnitude < 10000){
                if (Physics2D.Linecast(lastPlace, nextTruePos, abilityPrefabs.inst.elevObst[elevation]).collider == null){
                    if (DirectBlipsTo(nextTruePos, true)){
                        facingUp = nextTruePos.y > lastPlace.y;
                    }
                    truePos = nextTruePos;
                }
            }
        }
    }

    bool CanDragTo(Vector2 pos){
        return true;
    }

    public bool DirectBlipsTo(Vector2 v, bool effect = true){
        if (onlyAggro != null){
            aggroTarget = onlyAggro;
        }
        Vector2 cursor = queue[queuePoints].position;
        bool foundSomething = false;
        while ((Vector2.Distance(v, cursor) > 5 || Vector2.Distance(v, cursor) > spendingLeft) && spendingLeft > 0f){
            // Powers are evaluated from last to first when the behavior reverses priority. An
            // investigating unit with no target evaluates them only once it is close enough to the
            // investigation target.
            if (currentAI != null && !usedAbility){

                if (behavior != null && behavior.reverseAbilityPriority){
                    for (int i = powers.Length - 1; i >= 0; i --){
                        if (powers[i] != null && powers[i].enabled && cooldowns[i] <= 0 && !powers[i].queued){
                            if (Investigating() && aggroTarget == null){
                                if (aiTools.CloseEnoughToInvestigationTarget(this, queuePoints)){
                                   powers[i].AIEvaluate(queuePoints);
                                }
                            } 
                            else {
                                powers[i].AIEvaluate(queuePoints);
                            }
                        }
                    }
                }
                else {
                    for (int i = 0; i < powers.Length; i ++){
                        if (powers[i] != null && powers[i].enabled && cooldowns[i] <= 0 && !powers[i].queued){
                            if (Investigating() && aggroTarget == null){
                                if (aiTools.CloseEnoughToInvestigationTarget(this, queuePoints)){
                                   powers[i].AIEvaluate(queuePoints);
                                }
                            } 
                            else {
                                powers[i].AIEvaluate(queuePoints);
                            }
                        }
                    }
                }
            }
            // Example: with a TotalSpending of 200 and 12 units left, two more full steps are not
            // possible; one 5-unit step leaves 7, then the final branch spends the last 7.
            if (spendingLeft > 5f){
                    spendingLeft = spendingLeft - 5f;
                    timeIntoTurn += 25f / TotalSpending();
                    abilityBufferTimer -= 25f / TotalSpending();
                    spent = spent + 5f;
                cursor = Vector2.MoveTowards(cursor, v, 5f);
                queuePoints = queuePoints + 1;
                queue[queuePoints] = new order(cursor, null, CurrentSecondsInOrder());
                AddBlip(cursor, effect);
                foundSomething = true; 
            }
            else{
                    // The final step may be shorter than 5; the order is stamped at exactly 5 s,
                    // the end of the turn.
                    cursor = Vector2.MoveTowards(cursor, v, spendingLeft);
                    spent = spent + spendingLeft;
                    timeIntoTurn = 5f;
                    abilityBufferTimer -= spendingLeft / moveSpeed;
                    spendingLeft = 0f;

                    queuePoints = queuePoints + 1;
                    queue[queuePoints] = new order(cursor, null, 5f);
                    AddBlip(cursor, effect);
                    foundSomething = true; 
            } 
        }
        return foundSomething;
    }

    /// <summary>
    /// originalHome is the position recorded when the unit started.
    /// </summary>
    public void PathHome(){
        PathfindBlipsAllAtOnce(originalHome, true, false);
    }

    /// <summary>
    /// Vector2.zero from ClosestNode means no object tagged aiNode was found, in which case the
    /// unit paths home instead.
    /// </summary>
    public void PathToClosestNode(){
        Vector2 p;
        p = ClosestNode();
        if (p == Vector2.zero){
            PathHome();
            return;
        }
        PathfindBlipsAllAtOnce(p, true, false);
    }

    /// <summary>
    /// Nearest object tagged aiNode by straight-line distance from truePos; Vector2.zero when there
    /// are none.
    /// </summary>
    public Vector2 ClosestNode(){
        GameObject[] g = GameObject.FindGameObjectsWithTag("aiNode");
        Vector2 target = Vector2.zero;
        float mostClose = 10000000f;
        foreach (GameObject go in g){
            if (((Vector2)go.transform.position - truePos).magnitude < mostClose){
                target = go.transform.position;
                mostClose = ((Vector2)(go.transform.position) - truePos).magnitude;
            }
        }
        return target;
    }
    /// <summary>
    /// Starts an async path search from the last queued point. waitingForPathfind makes
    /// DoLateUpdate poll for the result through WaitingForPathUpdate.
    /// </summary>
    public void StartPathJob(Vector2 v, float roam = 0f){
        waitingForPathfind = true;
        StartCoroutine(Pathfinder.inst.GetPathAsync(GetCurrentDragPoint(), v, roam, battleID));
    }

    public void AddInteractAfterJobEnd(interactable toInteract, Vector2 input){
        temp = new interact();
        temp.toInteractWith = toInteract;
        temp.inputVector = input;
    }

    public void StartPathJobWithInteract(Vector2 v, float roam, interactable toInteract, Vector2 input){
        AddInteractAfterJobEnd(toInteract, input);
        waitingForPathfind = true;
        StartCoroutine(Pathfinder.inst.GetPathAsync(GetCurrentDragPoint(), v, roam, battleID));
    }
    /// <summary>
    /// Runs the PathfindBlipsTo coroutine to completion in one call by stepping MoveNext until it
    /// ends, so the yields only mark steps and never wait for a frame.
    /// </summary>
    public void PathfindBlipsAllAtOnce(Vector2 v, bool optimize, bool autoAttack = true, path2D decidedPath = null){
        IEnumerator e = PathfindBlipsTo(v, optimize, autoAttack, decidedPath, true);
        
        if ((v - home).magnitude > 5f){
            movingNextTurn = true;
        }
        while (e.MoveNext());
    }
    /// <summary>
    /// Moves the logical position, transform and physics body together; home moves too only during
    /// planning.
    /// </summary>
    public void WarpTo(Vector2 position){
        truePos = position;
        transform.position = position;
        if (manager.GetCurrentState() == 0){
            home = position;
        }
        physSimRig.transform.position = position;
    }

    /// <summary>
    /// Queues movement along a grid path from the last queued point to v, using the same 5-unit, 25
    /// / TotalSpending-second steps as DirectBlipsTo but turning at path corners. With no grid it
    /// falls back to DirectBlipsTo. A supplied path is used instead of computing one, a missing
    /// path just marks the unit as pathed, and optimize simplifies the path first. AI units that
    /// have not used an ability evaluate ready powers at each corner stretch.
    /// </summary>
    public IEnumerator PathfindBlipsTo(Vector2 v, bool optimize = true, bool autoAttack = true, path2D decidedPath = null, bool effect = true)
    {
       if ((v - home).magnitude > 5f){
            movingNextTurn = true;
        }
        if (onlyAggro != null){
            aggroTarget = onlyAggro;
        }
        if (!Gridmap.Created()){
            DirectBlipsTo(v);
            yield return false;
            yield break;
        }
        Vector2 cursor = queue[queuePoints].position;
        path2D p;
        if (decidedPath == null){
            p = Pathfinder.GetStaticPath2D(cursor, v);
        }
        else{
            p = decidedPath;
        }
        if (p == null){
            Debug.Log("PATH FAIL");
            pathed = true;
            yield break;
        }
        // Pads the path with ten copies of its final point.
        p.AddPoints(p.points[p.numPoints - 1], 10);
        yield return true;
        if (optimize){
            p.Optimize(6f);
        }
        Vector2 next = p.NextPoint();
        // Continues until the cursor is within 0.5 of the path's end or the budget is gone.
        while (Vector2.Distance(cursor, p.end) > 0.5f && spendingLeft > 0f ){
            if (currentAI != null && autoAttack && !usedAbility){
                yield return true;
                if (behavior != null && behavior.reverseAbilityPriority){
                    for (int i = powers.Length - 1; i >= 0; i --){
                        if (powers[i] != null && powers[i].enabled && cooldowns[i] <= 0 && !powers[i].queued){
                            if (Investigating()){
                                if (aiTools.CloseEnoughToInvestigationTarget(this, queuePoints)){
                                    powers[i].AIEvaluate(queuePoints);
                                }
                            } 
                            else {
                                powers[i].AIEvaluate(queuePoints);
                            }
                        }
                    }
                }
                else {
                    for (int i = powers.Length - 1; i >= 0; i --){
                        if (powers[i] != null && powers[i].enabled && cooldowns[i] <= 0 && !powers[i].queued){
                            if (Investigating()){
                                if (aiTools.CloseEnoughToInvestigationTarget(this, queuePoints)){
                                    powers[i].AIEvaluate(queuePoints);
                                }
                            } 
                            else {
                                powers[i].AIEvaluate(queuePoints);
                            }
                        }
                    }
                }
            }
            
            // Full 5-unit steps toward the current corner while more than 5 units away and more
            // than 5 budget remains; blips are drawn only for units under player command.
            while (Vector2.Distance(cursor, next) > 5 && spendingLeft > 5f){
                    spendingLeft = spendingLeft - 5f;
                    timeIntoTurn += 25f / TotalSpending();
                    abilityBufferTimer -= 25f / TotalSpending();
                    spent = spent + 5f;
                cursor = Vector2.MoveTowards(cursor, next, 5f);
                queuePoints = queuePoints + 1;
                queue[queuePoints] = new order(cursor, null, CurrentSecondsInOrder());
                if (PlayerIsCommander()){
                    AddBlip(cursor, effect);
                }
            }

            // Distance left to the corner, which is less than a full step when this point is
            // reached with budget remaining.
            float magTime = Vector2.Distance(cursor, next); //doing this for minor optimization purposes
            if (magTime < spendingLeft){
                cursor = next;
                
                // At a corner, the step is completed toward the next path point so that every
                // queued step still covers 5 units of budget. For example, 2 units to the corner
                // leaves 3 to go along the new segment.
                if (next != p.end){
                    next = p.NextPoint();
                    if (spendingLeft > 5f){
                            cursor = Vector2.MoveTowards(cursor, next, 5f - magTime);    
                            spendingLeft -= 5f;
                            spent += 5f;
                            timeIntoTurn += 25f / TotalSpending();
                            abilityBufferTimer -= 5f / moveSpeed;
                            queuePoints += 1;
                            queue[queuePoints] = new order(cursor, null, CurrentSecondsInOrder());
                            if (PlayerIsCommander()){
                                AddBlip(cursor, effect);
                            }
                    }
                    //Total Spending left is less than 5. We can make it to the next point, but we don't have enough spending for the full 5 tile digit.
                    else {
                            // With less than a full step of budget, the rest after reaching the
                            // corner is used along the new segment and the turn is filled to 5 s.
                            cursor = Vector2.MoveTowards(cursor, next, spendingLeft - magTime);
                            queuePoints++;
                            spent += spendingLeft;
                            abilityBufferTimer -= (spendingLeft) / moveSpeed;
                            queue[queuePoints] = new order(cursor, null, CurrentSecondsInOrder());
                            spendingLeft = 0f;
                            timeIntoTurn = 5f;
                            if (PlayerIsCommander()){
                                AddBlip(cursor, effect);
                            } 
                    }
                }
            }
            else{
                    // The corner cannot be reached with the budget left, so the remainder is
                    // written off without a queued order and the loop ends.
                    spent += spendingLeft;
                    abilityBufferTimer -= spendingLeft / moveSpeed;
                    //just end the loop, we can't afford any more movement
                    spendingLeft = 0f;
                    timeIntoTurn = 5f;
            }
        }
        yield break;
    }

    
    /// <summary>
    /// Marks a queued point. The first point of each new whole second up to 5 gets a numbered time
    /// blip instead of a plain one. A point more than 5 units from home flags the unit as moving
    /// next turn. Plain blips are created only for units under player command when blips are
    /// enabled; effect false shows them faded and silent.
    /// </summary>
    public void AddBlip(Vector2 v, bool effect = true){
        int floored = Mathf.FloorToInt(timeIntoTurn);
        // floored > prevSecond ensures each whole second is numbered only once per plan, because
        // AddTimeBlip records it in prevSecond.
        if (floored > prevSecond && floored <= 5){
            AddTimeBlip(v, floored, effect);
            return;
        }
        if (!movingNextTurn){
            if ((v - home).magnitude > 5f){
                movingNextTurn = true;
            }
        }
        if (blipObject == null){
            blipObject = new GameObject("blipObject");
            blipObject.transform.position = Vector3.zero;
        }
        if (PlayerIsCommander() && !player.noBlips){
            GameObject b = Instantiate(spriteRef.GetBlip());
            b.GetComponent<orderBlip>().owner = this;
            b.GetComponent<orderBlip>().blipId = queuePoints;
            b.transform.position = tools.RoundVector(v, transform.position.z + 1f);
            b.transform.parent = blipObject.transform;
            if (!effect){
                b.GetComponent<orderBlip>().flash.SetActive(false);
                b.GetComponent<orderBlip>().startFaded = true;
            }
            else {
                PlayBlipSound();
            }
        }
    }

    /// <summary>
    /// Pitch rises as the budget drains: 0.95 with the full budget and 1.0 when it is empty.
    /// </summary>
    public void PlayBlipSound(){
        float test = spendingLeft / TotalSpending();
        soundPlayer.PlayAtPitch(Resources.Load<AudioClip>("staminaRelease"), 0.95f + (0.05f - test * 0.05f), 0.6f);
    }

    /// <summary>
    /// Like AddBlip but places the ability's key blip and returns it so an arrow can be attached;
    /// returns null when no blip is drawn.
    /// </summary>
    public orderBlip AddAbilityBlip(Vector2 v, ability ab, bool effect = true){
        orderBlip ret = null;
        if (!movingNextTurn){
            if ((v - home).magnitude > 5f){
                movingNextTurn = true;
            }
        }
        if (blipObject == null){
            blipObject = new GameObject("blipObject");
            blipObject.transform.position = Vector3.zero;
        }
        if (PlayerIsCommander() && !player.noBlips){
            if (keyBlip == null)
                keyBlip = Resources.Load("keyBlip") as GameObject;
            GameObject b = Instantiate(keyBlip);
            ret = b.GetComponent<orderBlip>();
            b.GetComponent<orderBlip>().owner = this;
            b.GetComponent<orderBlip>().SetAbility(ab);
            b.GetComponent<orderBlip>().blipId = queuePoints;
            b.transform.position = tools.RoundVector(v, transform.position.z + 1f);
            b.transform.parent = blipObject.transform;
            if (!effect){
                b.GetComponent<orderBlip>().flash.SetActive(false);
                b.GetComponent<orderBlip>().startFaded = true;
            }
        }
        return ret;
    }

    public BlipToBlip AddArrow(orderBlip ob, Vector2 to){
        if (ob == null){
            return null;
        }
        GameObject btb = tools.CreateFromResources("BlipToBlip");
        BlipToBlip b = btb.GetComponent<BlipToBlip>();
        b.Set(this, ob, to);
        return b;
    }

    /// <summary>
    /// Records the second so it is not numbered again and shows the number on a key blip at the
    /// point.
    /// </summary>
    void AddTimeBlip(Vector2 v, int time, bool effect = true){
        prevSecond = time;
        if (!movingNextTurn){
            if ((v - home).magnitude > 5f){
                movingNextTurn = true;
            }
        }
        if (blipObject == null){
            blipObject = new GameObject("blipObject");
            blipObject.transform.position = Vector3.zero;
        }
        if (PlayerIsCommander() && !player.noBlips){
            if (keyBlip == null)
                keyBlip = Resources.Load("keyBlip") as GameObject;
            GameObject b = Instantiate(keyBlip);
            b.GetComponent<orderBlip>().owner = this;
            b.GetComponent<orderBlip>().blipId = queuePoints;
            b.GetComponent<orderBlip>().num.text = time.ToString();
            b.transform.position = tools.RoundVector(v, transform.position.z + 1f);
            b.transform.parent = blipObject.transform;
            if (!effect){
                b.GetComponent<orderBlip>().flash.SetActive(false);
                b.GetComponent<orderBlip>().startFaded = true;
            }
        }
    }

    /// <summary>
    /// Frame time scaled by the unit time scale, used by DamageTimer.
    /// </summary>
    public static float dt(){
        return timeScale * Time.deltaTime;
    }

    /// <summary>
    /// Fixed-step time, scaled only once a manager instance exists.
    /// </summary>
    public static float fdt(){
        if (manager.inst == null){
            return Time.fixedDeltaTime;
        }
        return timeScale * Time.fixedDeltaTime;
    }

    /// <summary>
    /// Dragging is allowed only during planning with budget left; the grab offset is stored so the
    /// unit does not jump to the cursor.
    /// </summary>
    public void StartDrag(Vector2 mouseP){
        if (planningPhase && spendingLeft > 0f){
            dragging = true;
            dragDisplace = mouseP - truePos;
            draggingUnit = this;
            return;
        }
    }

    /// <summary>
    /// The unit snaps back to its last queued point. The select sound plays only when the player's
    /// selected unit on the player's team actually was dragging.
    /// </summary>
    public void StopDrag(){
        truePos = queue[queuePoints].position;
        if ((dragging && player.inst.selected == this) && team == player.Team()){
            soundPlayer.PlayFromResources("sounds/select", 1f, 1f);
        }
        dragging = false;
        if (draggingUnit == this){
            draggingUnit = null;
        }
    }

    /// <summary>
    /// Removes health directly, without the defense, modifier, health tag or death handling that
    /// Damage does.
    /// </summary>
    public void ArrowDamage(int dmg){
        health = health - dmg;
    }

    public Vector3 Heart(){
        return transform.position + new Vector3(0f, 6f, 0f);
    }

    public static void SetTimeScale(float scale){
        timeScale = scale;
    }
    //when a unit is aggrod, the units allied within a radius will be notified that this
    //unit has been aggrod, and that it probably would be best if they also can see them
    //and join in the fun
    public void NotifyRadius(unit attacker, float radius){
        if (attacker == null) return;
        for (int i = 0; i < manager.numUnits; i ++){
            unit u = manager.allUnits[i];
            if (u == null) continue;
            if (u.team != team) continue;
            if ((u.truePos - truePos).magnitude > radius){
                continue;
            }
            // Only allies with no current target are pulled in; they take the attacker and drop
            // any investigation.
            if (u != this && u.aggroTarget == null){
                u.aggroTarget = attacker;
                u.StopInvestigating();
                u.investigationTarget = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Sends same-team allies within radius that have no target to investigate a point near targ.
    /// </summary>
    public void NotifyInvestigation(Vector2 targ, float radius){
        for (int i = 0; i < manager.numUnits; i ++){
            unit u = manager.allUnits[i];
            if (u == null) continue;
            if (u.team != team) continue;
            if ((u.truePos - truePos).magnitude > radius){
                continue;
            }
            if (u != this && u.aggroTarget == null){
                // The offset is between 20 and 50 units: a random point within 50 that falls
                // inside 20 is pushed out to 20 to 35.
                Vector2 reduce = Random.insideUnitCircle * 50f;
                if (reduce.magnitude < 20f){
                    reduce = reduce.normalized * (20f + Random.value * 15f);
                }
                u.investigationTarget = targ + reduce;
            }
        }
    }

    public void InSmoke(){
        inSmokeTimer = 0.5f;
    }

    float inSmokeTimer = 0f;

    public void InFoliage(){
        inFoliageTimer = 0.5f;
        Debug.Log("infoliage");
    }
    
    /// <summary>
    /// Cached once per update until DoLateUpdate or LateUpdate clears the flag. A unit is concealed
    /// when stealthed, in shroud, or, on a map with poor visibility, outside any light.
    /// </summary>
    public virtual bool Concealed(){
        if (concealedCheckedThisUpdate){
            return concealed;
        }
        concealedCheckedThisUpdate = true;
        inShroud = CheckForShroud();
        if (mapInfo.inst == null){
            concealed = stealthed || inShroud;
            return concealed;
        }
        concealed = stealthed || inShroud || (mapInfo.inst.poorVisibility && !lightCollider.InLight(transform.position));
        return concealed;
    }

    public bool InShroud(){
        return Concealed() && inShroud;
    }

    float inFoliageTimer;
    bool inShroud;

    /// <summary>
    /// Casts a short diagonal line from one corner to the other across the unit's position against
    /// the shroud mask; any hit counts, and foliage that is hit is touched.
    /// </summary>
    public bool CheckForShroud(){
        RaycastHit2D[] rh2 = Physics2D.LinecastAll((Vector2)transform.position + Vector2.one, (Vector2)transform.position - Vector2.one, abilityPrefabs.inst.shroudMask);
        bool hasShroud = false;
        for (int i = 0; i < rh2.Length; i ++){
            if (rh2[i].collider != null){
                if (rh2[i].collider.GetComponent<foliage>() != null){
                    rh2[i].collider.GetComponent<foliage>().Touch();
                }
                hasShroud = true;
            }
        }
        return hasShroud;
    }

    bool concealed;
    bool concealedCheckedThisUpdate = false;

    /// <summary>
    /// Units whose body is raised more than 15 units are not counted as proper auto-targets.
    /// </summary>
    public virtual bool ProperHeightForAutoTarget(){
        return drawer.drawBodyHeight <= 15f;
    }
    
    /// <summary>
    /// Attacker-side modifiers applied in sequence, each taking the previous result: weapon,
    /// accessory, consumable, then each status condition.
    /// </summary>
    public int IsAttacking(int regularDamage, unit defender, Vector2 sourceDirection = default(Vector2), bool unblockable = false){
        int returnDamage = regularDamage;
        if (currentWeapon != null && usingPower != null){
            // The weapon adds to the damage only when it has no type or the running power lists
            // its type.
            if (currentWeapon.wepType == weaponType.none || (usingPower.weapons.Contains(currentWeapon.wepType))){
                returnDamage = currentWeapon.DealingDamage(returnDamage, this, defender);    
            }
        }
        if (currentAccessory != null){
            returnDamage = currentAccessory.DealingDamage(returnDamage, this, defender);
        }
        if (currentConsumable != null){
            returnDamage = currentConsumable.DealingDamage(returnDamage, this, defender);
        }
        for (int i = 0; i < allConditions.Count; i ++){
            returnDamage = allConditions[i].DealingDamage(returnDamage, this, defender);
        }
        return returnDamage;
    }

    /// <summary>
    /// Defender-side counterpart of IsAttacking, run in the same order, except the weapon applies
    /// regardless of the power in use.
    /// </summary>
    public int IsDefending(int regularDamage, unit attacker, Vector2 sourceDirection = default(Vector2), bool unblockable = false){
        int returnDamage = regularDamage;
        if (currentWeapon != null){
            returnDamage = currentWeapon.ReceivingDamage(returnDamage, this, attacker);
        }
        if (currentAccessory != null){
            returnDamage = currentAccessory.ReceivingDamage(returnDamage, this, attacker);
        }
        if (currentConsumable != null){
            returnDamage = currentConsumable.ReceivingDamage(returnDamage, this, attacker);
        }
        for (int i = 0; i < allConditions.Count; i ++){
            returnDamage = allConditions[i].ReceivingDamage(returnDamage, this, attacker);
        }
        return returnDamage;
    }

    public enum DamageReturn{
        damaged, dodged, deflected
    }


    /// <summary>
    /// Resolves a hit. No damage is taken once the battle is won or lost. AI units react by
    /// aggroing on a visible attacker or investigating near a hidden one. Damage is then adjusted
    /// for the attacker's firing mode, reduced by defense and floored at 0, given a chance to be
    /// dodged or deflected, and modified by equipment and conditions before health changes. Returns
    /// how the hit was resolved.
    /// </summary>
    public virtual DamageReturn Damage(int dmg, unit attacker = null, Vector2 sourceDirection = default(Vector2), bool unblockable = false){
        //means this is being destroyed, ignore before other code doesn't account for it (life card stuff, specifically)
        if (this == null) { return DamageReturn.dodged; }
        if ((manager.HasLost())){
            return DamageReturn.dodged;
        }
        if ((manager.HasWon())){
            return DamageReturn.dodged;
        }
        // A passive AI that turns aggressive when hit is made active. A visible attacker also
        // alerts allies within 64 units.
        if (currentAI != null && attacker != null){
            if (currentAI.passive){
                if (currentAI.aggressiveOnHit){
                    currentAI.passive = false;
                }
            }
            if (attacker.VisibleToTeam(this.team)){
                NotifyRadius(attacker, 64f);
                if (aggroTarget == null){
                    aggroTarget = attacker;
                }
            }
            else {
                // The unit investigates a point 8 to 16 units from the hidden attacker, or up to
                // 20 when the random point already lies outside 8, and alerts allies within 64 to
                // investigate near the attacker.
                if (attacker != null){
                    Vector2 reduce = Random.insideUnitCircle * 20f;
                    if (reduce.magnitude < 8f){
                        reduce = reduce.normalized * (8f + Random.value * 8f);
                    }
                    investigationTarget = attacker.truePos + reduce;
                }
                NotifyInvestigation(attacker.truePos, 64f);
            }
        }

        

        if (attacker != null && attacker.usingPower != null && !attacker.usingPower.noExtraDamage){
            dmg = ability.AdjustDamage(dmg, attacker.usingPower.fMode);
        }

        // Defense is subtracted before equipment modifiers. For example, 7 damage against defense
        // 3 leaves 4, and 2 against defense 3 is floored to 0. A cleaved defense is skipped once.
        if (!defenseCleaved){
            dmg -= repMan.defense;
        }
        else {
            defenseCleaved = false;
        }
        if (dmg < 0){
            dmg = 0;
        }

        if (!noUnstealthOnHit){
            stealthed = false;
        }
        // An attacker's position replaces the passed source direction.
        if (attacker != null){
            sourceDirection = attacker.truePos - truePos;
        }
        DamageReturn ret = DamageReturn.damaged;
        // A body raised more than 25 units avoids blockable hits entirely.
        if (drawer.drawBodyHeight > 25f && !unblockable){
            return DamageReturn.dodged;
        }
        // The defender's running power may turn the hit into a dodge or deflection, returned at
        // once.
        if (usingPower != null && !unblockable){
            ret = usingPower.OnDamage(dmg, attacker);
        }
        if (ret != DamageReturn.damaged){
            return ret;
        }

        if (attacker != null){
            int atkDmg = attacker.IsAttacking(dmg, this, sourceDirection, unblockable);
            atkDmg = IsDefending(atkDmg, attacker, sourceDirection, unblockable);

            dmg = atkDmg;
        }

        // A forced dodge is used once and returned after modifiers but before any health loss or
        // feedback.
        if (overrideToDodge){
            overrideToDodge = false;
            return DamageReturn.dodged;
        }

        GameObject damageObj = Instantiate(Resources.Load("damageBubble")) as GameObject;

        damageIndicator ind = damageObj.GetComponent<damageIndicator>();
        ind.damage = dmg;
        // Seeds the shared random generator with battleID plus turn number, so the indicator
        // direction is the same for this unit on a given turn.
        Random.InitState(battleID + manager.turnNumber);
        if (attacker != null){
            ind.velocity = ((Vector2)(transform.position - attacker.transform.position).normalized * 1f + Random.insideUnitCircle.normalized * 0.2f).normalized * 150f;
        }
        else {
            ind.velocity = Random.insideUnitCircle.normalized * 150f;
        }
        ind.transform.position = transform.position + new Vector3(0f, 6f, 0f);

        if (dmg > 0){
            soundPlayer.PlaySound(1);
        }
        else{
            soundPlayer.PlayFromResources("sounds/equipWeapon", 1f, 1f);
        }
        if (!noDrawer){
            if (dmg > 0){
                // Flash length grows with damage using integer division: 12 damage gives 2 + 2 =
                // 4.
                drawer.HitFlash(2 + (dmg / 5));
            }
            else{
                drawer.HitFlash(1);
            }
        }
        else {
            if (GetComponent<SpriteRenderer>() != null){
                flashManager.StartVisFlash(GetComponent<SpriteRenderer>(), 4, 0.05f, 0.05f);
                flashManager.StartFlash(GetComponent<SpriteRenderer>(), 2, 0.05f, 0.05f);
            }
        }

        if (invincible){

        }
        else if (incremental){
            health--;
        }
        else{
            if (dmg > 0){
                //if we're being hurt for the first time this turn, we can preview bleed on the health tag
                //the bleed won't show itself until next turn, so this is fine.
                if (health == totalHealth){
                    prebleed = 1;
                }
            }

            health = health - dmg;
        }
        // Unkillable units, or units with the last chance armed, are kept at 1 health. This uses
        // up the last chance; for example, 5 health taking 8 ends at 1.
        if (unkillable || lastChanceAvailable){
            if (health < 1){
                health = 1;
                lastChanceAvailable = false;
            }
        }

        camScript.inst.StartRumble(2f, 0.2f, 30f);
        if (team == player.inst.team){
            soundPlayer.PlaySound(35);
        }

        // Experience for killing any unit not on team 0 is added to the shared allyExp pool, even
        // when the unit is unkillable.
        if (health <= 0){
            health = 0;
            if (team != 0){
                allyExp += CalcExperience(attacker, this, true);
            }
            if (!unkillable){
                Die(attacker);
            }
        }
        if (hTag != null){
            hTag.UpdateHealth(health);
        }
        return DamageReturn.damaged;
    }

    public void SetBleed(bool bl){
        noBleed = !bl;
    }

    int prebleed = 0;
    bool noBleed;
    public ParticleSystem blockadeParticlesOnMe;

    

    /// <summary>
    /// Clamped to totalHealth, which may have bled below the original maximum.
    /// </summary>
    public void Heal(int amount){
        int newH = health + amount;
        if (newH > totalHealth){
            health = totalHealth;
        }
        else{
            health = newH;
        }
        hTag.UpdateHealth(health);
    }

    public void ResetTotalHealth(){
        totalHealth = repMan.vitality;
    }

    /// <summary>
    /// Gives all three equipped battle items to the attacker, except from units on the player's
    /// team.
    /// </summary>
    public void StealAllItems(unit attacker){
        if (team == player.Team()){
            return;
        }
        if (currentWeapon != null){
            itemStuff.AwardItemInBattle(currentWeapon, attacker);
            currentWeapon = null;
        }
        if (currentAccessory != null){
            itemStuff.AwardItemInBattle(currentAccessory, attacker);
            currentAccessory = null;
        }
        if (currentConsumable != null){
            itemStuff.AwardItemInBattle(currentConsumable, attacker);
            currentConsumable = null;
        }
    }

    public void HealWithEffect(int amount){
        Debug.Log(amount);
        Heal(amount);
        GameObject healObj = Instantiate(Resources.Load("healEffect")) as GameObject;
        healObj.transform.position = transform.position + new Vector3(0f, 6f, -5f);
        healObj.transform.parent = drawer.drawBody;
    }

    public void BuffEffect(){
        GameObject healObj = Instantiate(Resources.Load("healEffect")) as GameObject;
        healObj.transform.position = transform.position + new Vector3(0f, 6f, -5f);
        healObj.transform.parent = drawer.drawBody;
    }

    /// <summary>
    /// Schedules a Damage call after delay seconds of scaled time.
    /// </summary>
    public void DelayDamage(float delay, int dmg, unit attacker, Vector2 sourceDirection = default(Vector2), bool unblockable = false){
        StartCoroutine(DamageTimer(delay, dmg, attacker, sourceDirection, unblockable));
    }

    public int Defense(){
        return repMan.defense;
    }

    /// <summary>
    /// delayingDamage stays true while the timer runs; Damage is called with the original arguments
    /// afterwards.
    /// </summary>
    public IEnumerator DamageTimer(float delay, int dmg, unit attacker, Vector2 sourceDirection, bool unblockable){
        float timer = delay;
        while (timer > 0){
            float t = dt();
            timer -= t;
            delayingDamage = true;
            yield return true;
        }
        delayingDamage = false;
        Damage(dmg, attacker, sourceDirection, unblockable);
        yield break;
    }

    /// <summary>
    /// Priority: an EnemyTypeInfo component on this unit, then a positive override from the mob
    /// stats, then a positive unit override, then the represented character's level.
    /// </summary>
    public int CalcExperience(unit attacker, unit defender, bool kill)
    {

        EnemyTypeInfo ETI = GetComponent<EnemyTypeInfo>();
        if (ETI != null){
            return ETI.experience;
        }
        if (defender.mob)
        {
            if (defender.mobStats.experienceOverride > 0){
                return defender.mobStats.experienceOverride;
            }
        }
        if (defender.experienceOverride > 0){
            return defender.experienceOverride;
        }
        return defender.repMan.level;
    }

    /// <summary>
    /// Removes the AI, marks the character dead, records a death event for player-commanded units,
    /// and reports the death to the manager with the killer's battleID or -1. It spawns death
    /// effects, drops any item, and credits kills and silver for team 1. The GameObject is
    /// deactivated on the next manager update rather than here.
    /// </summary>
    public void Die(unit killer = null){
        if (immortal){ return; }
        if (unkillable) { return; }
        if (currentAI != null) { Destroy(currentAI); }
        if (blockadeParticlesOnMe != null){
            blockadeParticlesOnMe.transform.parent = null;
            blockadeParticlesOnMe.Pause();
        }
        int battleKillerID = -1;//-1 signals no killer, if it needs to be used
        if (repMan != null){
            repMan.dead = true;
        }
        if (killer != null){
            battleKillerID = killer.battleID;
        }
        //Record Data
        if (PlayerIsCommander()){
            Analytics.BattleRecording.Death d = new Analytics.BattleRecording.Death();
            d.location = transform.position;
            d.name = repMan.firstName;
            if (killer != null && killer.repMan != null){
                d.attacker = killer.repMan.firstName;
            }
            else {
                d.attacker = "N/A";
            }
            string kString = "UNKNOWN";
            if (killer != null){
                kString = killer.repMan.firstName;
            }
            Analytics.currentRecording.otherEvents.Add("Unit death - " + d.name + " at " + d.location + " to " + kString);
        }

        manager.ReportDead(battleID, battleKillerID);

        // Effects spawn at the drawn body when there is one, otherwise 4 units above the unit.
        Vector3 mustFindBody = (Vector2)transform.position + new Vector2(0f, 4f);
        if (!noDrawer){
            mustFindBody = drawer.drawBody.position;
        }

        GameObject deathObj = Instantiate(abilityPrefabs.inst.parryHit, mustFindBody + new Vector3(0f, 4f, 0f), Quaternion.identity);

        GameObject deathPopObj;
        // Effect precedence: a custom death effect, then the big explosion, then small smoke. Only
        // the small smoke is turned toward the killer.
        if (CustomDeathEffect().Length > 1){
            deathPopObj = Instantiate(Resources.Load<GameObject>("Deaths/" + CustomDeathEffect()), mustFindBody + new Vector3(0f, 4f, 0f), Quaternion.identity);    
        }
        else if (IsBig()){
            deathPopObj = Instantiate(Resources.Load<GameObject>("bigDeathExplode"), mustFindBody + new Vector3(0f, 4f, 0f), Quaternion.identity);
        }
        else {
            deathPopObj = Instantiate(abilityPrefabs.inst.smallSmokeEx01, mustFindBody + new Vector3(0f, 4f, 0f), Quaternion.identity);
        }
        
        if (killer != null && !IsBig() && CustomDeathEffect().Length <= 1){
            deathPopObj.transform.LookAt(killer.transform.position);
        }

        DropItem();
        GameObject skull = Instantiate(abilityPrefabs.inst.skullSpin, mustFindBody + new Vector3(0f, 2f, 0f), Quaternion.identity);
        soundPlayer.PlaySound(2);
        if (!noDrawer){
            repMan.dead = true;
        }
        // Team 1 deaths award silver, either a fixed override or (level / 2) + 1 using integer
        // division: level 5 gives 3.
        if (team == 1){
            manager.inst.kills ++;
            if (overrideSilver >= 0){
                manager.inst.silver += overrideSilver;
            }
            else{
                manager.inst.silver += (repMan.level / 2) + 1; 
            }
        }
        dieOnNextUpdate = true;

        camScript.inst.StartRumble(3f, 0.4f, 50f);
        dead = true;
        Debug.Log("making ya dead");
    }

    int overrideSilver = -1;
    public void SetOverrideSilver(int s){
        overrideSilver = s;
    }

    /// <summary>
    /// The drop object is unparented, moved to the unit and shown; it is then forgotten so it
    /// cannot drop twice.
    /// </summary>
    public void DropItem(){
        if (itemDrop == null){
            return;
        }
        itemDrop.transform.parent = null;
        itemDrop.transform.position = transform.position;
        itemDrop.gameObject.SetActive(true);
        itemDrop = null;
    }

    public Vector2 GetHome(){
        return home;
    }

    /// <summary>
    /// Also moves the physics body, so acting starts from the new home.
    /// </summary>
    public void SetHome(Vector2 v, int elev = 0){
        home = v;
        homeElevation = elev;
        if (physSimRig != null){
            physSimRig.transform.position = (Vector3)v;
        }
    }

    /// <summary>
    /// Last queued point, which is where new movement or path searches start.
    /// </summary>
    public Vector2 GetCurrentDragPoint(){
        if (queue.Length < queuePoints) return home;
        return queue[queuePoints].position;
    }

    /// <summary>
    /// Returns -1 for units without a first power.
    /// </summary>
    public int GetCooldown(int index){
        if (powers.Length == 0 || powers[0] == null){
            return -1;
        }
        return cooldowns[index];
    }
    
    public void SetInvincible(bool b){
        invincible = b;
    }

    public void SetIncremental(bool b){
        incremental = b;
    }

    public void SetImmortal(bool b){
        immortal = b;
    }

    public void EndAct(){

    }

    float visionRange = 48f;

    public float GetVisionRange(){
        return visionRange;
    }

    public string CustomDeathEffect(){
        if (GetComponent<CustomDeathEffect>() != null){
            return GetComponent<CustomDeathEffect>().effect;
        }
        return string.Empty;
    }

    public Vector2 Pos(){
        return (Vector2)transform.position;
    }

    bool enemyInVision;
    bool enemyInVisionCheckedThisUpdate;

    /// <summary>
    /// Checks whether any active enemy is within 48 units with clear line of sight, optionally only
    /// enemies of one team. The result is cached per update. During acting it uses current
    /// positions; otherwise it uses both units' homes. A shrouded unit cannot see enemies that are
    /// outside shroud.
    /// </summary>
    public bool EnemyInVisionRange(int enemyTeam = -1){        
        if (enemyInVisionCheckedThisUpdate){
            return enemyInVision;
        }
        enemyInVisionCheckedThisUpdate = true;
        Vector2 compareTo = home;
        if (manager.GetCurrentState() == 1){
            compareTo = transform.position;
        }
        if (manager.allUnits == null) { return false; }
        for (int i = 0; i < manager.allUnits.Length; i ++){
            unit u = manager.allUnits[i];
            if (u == null) { continue; }
            if (!u.gameObject.activeSelf) { continue; }
            if (u.team != team){
                if (enemyTeam == -1 || u.team == enemyTeam){
                    if (!u.InShroud() && InShroud()){
                        continue;
                    }
                    if (manager.GetCurrentState() == 1){
                        if ((u.Pos() - compareTo).magnitude <= visionRange){
                            if (Physics2D.Linecast(u.Pos(), compareTo, abilityPrefabs.inst.justObstMask).collider == null){
                                enemyInVision = true;
                                return true;
                            }
                        }
                    }
                    else {
                        if ((u.home - compareTo).magnitude <= visionRange){
                            if (Physics2D.Linecast(u.home, compareTo, abilityPrefabs.inst.justObstMask).collider == null){
                                enemyInVision = true;
                                return true;
                            }
                        }
                    }
                }
            }
        }
        enemyInVision = false;
        return false;
    }

    /// <summary>
    /// Inactive or dead units are hidden; allies always see each other. A stealthed unit is hidden.
    /// Otherwise the unit is visible unless concealed, and even a concealed unit is revealed when a
    /// unit of team t is within its vision range with clear sight.
    /// </summary>
    public bool VisibleToTeam(int t){
        if (!(gameObject.activeSelf)){
            return false;
        }
        if (Dead()){
            return false;
        }

        if (team == t){
            return true;
        }
        if (!stealthed){
            if (!Concealed() || EnemyInVisionRange(t)){
                return true;
            }
            
        }
        return false;
    }

    /// <summary>
    /// Line of sight only, between truePos values against obstacles; range is not considered.
    /// </summary>
    public bool VisibleToUnit(unit u){
        LayerMask justObst = abilityPrefabs.inst.justObstMask;
        if (Physics2D.Linecast(u.truePos, truePos, justObst).collider != null){
            return false;
        }
        return true;
    }

    public bool Flying(){
        return false;
    }

    /// <summary>
    /// Adds v to the existing knock-back as vectors. A velocity of 10 along x plus (0, 10) becomes
    /// about 14.1 on the diagonal.
    /// </summary>
    public virtual void AddKnockBackVelocity(Vector2 v){
        status.knockedBack = true;
        Vector2 add = status.knockBackVelocity * status.knockBackVector + v;
        status.knockBackVector = add.normalized;
        status.knockBackVelocity = add.magnitude;
    }
    
    public virtual void SetKnockBackVelocity(Vector2 v){
        status.knockedBack = true;
        status.knockBackVector = v.normalized;
        status.knockBackVelocity = v.magnitude;
    }

    public virtual void AddKnockUpVelocity(float v){
        status.knockedUp = true;
        status.knockUpVelocity += v;
    }

    /// <summary>
    /// Replaces the upward velocity and lifts the drawn body to at least 8 units locally if it was
    /// below 7.
    /// </summary>
    public virtual void SetKnockUpVelocity(float v){
        status.knockedUp = true;
        status.knockUpVelocity = v;
        Transform body = drawer.drawBody;
        if (body.localPosition.y < 7f){
            body.transform.localPosition = new Vector3(body.localPosition.x, 8f, body.localPosition.z);
        }
    }

    /// <summary>
    /// Sets the drawer's body height and marks the unit as knocked up, so the status update handles
    /// its fall.
    /// </summary>
    public virtual void SetDrawBodyY(float y){
        if (drawer == null) return;
        Transform body = drawer.drawBody;
        if (body == null) return;
        drawer.drawBodyHeight = y;
        status.knockedUp = true;
    }
    
    public virtual Transform GetDrawBody(){
        if (drawer != null && drawer.drawBody != null) return drawer.drawBody;
        return null;
    }

    public bool Immobilized(){
        return cannoneerDeployed;
    }

    public bool MobDrawOverride(){
        return cannoneerDeployed;
    }

    public float HomeDistanceFrom(Vector2 v){
        return Vector2.Distance(home, v);
    }

    /// <summary>
    /// Plans a power directly without aiming. It is refused when the last order is already a power,
    /// the slot is empty, out of range, cooling down or already queued, or the firing mode cannot
    /// be set. On success it queues the order, starts the ability buffer and may end movement.
    /// </summary>
    public bool UseAbilityPlan(int i, Vector2 clickPos, ability.FiringMode abf = ability.FiringMode.Manual, bool noAITarget = false){
        if (LastQueuePoint().power != null){
            return false;
        }
        if (i >= powers.Length){
            return false;
        }
        if (powers[i] == null){
            return false;
        }
        if (cooldowns[i] >= 1){
            return false;
        }
        if (powers[i].queued){
            return false;
        }
        ability a = powers[i];
        if (!a.AttemptSetFiringMode(abf)){
            return false;
        }
        abilitiesPlanned.Add(a);
        queuePoints ++;
        queue[queuePoints] = new order(truePos, a, CurrentSecondsInOrder());
        abilityBufferTimer = a.bufferTilNextAbility;
        totalBufferTimer = abilityBufferTimer;
        if (a.expendsMove){
            spendingLeft = 0;
        }
        usedAbility = true;
        // Abilities marked canUseAbilityAfterward leave usedAbility false, so further abilities
        // can still be planned this turn.
        if (a.canUseAbilityAfterward){
            usedAbility = false;
        }
        a.queued = true;

        if (currentAI != null && !noAITarget){
            unit u = null;
            clickPos = aiTools.TargetForAbility(this, queuePoints, out u, 5f, false);
        }
        return true;
    }

    bool movingNextTurn;
    public bool MovingNextTurn(){
        return movingNextTurn;
    }
    /// <summary>
    /// Puts the item in the slot matching its type. An occupied slot is replaced only when
    /// removeCurrent is true.
    /// </summary>
    public void Equip(battleEquipable be, bool removeCurrent = false){
        if (be is battleWeapon){
            if (currentWeapon == null || removeCurrent){
                currentWeapon = (battleWeapon)be;
            }
            return;
        }
        if (be is battleAccessory){
            if (currentAccessory == null || removeCurrent){
                currentAccessory = (battleAccessory)be;
            }
            return;
        }
        if (be is battleConsumable){
            if (currentConsumable == null || removeCurrent){
                currentConsumable = (battleConsumable)be;
            }
        }
    }

    public List<statusCondition> allConditions = new List<statusCondition>();

    /// <summary>
    /// The owner is set before Start so the condition can reach the unit from its start hook.
    /// </summary>
    public void AddStatus(statusCondition sc){
        sc.self = this;
        allConditions.Add(sc);
        sc.Start();
    }

    public void RemoveStatus(statusCondition sc){
        allConditions.Remove(sc);
    }

    /// <summary>
    /// True if any active status condition blocks AI control.
    /// </summary>
    public bool ConditionPreventsAI(){
        foreach(statusCondition sc in allConditions){
            if (sc.preventAI) return true;
        }
        return false;
    }

    /// <summary>
    /// Only a firecloak accessory gives fire resistance.
    /// </summary>
    public bool FireResist(){
        if (currentAccessory is firecloak) return true;
        return false;
    }
}
