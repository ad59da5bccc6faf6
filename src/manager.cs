/*
 * Keeps every unit, updater, notifier and team AI of a battle in fixed-size arrays and drives the
 * turn cycle through currentState: 3 before the first planning phase, 0 while planning, 1 while
 * the acting phase runs, and 2 after a win or loss, while 4 blocks entry into planning.
 * FixedUpdate runs the phase logic in DoFixedUpdate, then steps units and updaters in a fixed
 * order, repeated speed times. PlanningPhase starts the ToPlanning coroutine, which lets AIs plan
 * and switches to state 0. A phase-button press then starts ToCommence, which lets AIs commit and
 * calls ActingPhase. Once nothing is still moving, the acting timer is shortened, and when it runs
 * out ResolveBattles either declares a win or returns to planning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//This script holds any unit used by the game, moves them according to their traits, and indicates the end of rounds/battles
public class manager : MonoBehaviour
{
    public static bool multiplayer = false;
    public bool canWin = true;

    public bool canLose = true;

    public float minWidth = 450f;

    public float minHeight = 300f;

    /// <summary>
    /// Counts phase-logic steps taken while not loading; state 3 may enter planning only once it
    /// reaches zero. Awake sets it to 15.
    /// </summary>
    private int firstUpdates = 5;

    public int speed = 1;
    public static bool menu;
    public static bool cutscene;
    public static bool cannotExecute = false;
    public static bool preventTurnEnd = false;
    public static bool map;
    public static int turnNumber;
    private bool hasWon = false;
    /// <summary>
    /// Update holds this at 3 during an fgm cutscene and counts it down afterwards, so
    /// MenuOrCutscene stays true for two more frames after the cutscene ends.
    /// </summary>
    private static int bufferFromCutscene = 0;
    public static bool stillActing;
    private bool hasLost = false;
    public static manager inst;
    public Color[] teamColors;
    private teamAI[] AIs;
    private int AIcount = 0;
    public int silver;
    public int kills = 0;
    public bool worldMap;
    public Vector2 mapBounds;
    public Vector2 windVelocity;
    /// <summary>
    /// The value unit.timeScale returns to when a timed or tooltip pause ends.
    /// </summary>
    private float savedUnitTimeScale = 1f;
    /// <summary>
    /// 3 before the first planning phase, 0 planning, 1 acting, 2 won or lost; 4 is checked to
    /// refuse any planning transition.
    /// </summary>
    public int currentState = 3;
    public bool waiting = false; //Is anyone moving?
    private bool waitingForStart = true;
    public static unit[] allUnits; //All units in the game
    public static int numUnits;
    public static int unitsAlive;

    public static int unitsActive;//numUnits, but only units currently moving
    public static int objectsActive;
    /// <summary>
    /// Indexed by battleID, like allUnits.
    /// </summary>
    public static bool[] alive;
    public static bool totalPause;
    public bool phaseButtonPressed = false;
    public static bool killBlips = false;
    public bool waitAnotherFrame = false;//Makes sure a changed deathcheck is called in all units (as potentially the unit moving objects can appear moving late), change this at your own risk
    private bool ending = false;
    public bool noTransitionSound = false;
    public notifyMe[] notifiers;//Portraits, estleads, sea, and these
    public bool hasReplay = false;
    private gameState lastReplay;
    public bool waitingForAIs = false;//Report back when itll be able to plan
    public static Vector2 topBound;
    public static Vector2 lowBound;
    public Vector2 tb;
    public Vector2 lb;
    public static bool STAYONNOPHASE = false;//For dev's sake

    /// <summary>
    /// Used as the wrap step of unitTimer. It becomes 2 when the replay keys are held past 1.1 s
    /// and goes back to 1 in PlanningPhaseMain.
    /// </summary>
    public int playSpeedFraction = 1;
    private float timer = 0f;
    public bool alreadyWon = false;
    private float pauseTimer = 0f;//For petrification
    private bool paused = false;
    public float turnTimer;//How long does the battle last?
    /// <summary>
    /// Decremented once per physics step and wrapped back above zero by playSpeedFraction;
    /// ActingPhase sets it to 2.
    /// </summary>
    private int unitTimer;
    private float repTimer = 0f;//replaying from start of battle
    private bool doReplay;

    public updateMe[] updaters;
    private int numUpdaters = 0;

    public static bool replaying = false;

    private bool waitingToStartPlanning = false;

    private float stillActingTimer = 0f;

    /// <summary>
    /// HasWon and HasLost return false when no manager exists, so other code can query them outside
    /// a battle.
    /// </summary>
    public static bool HasWon()
    {
        if (inst == null)
        {
            return false;
        }
        return inst.hasWon;
    }
    public static bool HasLost()
    {
        if (inst == null)
        {
            return false;
        }
        return inst.hasLost;
    }
    /// <summary>
    /// Marks the battle won without changing currentState, and sets the game speed target back to
    /// 1.
    /// </summary>
    public static void Won()
    {
        inst.hasWon = true;
        inst.OverrideSpeed(1f);
    }

    public static bool IsPaused()
    {
        return inst.paused;
    }

    private void Awake()
    {
        // Static fields outlive a scene, so Awake resets them before registering this manager as
        // inst. On the world map it builds neither the battle UI nor the registries.
        turnNumber = 0;
        firstUpdates = 15;
        uiTimeline.disableTimeline = false;
        player.noDrag = false;
        cannotExecute = false;
        baseAI.ClearAIs();
        inst = this;
        currentState = 3;
        totalUI.excuseUISpawn = true;

        if (!worldMap)
        {
            totalUI.inst = (GameObject.Instantiate(Resources.Load("TOTALUI")) as GameObject).GetComponent<totalUI>();
        }

        if(!worldMap){
        DoAwake();
        }
    }
    private void Start()
    {
        if (inst == this)
        {
            GameObject.Instantiate(Resources.Load<GameObject>("PointScorer"));
        }
        unit.allyExp = 0;
        multiplayer = fgm.IsMultiplayer();
    }

    public void ReportUpdater(updateMe um)
    {
        // When the array is full, ClipUpdaters compacts the live entries into a fresh 1000-slot
        // array before the new one is appended.
        if (numUpdaters >= updaters.Length)
        {
            ClipUpdaters();
            Debug.Log("clipping");
        }
        updaters[numUpdaters] = um;
        numUpdaters++;
    }

    /// <summary>
    /// Entries whose object has been destroyed compare equal to null under Unity's rules and are
    /// dropped. For example, 1000 entries with 300 destroyed leave numUpdaters at 700.
    /// </summary>
    private void ClipUpdaters()
    {
        updateMe[] old = updaters;
        numUpdaters = 0;
        updaters = new updateMe[1000];
        for (int i = 0; i < old.Length; i++)
        {
            if (old[i] == null)
            {
                continue;
            }
            if (old[i].gameObject == null)
            {
                continue;
            }
            updaters[numUpdaters] = old[i];
            numUpdaters++;
        }
    }

    public void KillAllUnits()
    {
        for (int i = 0; i < numUnits; i++)
        {
            if (allUnits[i] == null)
            {
                continue;
            }
            Destroy(allUnits[i].gameObject);
        }
    }

    public static Color GetTeamColor(int i, bool commandable = true, bool potentialAlly = false)
    {
        return tools.GetTeamColor(i, commandable, potentialAlly);
    }

    public static Vector2 WindVelocity()
    {
        return inst.windVelocity;
    }

    public static Vector2 MapBounds()
    {
        return inst.mapBounds;
    }

    public static bool MenuOrCutscene()
    {
        // True while any menu, loading screen, short screen or cutscene is showing, or during the
        // short buffer after a cutscene. Input handling and FixedUpdate both stop on it.
        bool result = systemMenu.active;
        return result || menu || (bufferFromCutscene > 0) || cutscene || fgm.cutscene || loadingScreen.isLoading || shortScreen.Active();
    }

    public void DoAwake()
    {
        // Capacities are fixed here: 10 team AIs and 1000 slots each for units, updaters and
        // notifiers.
        AIs = new teamAI[10];
        AIcount = 0;

        allUnits = new unit[1000];
        numUnits = 0;
        unitsAlive = 0;
        alive = new bool[1000];

        updaters = new updateMe[1000];

        notifiers = new notifyMe[1000];

        // Bounds of ±500 give 1000 by 1000, already above SetTopLow's 850 by 550 minimum, so they
        // are stored unchanged.
        SetTopLow(new Vector2 (500f, 500f), new Vector2 (-500f, -500f));
    }

    public void Reset()
    {
        // Clears the unit registry into 100-slot arrays; updaters, notifiers and AIs are left as
        // they are.
        allUnits = new unit[100];
        numUnits = 0;
        unitsAlive = 0;
        alive = new bool[100];
    }

    public static void Pause(float seconds)
    {
        // Freezes unit time for the given seconds; FixedUpdate counts the timer down and restores
        // savedUnitTimeScale.
        inst.paused = true;
        inst.pauseTimer = seconds;
        unit.timeScale = 0f;
    }

    public void OverrideSpeed(float speed)
    {
        toSpeed = speed;
    }

    private void Update()
    {
        if (fgm.cutscene)
        {
            bufferFromCutscene = 3;
        }
        else
        {
            bufferFromCutscene--;
        }
        if (fgm.MenuIsOpen())
        {
            return;
        }
        // Two Fire1 presses within 0.4 s count as a double tap. During planning the second press
        // ends the phase, or plays a deny sound if the player is aiming.
        doubleTapTimer -= Time.deltaTime;
        if(Input.GetButtonDown("Fire1") && !preparationsMenu.preparing && !cannotExecute&& !MenuOrCutscene() && currentState == 0)
        {
            if(doubleTapTimer > 0)
            {
                if (cannotExecute || player.Aiming())
                {
                    soundPlayer.PlayFromResources("sounds/deny", 1f, 1f);
                }
                else
                {
                    PressPhaseButton();
                }
            }
            doubleTapTimer = 0.4f;
        }
        // In the preparations menu a double tap goes to PressPhaseButton, which then calls
        // preparationsMenu.Ready.
        if (preparationsMenu.preparing && Input.GetButtonDown("Fire1") && !MenuOrCutscene())
        {
            if (doubleTapTimer > 0)
            {
                PressPhaseButton();
            }
            doubleTapTimer = 0.4f;
        }
        CheckForReplayButton();
        // FastForward toggles the speed target between 1 and 3, only while acting in single
        // player. It is ignored while Win is held, because Win is also the replay modifier.
        if(!multiplayer && !Input.GetButton("Win") && Input.GetButtonDown("FastForward") && currentState == 1)
        {
            if (toSpeed == 1f)
            {
                toSpeed = 3f;
            }
            else
            {
                toSpeed = 1f;
            }
        }
        // Leaving the acting phase or entering a cutscene always brings the speed target back to
        // 1.
        if (currentState != 1)
        {
            toSpeed = 1f;
        }
        if (fgm.cutscene || cutscene)
        {
            toSpeed = 1f;
        }
    }

    private void CheckForReplayButton()
    {
        // While Win is held during planning with a stored replay: pressing Replay restarts
        // repTimer. Holding it past 1.1 s requests a replay at playSpeedFraction 2. Releasing it
        // earlier requests a replay at the current fraction.
        if (currentState == 0 && Input.GetButton("Win") && Input.GetButtonDown("Replay") && hasReplay && !multiplayer)
        {
            repTimer = 0f;
        }
        if (currentState == 0 && Input.GetButton("Win") && Input.GetButton("Replay") && hasReplay && !multiplayer)
        {
            repTimer += Time.deltaTime;
            if (repTimer > 1.1f)
            {
                doReplay = true;
                playSpeedFraction = 2;
            }
        }
        if (currentState == 0 && Input.GetButton("Win") && Input.GetButtonUp("Replay") && hasReplay && !multiplayer)
        {
            doReplay = true;
        }

    }

    public int GetFrameSpeed()
    {
        return speed;
    }

    private float doubleTapTimer = 0f;

    /// <summary>
    /// Target for Time.timeScale, approached gradually in FixedUpdate.
    /// </summary>
    private float toSpeed = 1f;

    private void FixedUpdate()
    {
        // Time.timeScale moves toward toSpeed by 10 × fixedDeltaTime per step. With a 0.02 s step
        // that is 0.2 per step, so going from 1 to 3 takes 10 steps. This easing runs even while
        // menus stop the rest.
        Time.timeScale = tools.MoveFloatTowards(Time.timeScale, toSpeed, Time.fixedDeltaTime * 10f);
        int replayMulti = speed;
        // Menus and cutscenes halt the simulation except in state 4.
        if ((MenuOrCutscene() && currentState != 4) || totalPause)
        {
            return;
        }

        unitDrawer.idleAnimTimer -= Time.fixedDeltaTime;
        if(unitDrawer.idleAnimTimer < 0f)
        {
            unitDrawer.idleAnimTimer += unitDrawer.IDLE_ANIMTIMER_TOTAL;
        }

        tb = topBound;
        lb = lowBound;
        // A tooltip pause holds units frozen for as long as it lasts. A timed pause ends only once
        // pauseTimer runs out and no tooltip pause remains.
        if (paused || Tooltip.PauseGame)
        {
            pauseTimer -= Time.fixedDeltaTime;
            unit.timeScale = 0f;
            if (!Tooltip.PauseGame)
            {
                if (pauseTimer < 0f)
                {
                    pauseTimer = 0f;
                    paused = false;
                    unit.timeScale = savedUnitTimeScale;
                }
            }
        }
        else
        {
            if (unit.timeScale == 0f)
            {
                unit.timeScale = savedUnitTimeScale;
            }
        }
        // Outside the acting phase, DoFixedUpdate runs here as well as inside the loop below, so
        // with speed 1 it runs twice per physics step. During acting only the loop runs it.
        if (!worldMap && currentState != 1)
        {
            DoFixedUpdate();
        }
        if (!worldMap)
        {
            // Each of the speed repetitions runs phase logic, then UpdateCallFromManager on every
            // active unit before any DoLateUpdate, then the same two passes over updaters. The
            // unit passes walk every slot, not just numUnits.
            for (int replays = 0; replays < replayMulti; replays++)
            {



                DoFixedUpdate();

                //Update all units
                for (int i = 0; i < allUnits.Length; i++)
                {
                    if (allUnits[i] == null)
                    {
                        continue;
                    }
                    if (allUnits[i].active && allUnits[i].gameObject.activeInHierarchy)
                    {
                        allUnits[i].UpdateCallFromManager();
                    }
                }
                for (int i = 0; i < allUnits.Length; i++)
                {
                    if (allUnits[i] == null)
                    {
                        continue;
                    }
                    if (allUnits[i].active && allUnits[i].gameObject.activeInHierarchy)
                    {
                        allUnits[i].DoLateUpdate();
                    }
                }
                // Cleared after the unit passes, so a click is seen by units within a single pass
                // only.
                unit.mouseClick = false;
                for (int i = 0; i < numUpdaters; i++)
                {
                    if (updaters[i] == null)
                    {
                        continue;
                    }
                    updaters[i].DoFixedUpdate();
                }
                for (int i = 0; i < numUpdaters; i++)
                {
                    if (updaters[i] == null)
                    {
                        continue;
                    }
                    updaters[i].DoLateUpdate();
                }
            }
            // Recounted once per physics step, after all repetitions.
            CheckUnitsForStop();
            unitTimer--;
            if (unitTimer < 0)
            {
                unitTimer += playSpeedFraction;
            }
        }
    }

    public float GetTurnTimer()
    {
        return turnTimer;
    }

    private void DoFixedUpdate()
    {
        // The first planning phase starts only after the warm-up count runs out, loading is done
        // and no cutscene plays.
        if (firstUpdates <= 0 && !fgm.cutscene && loadingScreen.done && currentState == 3)
        {
            PlanningPhase();
        }
        if (!loadingScreen.isLoading)
        {
            firstUpdates--;
        }
        // In the acting phase, timer counts down from the 14 s set by ActingPhase and turnTimer
        // counts up. Both use unit time and stop while actionPauser is paused.
        if (currentState == 1)
        {
            if (!actionPauser.paused)
            {
                timer -= unit.fdt();
                turnTimer += unit.fdt();
            }
            if (!unit.someoneMoving)
            {
                soundPlayer.StopClip();
            }
            if (actionPauser.paused && soundPlayer.IsPlaying())
            {
                soundPlayer.StopClip();
            }
            if (timer < 0.5f)
            {
                killBlips = true;
            }
            // waiting goes true only once the timer expires, and the turn-end check below needs
            // it.
            if(timer < 0f)
            {
                waiting = true;
            }
            // Once no unit, object or unit arrow is active, the remaining time is cut once, with
            // ending blocking repeats until PlanningPhaseMain clears it. If everything stopped
            // within the first 0.5 s (more than 13.5 s left), 1.4 s remain; otherwise 0.4 s.
            if (unitsActive <= 0 && objectsActive <= 0 && !ending && GameObject.Find("unitArrow") == null)
            {
                if (soundPlayer.IsPlaying())
                {
                    soundPlayer.StopClip();
                }
                if (timer > 13.5f)
                {
                    timer = 1.4f;
                }
                else
                {
                    timer = 0.4f;
                }
                killBlips = true;
                ending = true;
            }
        }
        // The turn resolves only when waiting is set, no unit reported moving this step, no Shove
        // arrived, nothing is paused, and preventTurnEnd is off.
        if (!preventTurnEnd && currentState == 1 && !unit.someoneMoving && !waitAnotherFrame && waiting && !actionPauser.paused)
        {
            ResolveBattles();
            orderBlip.Allow();
        }
        // Units must set someoneMoving again every step for it to hold.
        unit.someoneMoving = false;
        if (waiting && phaseButtonPressed && !actionPauser.paused)
        {
            // During planning, PlanningPhaseMain has set waiting, so a phase-button press starts
            // ToCommence. The waitingForAIs guard keeps a second press from starting another one
            // while AIs are busy.
            switch (currentState)
            {
                case 0:
                    if (!waitingForAIs && !multiplayer)
                    {
                        waitingForAIs = true;
                        StartCoroutine(ToCommence());
                    }
                    break;
            }
        }
        else if(doReplay && currentState == 0 && !multiplayer)
        {
            // Replays the last turn through ActingPhase(false), which neither counts a turn nor
            // stores a new replay.
            lastReplay.CreateReplay();
            ActingPhase(false);
            doReplay = false;
        }
        // Both flags last only one phase-logic step.
        phaseButtonPressed = false;
        waitAnotherFrame = false;
    }

    public static void Shove()
    {
        // Delays turn resolution by one phase-logic step.
        inst.waitAnotherFrame = true;
    }

    public static void PressPhaseButton()
    {
        if (fgm.CutsceneOrMenu())
        {
            return;
        }
        // In the preparations menu an empty draft is ignored; otherwise the menu is readied and no
        // phase flag is set.
        if (preparationsMenu.preparing)
        {
            if(partyMenu.inst.GetDraft().Length == 0)
            {
                return;
            }
            soundPlayer.PlayFromResources("sounds/equipWeapon", 1f, 1f);
            soundPlayer.PlayFromResources("sounds/lowhit", 1f, 1f);
            soundPlayer.PlayFromResources("sounds/totemUnlock", 1f, 1f);
            preparationsMenu.Ready();
            return;
        }
        if (cannotExecute)
        {
            return;
        }
        // Consumed by the next DoFixedUpdate; it has effect only while the manager is waiting in
        // state 0.
        inst.phaseButtonPressed = true;
    }

    public void GiveMoreTime(float f)
    {
        // Only ever extends the acting timer; a shorter value is ignored.
        if (timer < f)
        {
            timer = f;
        }
    }

    public void CheckUnitsForStop()
    {
        // Counts units whose object is active and who report StillMoving; planning always yields
        // zero. A mob counts as one extra active unit, and its flag is cleared, so the mob must
        // raise it each step.
        if (currentState == 0)
        {
            unitsActive = 0;
            return;
        }
        unitsActive = 0;
        for (int i = 0; i < allUnits.Length; i++)
        {
            if (allUnits[i] == null)
            {
                continue;
            }
            if (allUnits[i].gameObject.activeSelf)
            {
                if (allUnits[i].StillMoving())
                {
                    unitsActive++;
                    continue;
                }
            }
        }
        if (mob.mobActing)
        {
            unitsActive++;
            mob.mobActing = false;
        }
    }

    public static void ReportStop(int id)
    {
    }

    public static void ReportDead(int id, int killerId)
    {
        // The notifier list ends at the first null, since ReportNotifier fills the lowest free
        // slot.
        for (int i = 0; i < inst.notifiers.Length; i++)
        {
            if (inst.notifiers[i] == null)
            {
                break;
            }
            inst.notifiers[i].ReportDead(allUnits[id], allUnits[killerId]);
        }
        // id and killerId are battleIDs, that is, indices into allUnits and alive.
        alive[id] = false;
        unitsAlive--;
        player.CountUnits();
        if (inst.canWin)
        {
            if (inst.CheckForWin())
            {
                // A win caused by this death spawns the last-kill effect at the dead unit's
                // position.
                GameObject f = GameObject.Instantiate<GameObject>(abilityPrefabs.inst.lastKill, allUnits[id].truePos, Quaternion.identity);
            }
        }
        inst.CheckForLose();
        player.UpdateFriendlies();
        for (int i = 0; i < inst.notifiers.Length; i++)
        {
            if (inst.notifiers[i] == null)
            {
                break;
            }
            inst.notifiers[i].ReportDead(allUnits[id], allUnits[killerId]);
        }
    }

    public void ReportNotifier(notifyMe nm)
    {
        // Takes the first empty slot; if all 1000 are filled, the notifier is not stored.
        for (int i = 0; i < notifiers.Length; i++)
        {
            if (notifiers[i] == null)
            {
                notifiers[i] = nm;
                break;
            }
        }
    }

    public static void ReportRevived(int id, unit u)
    {
        // Only a dead id is counted back, so reviving a living unit leaves unitsAlive unchanged.
        if (!alive[id])
        {
            alive[id] = true;
            unitsAlive++;
        }
    }

    public static void AddUnit(unit u)
    {
        // battleID is the unit's index in allUnits, which every id-based report relies on.
        u.battleID = numUnits;

        allUnits[numUnits] = u;
        alive[numUnits] = true;
        // A unit added during planning gets PlanningPhase at once, so it joins the turn in
        // progress.
        if(inst.currentState == 0)
        {
            u.PlanningPhase();
        }
        numUnits++;
        unitsAlive++;

        player.UpdateFriendlies();
    }

    public static void KillUnit(int i)
    {
        alive[i] = false;
        unitsAlive--;
    }

    private void ResolveBattles()
    {
        // CheckForWin calls Win itself on success; otherwise the game returns to planning.
        if (!canWin || !CheckForWin())
        {
            PlanningPhase();
        }
    }

    public static void ReportAI(teamAI tai)
    {
        inst.PReportAI(tai);
    }

    public void PReportAI(teamAI tai)
    {
        AIs[AIcount] = tai;
        AIcount++;
    }

    public void PlanningPhase()
    {
        // Once stillActing is reported, planning waits 0.5 s of unit time, reduced by one unit
        // step per call. Each loop body returns, so it runs at most once per call, and ToPlanning
        // starts only on a later call after the delay.
        if (waitingToStartPlanning)
        {
            return;
        }
        while (stillActing)
        {
            stillActing = false;
            stillActingTimer = 0.5f;
            return;
        }
        while(stillActingTimer > 0f)
        {
            stillActingTimer -= unit.fdt();
            return;
        }
        StartCoroutine(ToPlanning());
    }

    public void PlanningPhaseMain()
    {
        // State 4 refuses the switch, and STAYONNOPHASE keeps the manager in state 3.
        if (currentState == 4)
        {
            return;
        }
        if (STAYONNOPHASE)
        {
            NoPhase();
            return;
        }
        playSpeedFraction = 1;
        for (int i = 0; i < notifiers.Length; i++)
        {
            if (notifiers[i] == null)
            {
                break;
            }
            notifiers[i].PlanningPhase();
        }
        for (int i = 0; i < updaters.Length; i++)
        {
            if (updaters[i] == null)
            {
                continue;
            }
            updaters[i].PlanningPhase();
        }
        // -1 is Unity's never-sleep setting, so the screen stays on.
        Screen.sleepTimeout = -1;
        soundPlayer.StopClip();
        if (!worldMap && !noTransitionSound)
        {
            soundPlayer.PlayFromResources("sounds/planningph", 1f, 1f);
        }
        ending = false;

        transition.TransitionTo(0);

        // State 0 with waiting set lets the next phase-button press commence the turn.
        currentState = 0;
        // Only living units in the first numUnits slots get PlanningPhase. EndAct below goes to
        // every active unit with an active object, whether alive or not.
        for (int i = 0; i < numUnits; i++)
        {
            if (!alive[i])
            {
                continue;
            }
            allUnits[i].PlanningPhase();

        }
        killBlips = false;
        waiting = true;
        AIAggroTargets();

        for (int i = 0; i < allUnits.Length; i++)
        {
            if (allUnits[i] == null)
            {
                continue;
            }
            if(allUnits[i].active) {
                if (allUnits[i].gameObject.activeSelf)
                {
                    allUnits[i].EndAct();
                }
            }
        }
        waitingToStartPlanning = false;
    }

    public void NoPhase()
    {
        currentState = 3;
    }

    private void AIAggroTargets()
    {
        for (int i = 0; i < AIcount; i++)
        {
            if (AIs[i] == null)
            {
                continue;
            }
            AIs[i].AssignAggroTargets();
        }
    }

    private System.Collections.IEnumerator ToPlanning()
    {
        if (currentState == 4 )
        {
            yield break;
        }

        if (STAYONNOPHASE)
        {
            NoPhase();
            yield break;
        }
        // Analytics start the match only on the first planning phase, which follows state 3.
        if(currentState == 3)
        {
            Analytics.StartMatch();
        }

        // waitingForAIs stays true until every AI has planned, so the phase button cannot commence
        // meanwhile.
        waitingForAIs = true;
        for (int i = 0; i < baseAI.numAIs; i++)
        {
            if (baseAI.allAIs[i] == null)
            {
                continue;
            }
            if(baseAI.allAIs[i].Prevented())
            {
                continue;
            }
            // Every AI that is not prevented gets PrePlanningPhase before the units switch to
            // planning, and PlanningPhase after.
            baseAI.allAIs[i].PrePlanningPhase();
        }
        PlanningPhaseMain();
        for (int i = 0; i < baseAI.numAIs; i++)
        {
            if (baseAI.allAIs[i] == null)
            {
                continue;
            }
            if (baseAI.allAIs[i].Prevented())
            {
                continue;
            }
            baseAI.allAIs[i].PlanningPhase();
            // A gruntAI is waited on frame by frame until it reports planned. AIs that do not plan
            // on commence run PlanMove now, one after another, with an extra frame after each.
            while (!baseAI.allAIs[i].planned && baseAI.allAIs[i] is gruntAI) {
                yield return true;
            }
            if (!baseAI.allAIs[i].plansOnCommence)
            {
                yield return StartCoroutine(baseAI.allAIs[i].PlanMove());
                yield return true;
            }
        }
        waitingForAIs = false;
        yield break;
    }

    private System.Collections.IEnumerator ToCommence()
    {
        // AIs that plan on commence run PlanMove now, in index order. Each AI commits its plan
        // with Commence before ActingPhase starts.
        waitingForAIs = true;
        for (int i = 0; i < baseAI.numAIs; i++)
        {
            if (baseAI.allAIs[i] == null)
            {
                continue;
            }
            if (baseAI.allAIs[i].Prevented())
            {
                continue;
            }
            if (baseAI.allAIs[i].plansOnCommence)
            {
                yield return StartCoroutine(baseAI.allAIs[i].PlanMove());
                yield return true;
            }
            baseAI.allAIs[i].Commence();
        }
        waitingForAIs = false;
        ActingPhase();
        yield break;
    }

    private void CallAIsForPlanning(bool planning)
    {
        // With no team AIs registered, the next phase starts at once.
        if (AIcount == 0)
        {
            waitingForAIs = false;
            if (planning)
            {
                PlanningPhase();
            }
            else
            {
                ActingPhase();
            }
            return;
        }

        for (int i = 0; i < AIcount; i++)
        {
            if (AIs[i] == null)
            {
                continue;
            }
            AIs[i].done = false;
            AIs[i].ready = true;
        }
        StartCoroutine(CallingAIsAsync(planning));
    }

    private System.Collections.IEnumerator CallingAIsAsync(bool planning)
    {
        // For the acting phase this goes straight to ActingPhase. For planning, after one frame it
        // starts GiveOrdersAsync on the first AI that is not done, if that AI is ready, and then
        // enters PlanningPhaseMain.
        if (!planning) {
            ActingPhase();
            yield break;
        }
        waitingForAIs = true;
        Debug.Log("calling");
        bool go = true;
        while (go)
        {
            yield return true;
            Debug.Log("A");
            for (int i = 0; i < AIcount; i++)
            {
                if (AIs[i] == null)
                {
                    continue;
                }
                if (!AIs[i].done)
                {
                    if (AIs[i].ready)
                    {
                        StartCoroutine(AIs[i].GiveOrdersAsync());
                    }
                    break;
                }
                else
                {
                    if (i >= AIcount - 1)
                    {
                        go = false;
                    }
                }
            }
            go = false;
        }
        waitingForAIs = false;
        if (planning) {
            PlanningPhaseMain();
        }
        else
        {
            ActingPhase();
        }
        yield break;
    }

    private void StopAICoroutines()
    {
        for (int i = 0; i < AIcount; i++)
        {
            if (AIs[i] == null)
            {
                continue;
            }
            StopCoroutine(AIs[i].GiveOrdersAsync());
        }
    }

    public bool CheckAIsForReady()
    {
        // True when every registered AI is ready, and also when there are none.
        for (int i = 0; i < AIcount; i++)
        {
            if (AIs[i] == null)
            {
                continue;
            }
            if (!AIs[i].ready)
            {
                return false;
            }
        }
        return true;
    }

    public void ActingPhase(bool createReplay = true)
    {
        // createReplay false means replaying the stored turn: the turn count stays, replaying is
        // set, transition 2 is used, and notifiers and turnsDead are left alone.
        if (createReplay)
        {
            turnNumber++;
        }
        Analytics.currentRecording.numTurns = turnNumber;
        if (ExecuteSlideEffect.inst != null)
        {
            ExecuteSlideEffect.inst.Set();
        }
        replaying = !createReplay;
        // An earlier win stops the acting phase here, after the turn count and analytics are
        // updated.
        if (winner.inst.alreadyWon)
        {
            return;
        }
        Screen.sleepTimeout = -1;
        if (!worldMap && !noTransitionSound)
        {
            soundPlayer.PlayFromResources("sounds/executeph", 1f, 1f);
        }
        player.inst.selected = null;
        objectsActive = 0;
        for (int i = 0; i < updaters.Length; i++)
        {
            if (updaters[i] == null)
            {
                continue;
            }
            updaters[i].ActingPhase();
        }
        if (createReplay)
        {
            transition.TransitionTo(1);
            // Counts another dead turn for each unit in the first 100 slots whose object is
            // inactive.
            for (int i = 0; i < 100; i++)
            {
                if (allUnits[i] != null && !allUnits[i].gameObject.activeSelf)
                {
                    allUnits[i].turnsDead++;
                }
            }
            for (int i = 0; i < notifiers.Length; i++)
            {
                if (notifiers[i] == null)
                {
                    break;
                }
                notifiers[i].ActingPhase();
            }
        }
        else
        {
            transition.TransitionTo(2);

        }

        waiting = false;

        // unitsActive starts at the living count until CheckUnitsForStop recounts it after the
        // first physics step; timer gives the turn 14 s of unit time.
        unitsActive = unitsAlive;
        currentState = 1;
        turnTimer = 0f;
        timer = 14f;
        unitTimer = 2;
        if (createReplay)
        {
            lastReplay = new gameState();
            hasReplay = true;
        }
        // Only objects tagged "unit" that carry a unit component are told to commence.
        foreach (GameObject r in GameObject.FindGameObjectsWithTag("unit"))
        {
            unit u = r.GetComponent<unit>();
            if (u != null)
            {
                u.Commence();
            }
        }
    }

    public static bool GetWaiting()
    {
        return inst.waiting;
    }

    public static int GetCurrentState()
    {
        // Returns 0 when no manager exists.
        if(inst == null)
        {
            return 0;
        }
        return inst.currentState;
    }

    public static void ActionPause()
    {
        // Pausing applies only in the acting phase; ActionPlay sets unit time back to 1 in any
        // state.
        if (inst.currentState == 1)
        {
            unit.SetTimeScale(0);
        }
    }

    public static void ActionPlay()
    {
        unit.SetTimeScale(1f);
    }

    public static unit[] AllUnits()
    {
        return allUnits;
    }

    public static System.Collections.IEnumerable GetEnemies(int goodTeam)
    {
        // A lazy iterator: it filters by health above zero, not by alive, on the units as they
        // stand when enumerated. GetAllies does the same for the given team.
        for (int i = 0; i < numUnits; i++)
        {
            if (allUnits[i] == null)
            {
                continue;
            }

            if (allUnits[i].health <= 0)
            {
                continue;
            }
            if (allUnits[i].team == goodTeam)
            {
                continue;
            }
            yield return allUnits[i];
        }
        yield break;
    }

    public static System.Collections.IEnumerable GetAllies(int goodTeam)
    {
        for (int i = 0; i < numUnits; i++)
        {
            if (allUnits[i] == null)
            {
                continue;
            }
            if (allUnits[i].health <= 0)
            {
                continue;
            }
            if (allUnits[i].team != goodTeam)
            {
                continue;
            }
            yield return allUnits[i];
        }
        yield break;
    }

    private bool CheckForLose()
    {
        if (!canLose)
        {
            return false;
        }
        // The player loses once no living, commandable unit remains on the player's team. Every
        // slot below numUnits must hold a unit.
        for (int i = 0; i < numUnits; i++)
        {
            if (allUnits[i].team == player.inst.team && alive[i] && allUnits[i].commandable)
            {
                return false;
            }
        }
        Lose();
        return true;
    }

    private bool CheckForWin()
    {
        if (!canWin)
        {
            return false;
        }
        // BattleTrigger can veto the win.
        if (BattleTrigger.PreventWin())
        {
            return false;
        }
        for (int i = 0; i < numUnits; i++)
        {
            // Units with a passive baseAI are skipped, so they never keep the battle going.
            if (allUnits[i].GetComponent<baseAI>() != null)
            {
                if (allUnits[i].GetComponent<baseAI>().passive)
                {
                    continue;
                }
            }
            if (allUnits[i].team != player.inst.team && alive[i])
            {
                return false;
            }
        }
        Win();
        return true;
    }


    public void Win()
    {
        // A win after a loss is ignored; state 2 matches no branch in DoFixedUpdate, so the phase
        // logic stops.
        if (hasLost)
        {
            return;
        }
        winner.Win(string.Empty);
         hasWon = true;
        currentState = 2;
    }

    public static void Lose_Static()
    {
        inst.Lose();
    }

    public void Lose()
    {
        // A loss after a win is ignored.
        if (hasWon)
        {
            return;
        }
        hasLost = true;
        Analytics.currentRecording.loss = true;
        Analytics.UploadMatch();
        defeat.inst.defeatObject.SetActive(true);
        totalUI.inst.Hide();
        musicPlayer.StopAllPlayers();
        currentState = 2;
    }
    //MANAGE THE BOUNDS OF CAM
    public static void SetTopLow(Vector2 top, Vector2 low)
    {
        // Each axis is widened to at least 850 by 550 by pushing both edges out by the whole
        // shortfall, and mu keeps the direction when top is below low. For x from 300 to -300 the
        // width is 600 and the shortfall 250, giving 550 and -550, a width of 1100.
        topBound = top;
        lowBound = low;
        if(Mathf.Abs(top.x - low.x) < 850f)
        {
            int mu = 1;
            if(top.x < low.x)
            {
                mu = -1;
            }
            float adjust = 850f - Mathf.Abs(top.x - low.x);
            topBound = new Vector2(topBound.x + adjust * mu, topBound.y);
            lowBound = new Vector2(lowBound.x - adjust * mu, lowBound.y);
        }
        if (Mathf.Abs(top.y - low.y) < 550f)
        {
            int mu = 1;
            if (top.y < low.y)
            {
                mu = -1;
            }
            float adjust = 550f - Mathf.Abs(top.y - low.y);
            topBound = new Vector2(topBound.x, topBound.y + adjust* mu);
            lowBound = new Vector2(lowBound.x, lowBound.y - adjust * mu);
        }
    }
    //without moving the boundaries
    public static void SetTopLowNoBull(Vector2 ttop, Vector2 llow)
    {
        // Stores the bounds with no minimum size, and rebuilds the borders only when either bound
        // changed.
        bool unRes = false;
        if (ttop != topBound || llow != lowBound)
        {
            unRes = true;
        }
        topBound = ttop;
        lowBound = llow;
        if (unRes)
        {
            BorderConstructor.TryConstruct();
        }
    }

    public static bool OutOfBounds(Vector2 v)
    {
        // Points lying exactly on a bound count as inside.
        if (v.x > topBound.x || v.y > topBound.y)
        {
            return true;
        }
        if (v.x < lowBound.x || v.y < lowBound.y)
        {
            return true;
        }
        return false;
    }

    [Serializable]
    public class gameState
    {
        public gameState()
        {
        }

        public void CreateReplay()
        {
        }
    }
}
