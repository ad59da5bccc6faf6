/*
 * Runs scripted cutscenes. Each entry in arr holds a multi-line script, and each line is either a
 * command, started by name as a coroutine method on this component, or dialogue text shown through
 * the shared dialogueScreen. RunAll works through the entries in order, sets the global cutscene
 * and no-execute flags on fgm and manager while it runs, and clears them afterwards. Flow commands
 * do not return values. They write shared fields instead: CONDITION holds the result of a query or
 * choice, and SKIP_TO_HANDLE, SKIP_LINES and JUMP_TO are read by RunAction and RunAll before the
 * next line or entry. A run can begin from Start, from Update once preparations end, after a
 * friendly unit enters the trigger collider, or from another component through Do.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every public IEnumerator method that takes one string is a script command. SC starts it with
/// StartCoroutine by method name, so renaming such a method changes the script word that runs it.
/// </summary>
public class cutsceneActionReader: doRoutine {

    public bool onStart;
    /// <summary>
    /// When true, Start launches RunAll. RunAll sets wasRun before its first yield, so Update will
    /// not launch a second run.
    /// </summary>
    public bool runOnStart = true;
    /// <summary>
    /// When true, Update launches RunAll on the first frame where the run has not happened and
    /// preparationsMenu.preparing is false.
    /// </summary>
    public bool runAfterPreparation = true;

    /// <summary>
    /// Entries run in array order. JUMP_TO is an index into this array.
    /// </summary>
    public cutsceneActionReader.action[] arr;

    /// <summary>
    /// Set by RunAll and by the unit trigger. It stops Update from starting the scene again.
    /// </summary>
    private bool wasRun;

    /// <summary>
    /// The speaker panel that receives sp text, mood and name overrides. RunAll resets it to the
    /// left panel at the start of each run.
    /// </summary>
    private dialogue_speaker currentSpeaker;
    private dialogueScreen dScreen;

    /// <summary>
    /// Assigned only by runs that have stopGameplay set, and cleared when such a run ends.
    /// </summary>
    public static cutsceneActionReader currentScene = null;
    /// <summary>
    /// Set at the start of every run. It is cleared at the end only if no other reader has replaced
    /// it in the meantime.
    /// </summary>
    public static cutsceneActionReader current;

    private Coroutine camTracking;
    /// <summary>
    /// When set, camera moves drive the camSnapper on this camera instead of the one on
    /// Camera.main.
    /// </summary>
    public Camera overrideCamera;

    /// <summary>
    /// Turned on by skip or canskip. RunAll resets it after each entry, so each action has to
    /// enable skipping again.
    /// </summary>
    private bool skippable;
    /// <summary>
    /// Once set, RunAction abandons the rest of the current entry, and wait and readout return
    /// early. RunAll clears it after each entry, so a skip only cuts the remainder of one action.
    /// </summary>
    private bool skipOut;

    /// <summary>
    /// -1 means no jump. After an entry finishes, RunAll continues at this index. Any value above
    /// arr.Length ends the pass; end uses 1000000 for this.
    /// </summary>
    public int JUMP_TO = -1;

    /// <summary>
    /// Number of upcoming script lines to drop. Only lines that pass the blank, handle and '#'
    /// filters count. The value carries over into following entries.
    /// </summary>
    public int SKIP_LINES = -1;
    /// <summary>
    /// While non-empty, lines are discarded until one equals this text exactly. It is not reset
    /// between entries, so a jump can land in a later action.
    /// </summary>
    private string SKIP_TO_HANDLE = string.Empty;
    /// <summary>
    /// Result of the last query or choice. jumpif and skipif compare against it without regard to
    /// case.
    /// </summary>
    public string CONDITION = string.Empty;

    /// <summary>
    /// Locks the manager in cutscene mode from Awake, before any run starts.
    /// </summary>
    public bool disableManagerOnAwake;

    /// <summary>
    /// Objects addressed by number in commands. ParamObject maps any negative number to
    /// OBJECT_REGISTER; commands that index this array directly do not do that.
    /// </summary>
    public GameObject[] paramObjects;
    /// <summary>
    /// Filled by query_obj_findally. Commands that go through ParamObject reach it with a negative
    /// index.
    /// </summary>
    private GameObject OBJECT_REGISTER;

    /// <summary>
    /// Controls whether a run toggles fgm/manager.cutscene, currentScene and currentAction.
    /// manager.cannotExecute is set either way.
    /// </summary>
    public bool stopGameplay = true;
    /// <summary>
    /// When false, the manager stays unable to execute after the run ends.
    /// </summary>
    public bool allowManagerExecuteAfterDone = true;

    /// <summary>
    /// When true, every readout command first blanks all readOut components found on paramObjects.
    /// </summary>
    private bool clearReadouts;
    /// <summary>
    /// When true, each readout waits for a key or click after its text finishes.
    /// </summary>
    private bool stopAfterReadout;

    /// <summary>
    /// Holds the coroutine of the last blocking command (pref 0).
    /// </summary>
    private Coroutine currentCoroutine;

    /// <summary>
    /// The whole array is replayed while this is true. It is checked after each full pass.
    /// </summary>
    public bool loop;

    [System.Serializable]
    public class action {
        public string text;
        public bool show;
    }

    /// <summary>
    /// Makes the scene start after a friendly unit stands inside this object's Collider2D during
    /// manager state 1.
    /// </summary>
    public bool triggeredByUnit;
    /// <summary>
    /// Records that a unit entered the trigger during state 1. The scene itself starts only once
    /// the state changes.
    /// </summary>
    private bool justTriggered;

    public bool Skippable() {
        return skippable;
    }

    /// <summary>
    /// The entry being run, published only by runs with stopGameplay. It is null between entries.
    /// </summary>
    public static cutsceneActionReader.action currentAction;

    public bool Transaction() {
        return transaction;
    }

    private bool transaction;

    /// <summary>
    /// Shake magnitude used by the rumble command.
    /// </summary>
    public float maxMag =4f;
    public float dur = 0.25f;
    public float freq = 30f;

    /// <summary>
    /// False while RunAll is running. moveCamWithParams stops stepping its camera move once this
    /// becomes true.
    /// </summary>
    private bool done;

    /// <summary>
    /// Lets another reader run this scene and wait for it through its doroutine command.
    /// </summary>
    public override IEnumerator Do() {
        return RunAll();
    }

    private void Awake() {
        if (disableManagerOnAwake) {
            manager.cannotExecute = true;
            manager.cutscene = true;
        }
    }

    private void Start() {
        if (runOnStart) {
            StartCoroutine(RunAll());
        }
    }

    private void Update() {

        // This check repeats every frame until a run sets wasRun. A run started elsewhere
        // therefore also stops this path.
        if (!wasRun && runAfterPreparation) {
            if (!preparationsMenu.preparing) {
                StartCoroutine(RunAll());
            }
        }

        // The skip request is seen here even between dialogue lines, for example during wait or
        // readout, which check skipOut themselves.
        if (skippable) {
            if (fgm.SkipSceneOrdered() || debugSpeedPlayer.HITTINGBUTTONS) {
                if (skippable) {
                    skipOut = true;
                }
            }
        }

        // While state is 1, mark a trigger if any active friendly's truePos lies inside the
        // collider. On the first frame with any other state, start the scene.
        if (!wasRun && triggeredByUnit) {
            if (manager.GetCurrentState() == 1) {
                if (!justTriggered) {
                    Collider2D col = GetComponent<Collider2D>();
                    foreach (unit u in player.inst.friendlies) {
                        if (u == null || !u.isActiveAndEnabled) {
                            continue;
                        }
                        if (col.OverlapPoint(u.truePos)) {
                            justTriggered = true;
                        }
                    }
                }
            } else if (justTriggered) {
                wasRun = true;
                StartCoroutine(RunAll());
            }
        }
    }

    public IEnumerator RunAll() {
        done = false;
        // Set before the first yield, so Start and Update cannot both start a run in the same
        // frame.
        wasRun = true;

        skippable = false;
        skipOut = false;

        cutsceneActionReader.current = this;

        // Each yield of a plain value waits one frame. The global flags and the dialogue screen
        // are therefore taken two frames after the call.
        yield return false;
        yield return false;

        if (stopGameplay) {
            fgm.cutscene = true;
            manager.cutscene = true;
            currentScene = this;
        }

        // Set whether or not stopGameplay is true. Only allowManagerExecuteAfterDone decides if it
        // is released at the end.
        manager.cannotExecute = true;

        dScreen = dialogueScreen.inst;
        currentSpeaker = dScreen.leftSpeaker;

        do {
            for (int i = 0; i < arr.Length; i++) {
            if (stopGameplay) {
                currentAction = arr[i];
            }
            // The action runs to completion, including every line it blocks on. One extra frame
            // then passes before the skip state resets.
            yield return StartCoroutine(RunAction(arr[i].text));
            yield return 1;

            skipOut = false;
            skippable = false;
            if (stopGameplay) {
                currentAction = null;
            }

                // Example: with JUMP_TO 3, i becomes 2 and the loop's i++ runs arr[3] next.
                // JUMP_TO equal to arr.Length ends the for loop normally. Anything larger breaks
                // out of it, and if loop is true the next pass starts at 0.
                if (JUMP_TO != -1) {
                    if (JUMP_TO > arr.Length) {
                        JUMP_TO = -1;
                        break;
                    } else {
                        i = JUMP_TO - 1;
                        JUMP_TO = -1;
                    }
                }
            }
        } while (loop);




        // The dialogue box is faded out only if a line left it visible. The cutscene flags are
        // then lowered.
        if (dScreen.visible) {
            yield return StartCoroutine(dbox("off"));
        }
        dialogueScreen.doingCutscene = false;
        if (stopGameplay) {
            fgm.cutscene = false;
            manager.cutscene = false;
            currentScene = null;
        }

        done = true;


        if (allowManagerExecuteAfterDone) {
            manager.cannotExecute = false;
        }
        
        if (cutsceneActionReader.current == this) {
            cutsceneActionReader.current = null;
        }
    }


    public IEnumerator RunAction(string act) {

        // Lines are split on '\n' only. Any '\r' left by CRLF text stays on the line until SC
        // strips it from the command and arguments.
        string[] arr = act.Split('\n');
        for (int i = 0; i < arr.Length; i++) {

            if (arr[i] == null || arr[i].Length <= 0 || arr[i].Equals(string.Empty)) {
                continue;
            }

            // The matching line is not dropped. It goes on to the checks below, so a handle that
            // begins with '#' is consumed as a comment, while any other handle is run as a line.
            if (SKIP_TO_HANDLE != string.Empty) {
                if (SKIP_TO_HANDLE.Equals(arr[i])) {
                    SKIP_TO_HANDLE = string.Empty;
                } else {
                    continue;
                }
            }

            // Lines that are a single space, or that start with '#', are comments.
            if (arr[i].Equals(" ") || arr[i].Equals(string.Empty) || arr[i].ToCharArray()[0] == '#') {
                continue;
            }

            if (SKIP_LINES > 0) {
                SKIP_LINES--;
                continue;
            }

            // When a line sets JUMP_TO, the rest of the entry is abandoned so that RunAll can move
            // to the target entry.
            yield return StartCoroutine(RunLine(arr[i]));
            if (JUMP_TO != -1) {
                skipOut = true;
            }

            if (skipOut) {
                yield break;
            }
        }

    }

    public IEnumerator RunLine(string line) {

        string cmd = string.Empty;
        string args = string.Empty;

        int pref = 0;

        string tospeak = line;

        if (line.Contains("\r")) {
            line.Replace("\r", string.Empty);
        }

        // Returns false for dialogue text. For a command it yields the command name, its argument
        // string and pref, which selects how the command is run below.
        bool act = parseHelper.ParseAction(line, out cmd, out args, out pref);

        if (!act) {
            // Text of two characters or fewer is shown only while the current speaker has an
            // actor. For example, "ok" with no actor on screen is dropped.
            if (line != null && (line.Length > 2 || currentSpeaker.currentActor != flamChar.None)) {
                yield return StartCoroutine(sp(tospeak));
                // After the text has finished typing, the line stays until the cutscene key is
                // pressed. A skip request ends the entry here only if skipping is enabled.
                while (!fgm.CutsceneKeyDown()) {
                    fgm.WaitForPress(true);
                    yield return false;

                    if (fgm.SkipSceneOrdered() || debugSpeedPlayer.HITTINGBUTTONS) {
                        if (skippable) {
                            skipOut = true;
                            fgm.WaitForPress(false);
                            yield break;
                        }
                    }
                }
                fgm.WaitForPress(false);

                if (fgm.SkipSceneOrdered() || debugSpeedPlayer.HITTINGBUTTONS) {
                    if (skippable) {
                        skipOut = true;
                        yield break;
                    }
                }

            }
            yield break;
        }

        // pref 0 waits for the command to finish. pref 1 starts it and moves straight on. pref 2
        // calls the method by reflection and drains its enumerator inside this frame, so any waits
        // it yields are ignored.
        if (pref == 0) {
            currentCoroutine = SC(cmd, args);
            yield return currentCoroutine;
        } else if (pref == 1) {
            SC(cmd, args);
        } else if (pref == 2) {
            System.Type t = GetType();
            System.Reflection.MethodInfo method = t.GetMethod(cmd);
            IEnumerator rtn = (IEnumerator)method.Invoke(this, new object[] { args });
            Debug.Log("pref2");
            while (rtn.MoveNext()) ;
        }

    }

    /// <summary>
    /// Example: "wait2" becomes "wait", because the name is cut at the first non-letter. Names with
    /// '_', such as query_factexist, cannot be reached this way; their letter-only aliases such as
    /// queryfact can.
    /// </summary>
    public Coroutine SC(string cmd, string args) {

        if (cmd.Contains("\r")) {
            cmd = cmd.Replace("\r", string.Empty);
        }

        if (args.Contains("\r")) {
            args = args.Replace("\r", string.Empty);
        }

        char[] chs = cmd.ToCharArray();
        for (int i = 0; i < cmd.Length; i++) {
            if (!char.IsLetter(chs[i])) {
                cmd = cmd.Remove(i, cmd.Length - i);
                break;
            }
        }

        // Unity resolves the method by its exact name on this component and passes args as the
        // single string parameter.
        Coroutine rtn = StartCoroutine(cmd, args);
        return rtn;
    }

    /// <summary>
    /// Counts down the given seconds, one frame at a time, and returns early once skipOut is set.
    /// </summary>
    public IEnumerator wait(string args) {
        float t = parseHelper.ParseFloat(args);

        while (t > 0) {
            t -= Time.deltaTime;
            yield return 1;

            if (skipOut) {
                yield break;
            }
        }
    }

    public IEnumerator deparent(string args) {
        transform.parent = null;

        yield return 1;
    }

    public IEnumerator setmanagerphase(string args) {
        int st = parseHelper.ParseInt(args);
        manager.inst.currentState = st;
        yield break;
    }

    /// <summary>
    /// Forces manager state 4 with STAYONNOPHASE for the given seconds, then restores the state
    /// read at the start. It does not react to skipOut.
    /// </summary>
    public IEnumerator suspendmanager(string args) {
        int st = manager.GetCurrentState();
        float wait = parseHelper.ParseFloat(args);
        manager.inst.currentState = 4;
        manager.STAYONNOPHASE = true;
        while (wait > 0) {
            wait -= Time.deltaTime;
            yield return 1;
        }
        manager.inst.currentState = st;
        manager.STAYONNOPHASE = false;
    }

    /// <summary>
    /// Waits for the cutscene key. The debug speed player skips the wait.
    /// </summary>
    public IEnumerator waitforpress(string args) {
        while (!fgm.CutsceneKeyDown()) {
            if (debugSpeedPlayer.HITTINGBUTTONS) {
                break;
            }
            fgm.WaitForPress(true);
            Debug.Log("waiting...");
            yield return 1;
        }
        fgm.WaitForPress(false);
    }

    public IEnumerator musicquiet(string args) {

        // "true" only sets quieter. "true:2" sets it and then blocks for 2 seconds.
        string[] ss = args.Split(':');
        if (ss.Length == 1) {
            bool t = parseHelper.ParseBool(args);
            musicPlayer.quieter = t;
            yield break;
        }
        bool v = parseHelper.ParseBool(ss[0]);
        musicPlayer.quieter = v;
        yield return new WaitForSeconds(parseHelper.ParseFloat(ss[1]));

    }

    /// <summary>
    /// Format "index:text". It shows the small box, waits for a key press, then clears the box.
    /// </summary>
    public IEnumerator smallsay(string args) {
        string[] s = args.Split(':');
        if (s.Length < 2) {
            yield break;
        }
        yield return StartCoroutine(banter(args));
        yield return StartCoroutine(waitforpress(string.Empty));
        yield return StartCoroutine(clearbanter(args));

    }

    public IEnumerator banter(string args) {

        // Format "index:text[:seconds]". The optional third field holds the finished text for that
        // many seconds, but only on the non-AI path below.
        string[] s = args.Split(':');
        if (s.Length < 2) {
            yield break;
        }

        GameObject g = ParamObject(parseHelper.ParseInt(s[0]));
        string text = s[1];

        baseAI ai = g.GetComponent<baseAI>();
        smallDialogueBox sdb = g.GetComponentInChildren<smallDialogueBox>();
        // Objects that have both a baseAI and a box speak through their unit and return as soon as
        // the text is done.
        if (ai != null && sdb != null) {
            ai.self.Say(text);
            StartCoroutine(uhop(ai.self));
            while (!sdb.textReader.done) {
                yield return 1;
            }
            yield break;
        }

        // Objects without a box get one from Resources, parented at local offset (8, 20, 0).
        if (sdb == null) {
            GameObject GG = tools.CreateFromResources("smallDialogueBox");
            sdb = GG.GetComponent<smallDialogueBox>();
            sdb.transform.parent = g.transform;
            sdb.transform.localPosition = Vector3.zero;
            sdb.transform.localPosition = new Vector3(8, 20, 0);
        }

        sdb.Say(text);

        peaceDrawer pd = g.GetComponent<peaceDrawer>();
        if (pd != null) {
            StartCoroutine(uhop(pd));            
        }

        while (!sdb.textReader.done) {
            yield return 1;
        }

        if (s.Length >= 3) {
            float f = parseHelper.ParseFloat(s[2]);
            while (f > 0) {
                yield return 1;
                f -= Time.deltaTime;
            }
        }


    }

    /// <summary>
    /// Hops the unit and then the peaceDrawer if the object has both, one after the other.
    /// </summary>
    public IEnumerator hop(string args) {

        int i = parseHelper.ParseInt(args);
        {
            unit u = ParamObject(i).GetComponent<unit>();
            if (u != null) {
                yield return StartCoroutine(uhop(u));
            }
        }

        {
            peaceDrawer pd = ParamObject(i).GetComponent<peaceDrawer>();
            if (pd != null) {
                yield return StartCoroutine(uhop(pd));
            }
        }
    }

    /// <summary>
    /// Two crouch-and-stand cycles of 0.15 s steps, about 0.45 s in all. The second overload does
    /// the same on a peaceDrawer.
    /// </summary>
    private IEnumerator uhop(unit u) {
        u.drawer.crouched = true;
        yield return new WaitForSeconds(0.15f);
        u.drawer.crouched = false;
        yield return new WaitForSeconds(0.15f);
        u.drawer.crouched = true;
        yield return new WaitForSeconds(0.15f);
        u.drawer.crouched = false;
    }

    private IEnumerator uhop(peaceDrawer u) {
        u.crouched = true;
        yield return new WaitForSeconds(0.15f);
        u.crouched = false;
        yield return new WaitForSeconds(0.15f);
        u.crouched = true;
        yield return new WaitForSeconds(0.15f);
        u.crouched = false;
    }

    public IEnumerator clearbanter(string args) {

        string[] s = args.Split(':');
        if (s.Length < 1) {
            yield break;
        }

        GameObject g = ParamObject(parseHelper.ParseInt(s[0]));

        smallDialogueBox sdb = g.GetComponentInChildren<smallDialogueBox>();
        if (sdb != null) {
            sdb.Clear();
        }

    }

    /// <summary>
    /// Any negative index, for example -1, returns the object found by query_obj_findally.
    /// </summary>
    public GameObject ParamObject(int i) {
        if (i >= 0) {
            return paramObjects[i];
        } else {
            return OBJECT_REGISTER;
        }
    }

    /// <summary>
    /// Format "index:bool", for example "2:false". It indexes paramObjects directly, so negative
    /// indices are not allowed.
    /// </summary>
    public IEnumerator setactive(string args) {
        string[] s = args.Split(':');
        if (s.Length <= 1) {
            yield break;
        }
        int i = parseHelper.ParseInt(s[0]);
        bool b = parseHelper.ParseBool(s[1]);
        paramObjects[i].SetActive(b);
    }

    public IEnumerator camZoomIn(string args) {
        camScript.Zoom(true);
        yield return 1;
    }

    public IEnumerator camZoomOut(string args) {
        camScript.Zoom(false);
        yield return 1;
    }

    /// <summary>
    /// Format "index:scale:seconds". spd grows by dist/t per second and is measured from the
    /// starting scale. For example, a distance of 2 over 0.5 s moves 4 per second and ends after
    /// about 0.5 s. Z scale is kept.
    /// </summary>
    public IEnumerator scaleto(string args) {
        string[] ss = args.Split(':');
        if (ss.Length < 3) {
            yield break;
        }

        int i = parseHelper.ParseInt(ss[0]);
        GameObject g = paramObjects[i];

        Vector2 v = parseHelper.parseVector2(ss[1]);
        float t = parseHelper.ParseFloat(ss[2]);

        Vector2 current = paramObjects[i].transform.localScale;
        float dist = Vector2.Distance(current, v);
        float spd = 0;
        while (spd < dist) {
            spd += (dist / t) * Time.deltaTime;
            Vector2 vv = Vector2.MoveTowards(current, v, spd);
            g.transform.localScale = new Vector3(vv.x, vv.y, g.transform.localScale.z);
            yield return 1;
        }
    }

    /// <summary>
    /// Activates the object first, then waits for its doRoutine to finish.
    /// </summary>
    public IEnumerator doroutine(string args) {
        int i = parseHelper.ParseInt(args);
        paramObjects[i].SetActive(true);
        yield return StartCoroutine(paramObjects[i].GetComponent<doRoutine>().Do());
    }

    public IEnumerator refreshobjectswitcher(string args) {
        int i = parseHelper.ParseInt(args);
        paramObjects[i].SetActive(true);
        paramObjects[i].GetComponent<objectSwitcher>().Refresh();
        yield break;
    }

    /// <summary>
    /// Format "key:value". The value stops at the next colon.
    /// </summary>
    public IEnumerator setsavevalue(string args) {
        string[] s = args.Split(':');
        string key = s[0];
        string value = s[1];
        gameSave.SetString(key, value);
        yield break;
    }

    public IEnumerator addfact(string args) {
        string key = args;
        fgm.CurrentSave().AddFact(key);
        yield break;
    }

    /// <summary>
    /// Fades this object's AudioSource to the first field over the second field in seconds. The
    /// rate is |start - target| / t; for example, 1 to 0.2 over 2 s is 0.4 per second. The loop
    /// ends once FloatMoveTo lands exactly on the target.
    /// </summary>
    public IEnumerator volume(string args) {

        string[] s = args.Split(':');
        float v = parseHelper.ParseFloat(s[0]);
        float t = parseHelper.ParseFloat(s[1]);
        float current = GetComponent<AudioSource>().volume;
        float vv = (current - v) / t;
        vv = Mathf.Abs(vv);

        while (true) {
            current = tools.FloatMoveTo(current, v, vv * Time.deltaTime);
            GetComponent<AudioSource>().volume = current;
            yield return 1;
            if (current == v) {
                break;
            }
        }

    }

    /// <summary>
    /// Format "index:volume:seconds", with the same rate rule as volume. The index goes through
    /// ParamObject, so -1 targets the register.
    /// </summary>
    public IEnumerator setobjvolume(string args) {
        string[] s = args.Split(':');

        int i = parseHelper.ParseInt(s[0]);
        GameObject g = ParamObject(i);
        float v = parseHelper.ParseFloat(s[1]);
        float t = parseHelper.ParseFloat(s[2]);
        // The start volume and rate are read from the target object's AudioSource, and the volume
        // is written to the target object's AudioSource.
        float current = g.GetComponent<AudioSource>().volume;
        float vv = (current - v) / t;
        vv = Mathf.Abs(vv);

        while (true) {
            current = tools.FloatMoveTo(current, v, vv * Time.deltaTime);
            g.GetComponent<AudioSource>().volume = current;
            yield return 1;
            if (current == v) {
                break;
            }
        }

    }

    /// <summary>
    /// Needs at least two fields. All of them are handed to ChoiceRoutine, and the selected result
    /// becomes CONDITION for later jumpif or skipif lines.
    /// </summary>
    public IEnumerator choice(string args) {
        string[] s = args.Split(':');
        if (s == null || s.Length < 2) {
            yield break;
        }

        yield return StartCoroutine(dialogueChoice.inst.ChoiceRoutine(s));

        CONDITION = dialogueChoice.LAST_CHOICE;
    }

    public IEnumerator querypartymemberexist(string args) {

        // The name is lowercased before the caravan lookup. CONDITION becomes the text "true" or
        // "false".
        args = args.ToLower();
        if (fgm.GetCaravan().HasPartyMember(args)) {
            CONDITION = "true";
        } else {
            CONDITION = "false";
        }

        yield break;
    }

    public IEnumerator querypartycontains(string args) {
        return querypartymemberexist(args);
    }

    public IEnumerator query_allyexist(string args) {

        // Scans the first numUnits entries of manager.allUnits and skips null or dead units. It
        // compares each unit's character name in lower case.
        args = args.ToLower();
        for (int i = 0; i < manager.numUnits; i++) {
            unit u = manager.allUnits[i];
            if (u == null || u.Dead()) {
                continue;
            }
            if (u.repMan.currentCharacter.ToString().ToLower().Equals(args)) {
                CONDITION = "true";
                yield break;
            }
        }

        CONDITION = "false";
        yield break;
    }

    public IEnumerator queryallyexist(string args) {
        return query_allyexist(args);
    }

    public IEnumerator query_factexist(string args) {

        args = args.ToLower();
        if (fgm.CurrentSave().HasFact(args)) {
            CONDITION = "true";
        } else {
            CONDITION = "false";
        }
        yield break;

    }

    public IEnumerator queryhasfact(string args) {
        return query_factexist(args);
    }

    public IEnumerator queryfact(string args) {
        return query_factexist(args);
    }

    public IEnumerator pay(string args) {
        fgm.CurrentSave().saveCaravan.Pay(parseHelper.ParseInt(args));
        yield break;
    }

    public IEnumerator nomapmusic(string args) {
        mapTransition.inst.gameObject.SetActive(false);
        yield break;
    }

    public IEnumerator earn(string args) {
        fgm.CurrentSave().saveCaravan.Earn(parseHelper.ParseInt(args));
        yield break;
    }


    public IEnumerator queryobjfindally(string args) {
        return query_obj_findally(args);
    }

    /// <summary>
    /// The loop does not stop at a match, so the last matching friendly wins. With no match, the
    /// register keeps its previous object.
    /// </summary>
    public IEnumerator query_obj_findally(string args) {
        args = args.ToLower();
        foreach (unit u in player.inst.friendlies) {
            if (u.repMan.currentCharacter.ToString().ToLower().Equals(args)) {
                OBJECT_REGISTER = u.gameObject;
            }
        }
        yield break;
    }

    /// <summary>
    /// Format "index:facingUp:facingLeft". The object must have a CharDrawer.
    /// </summary>
    public IEnumerator face(string args) {
        string[] s = args.Split(':');
        int i = parseHelper.ParseInt(s[0]);
        bool up = parseHelper.ParseBool(s[1]);
        bool left = parseHelper.ParseBool(s[2]);

        CharDrawer d = ParamObject(i).GetComponent<CharDrawer>();
        d.facingUp = up;
        d.facingLeft = left;
        yield break;
    }

    /// <summary>
    /// Later lines, including those in following entries, are discarded until one equals the
    /// argument text.
    /// </summary>
    public IEnumerator jump(string args) {
        SKIP_TO_HANDLE = args;
        yield break;
    }

    /// <summary>
    /// Format "value:handle". It jumps only when CONDITION matches the value, ignoring case.
    /// </summary>
    public IEnumerator jumpif(string args) {
        string[] s = args.Split(':');
        if (s == null || s.Length < 2) {
            yield break;
        }
        string condition = s[0].ToLower();
        if (CONDITION.ToLower().Equals(condition)) {
            SKIP_TO_HANDLE = s[1];
        }
        yield break;
    }

    /// <summary>
    /// Format "value:count". For example, "false:2" drops the next two real lines when CONDITION is
    /// "false".
    /// </summary>
    public IEnumerator skipif(string args) {
        string[] s = args.Split(':');
        if (s == null || s.Length < 2) {
            yield break;
        }
        int skipper = parseHelper.ParseInt(s[1]);
        string condition = s[0].ToLower();
        if (CONDITION.ToLower().Equals(condition)) {
            SKIP_LINES = skipper;
        }
        yield break;

    }

    /// <summary>
    /// The huge index makes RunAction stop the entry and RunAll break out of the pass.
    /// </summary>
    public IEnumerator end(string args) {
        yield return 1;
        JUMP_TO = 1000000;
    }

    public IEnumerator playmusic(string args) {

        string[] s = args.Split(':');
        int i = parseHelper.ParseInt(s[0]);

        paramObjects[i].GetComponent<musicPlayer>().Play();

        yield return 1;
    }

    public IEnumerator fademusic(string args) {

        string[] s = args.Split(':');
        int i = parseHelper.ParseInt(s[0]);

        // Fades the indexed player out with a fixed argument of 1.
        paramObjects[i].GetComponent<musicPlayer>().FadeOut(1);

        yield return 1;
    }

    public IEnumerator fadeallmusic(string args) {

        string[] s = args.Split(':');

        float sec = 1;
        if (s != null && s.Length > 0) {
            // The first field is handed to FadeAllOut as the fade time.
            sec = parseHelper.ParseFloat(s[0]);
        }

        musicPlayer.FadeAllOut(sec);

        yield return 1;
    }

    public IEnumerator readout(string args) {

        // Clearing runs before the argument check, so it happens even when the arguments are
        // malformed.
        if (clearReadouts) {
            for (int i = 0; i < paramObjects.Length; i++) {
                if (paramObjects[i].GetComponent<readOut>() != null) {
                    paramObjects[i].GetComponent<readOut>().SetInstantText(string.Empty);
                }
            }
        }

        string[] s = args.Split(':');
        if (s.Length <= 1) {
            yield break;
        }
        int i0 = parseHelper.ParseInt(s[0]);
        // Format "index:text". The command blocks until the readOut reports done, or until skipOut
        // is set.
        paramObjects[i0].GetComponent<readOut>().SetText(s[1], 1, false);
        while (!paramObjects[i0].GetComponent<readOut>().done) {

            if (skipOut) {
                yield break;
            }

            yield return 1;
        }

        if (stopAfterReadout) {
            yield return 1;
            yield return StartCoroutine(stop(string.Empty));
        }

    }

    public IEnumerator clearreadouts(string args) {
        clearReadouts = parseHelper.ParseBool(args);
        yield return 1;
    }

    public IEnumerator stopafterreadout(string args) {
        stopAfterReadout = parseHelper.ParseBool(args);
        yield return 1;
    }

    public IEnumerator cutscene(string args) {
        // Only fgm.cutscene is changed. Unrecognised arguments leave it as it is.
        switch (args.ToLower()) {
            case "on":
            case "true":
            fgm.cutscene = true;
            break;
            case "off":
            case "false":
            fgm.cutscene = false;
            break;
        }
        Debug.Log("done");
        yield break;
    }

    public IEnumerator canskip(string args) {
        yield return StartCoroutine(skip(args));
    }

    public IEnumerator skip(string args) {
        // Accepts true/on or false/off in any case. Anything else leaves skippable unchanged.
        switch (args.ToLower()) {
            case "true":
            case "on":
            skippable = true;
            yield break;
            case "false":
            case "off":
            skippable = false;
            yield break;
        }
        yield break;
    }

    public IEnumerator dbox(string args) {
        // Only "on" and "off" do anything. They wait for the dialogue screen to fade.
        switch (args.ToLower()) {
            case "on":
            yield return StartCoroutine(dScreen.FadeIn());
            yield break;
            case "off":
            yield return StartCoroutine(dScreen.FadeOut());
            yield break;
        }
    }

    public IEnumerator addkeyitem(string args) {

        // Format "name:description[:sprite]". The description fills both the short and the long
        // description.
        string[] s = args.Split(':');

        if (s.Length < 2) {
            yield break;
        }

        string name = s[0];
        string description = s[1];

        keyItem k = new keyItem();
        k.name = name;
        k.description = description;
        k.longDescription = description;

        if (s.Length >= 3) {
            k.spriteFilename = s[2];
        }

        fgm.GetCaravan().AddKey(k);
    }

    /// <summary>
    /// Waits for the cutscene key or the left mouse button. Unlike wait, it ignores skipOut.
    /// </summary>
    public IEnumerator stop(string args) {

        while (!fgm.CutsceneKeyDown() && !FInput.GetMouseButtonDown(0)) {
            yield return false;
        }

    }
    public IEnumerator br(string args) {
        yield return StartCoroutine(stop(args));
    }

    public IEnumerator tutorialfade(string args) {

        bool b = parseHelper.ParseBool(args);

        // Fades the tutorial box in or out, with a fixed argument of 4.
        if (b) {
            yield return StartCoroutine(totalUI.tutBox.FadeIn(4));
        } else {
            yield return StartCoroutine(totalUI.tutBox.FadeOut(4));
        }
    }

    public IEnumerator tutorialtext(string args) {
        yield return StartCoroutine(totalUI.tutBox.ReadText(args));
    }

    public IEnumerator tutorialclick(string args) {
        yield return StartCoroutine(totalUI.tutBox.WaitForClick());
    }

    public IEnumerator clearspeakers(string args) {

        yield return dScreen.leftSpeaker.SwitchRtn(flamChar.None);
        yield return dScreen.rightSpeaker.SwitchRtn(flamChar.None);

    }

    /// <summary>
    /// Accepts "name:side" or "side:name", each optionally followed by ":mood:overrideName". The
    /// name is rewritten with an uppercase first letter and the rest lowercase before Enum.Parse;
    /// for example, "fOO" becomes "Foo".
    /// </summary>
    public IEnumerator speaker(string args) {

        if (!dScreen.visible) {
            yield return StartCoroutine(dScreen.FadeIn());
        }

        // The screen is reset before the new speaker is switched in.
        dScreen.SetNone();

        string[] arr = args.Split(':');

        string speakerstr = arr[0].ToLower();
        // In the side-first form this value is replaced below by the second field.
        speakerstr = char.ToUpper(speakerstr[0]) + speakerstr.Substring(1);

        flamChar actor;

        if (arr[0].ToLower() == "left" || arr[0].ToLower() == "right") {
            speakerstr = arr[1].ToLower();
            speakerstr = char.ToUpper(speakerstr[0]) + speakerstr.Substring(1);
            actor = (flamChar)(System.Enum.Parse(typeof(flamChar), speakerstr));

            switch (arr[0].ToLower()) {
                case "left":
                    currentSpeaker = dScreen.leftSpeaker;
                    break;
                case "right":
                    currentSpeaker = dScreen.rightSpeaker;
                    break;
                default:
                    Debug.Log("invalid");
                    break;
            }
        } else {
            actor = (flamChar)(System.Enum.Parse(typeof(flamChar), speakerstr));

            switch (arr[1].ToLower()) {
                case "left":
                    currentSpeaker = dScreen.leftSpeaker;
                    break;
                case "right":
                    currentSpeaker = dScreen.rightSpeaker;
                    break;
                default:
                    Debug.Log("invalid");
                    break;
            }
        }

        // The mood is lowercased and must match an actorMood name. Without it, the mood falls back
        // to normal.
        if (arr.Length > 2) {
            string mood = arr[2];
            mood = mood.ToLower();
            dialogueController.dialogueModifier.actorMood _mood = (dialogueController.dialogueModifier.actorMood)System.Enum.Parse(typeof(dialogueController.dialogueModifier.actorMood), mood);
            currentSpeaker.mood = _mood;
        } else {
            dialogueController.dialogueModifier.actorMood _mood = dialogueController.dialogueModifier.actorMood.normal;
            currentSpeaker.mood = _mood;
        }

        // The name override is cleared whenever the fourth field is absent.
        if (arr.Length > 3) {
            string overrideName = arr[3];
            currentSpeaker.overrideName = overrideName;
        } else {
            currentSpeaker.overrideName = string.Empty;
        }

        yield return currentSpeaker.SwitchRtn(actor);
    }

    /// <summary>
    /// Rebuilds a speaker command for the current actor and side. For example, "angry" with the
    /// left panel showing Foo becomes "Foo:left:angry". Any name override is dropped because only
    /// three fields are passed.
    /// </summary>
    public IEnumerator mood(string args) {
        if (currentSpeaker == dScreen.leftSpeaker) {
            yield return StartCoroutine(speaker(currentSpeaker.currentActor.ToString() + ":left:" + args));
        } else if (currentSpeaker == dScreen.rightSpeaker) {
            yield return StartCoroutine(speaker(currentSpeaker.currentActor.ToString() + ":right:" + args));
        }
    }

    public IEnumerator spLeft(string args) {
        if (!dScreen.visible) {
            yield return StartCoroutine(dScreen.FadeIn());
        }
        currentSpeaker = dScreen.leftSpeaker;
        yield break;
    }

    public IEnumerator spRight(string args) {
        if (!dScreen.visible) {
            yield return StartCoroutine(dScreen.FadeIn());
        }
        currentSpeaker = dScreen.rightSpeaker;
        yield break;
    }

    public IEnumerator resetfont(string args) {
        dScreen.ResetFont();
        yield return 1;
    }

    /// <summary>
    /// Loads Resources/fonts/&lt;args&gt;. "cruelty" gets double scale, and every other name resets
    /// the scale to 1, even when loading fails.
    /// </summary>
    public IEnumerator font(string args) {
        Font f = Resources.Load<Font>("fonts/" + args);
        if (f != null) {
            Debug.Log(f);
            dScreen.currentText.font = f;
        }
        if (args == "cruelty") {
            dScreen.currentText.transform.localScale = Vector3.one * 2;
        } else {
            dScreen.currentText.transform.localScale = Vector3.one;
        }
        yield return 1;
    }

    /// <summary>
    /// Before typing starts, the voice is chosen from voices/voice_&lt;character in lowercase&gt;,
    /// falling back to voices/voice_default. Clip, pitch and volume are copied onto the text's
    /// AudioSource.
    /// </summary>
    public IEnumerator sp(string args) {
        if (!dScreen.visible) {
            yield return StartCoroutine(dScreen.FadeIn());
        }
        // The talk sound is cleared first, so with no voice prefab at all the line types silently.
        dScreen.currentText.GetComponent<readOut>().talkSound = null;
        dScreen.StartDialogue((currentSpeaker == dScreen.leftSpeaker), args, false, string.Empty);

        GameObject voice = Resources.Load<GameObject>("voices/voice_" + currentSpeaker.Character().ToString().ToLower());
        if (voice == null) {
            voice = Resources.Load<GameObject>("voices/voice_default");
        }
        if (voice != null) {
            AudioSource source = voice.GetComponent<AudioSource>();
            dScreen.currentText.GetComponent<readOut>().talkSound = source.clip;
            dScreen.currentText.GetComponent<AudioSource>().clip = source.clip;
            dScreen.currentText.GetComponent<AudioSource>().pitch = source.pitch;
            dScreen.currentText.GetComponent<AudioSource>().volume = source.volume;

            // Typing timing comes from the prefab's CharacterVoice when it has one, otherwise from
            // the dialogueScreen defaults.
            if (voice.GetComponent<CharacterVoice>() != null) {
                dScreen.currentText.GetComponent<readOut>().timeBetweenSayMS = voice.GetComponent<CharacterVoice>().timeBetweenSayMS;
                dScreen.currentText.GetComponent<readOut>().timePerCharMS = voice.GetComponent<CharacterVoice>().timePerCharMS;
            } else {
                dScreen.currentText.GetComponent<readOut>().timeBetweenSayMS = dialogueScreen.defaultTimeBetweenSay;
                dScreen.currentText.GetComponent<readOut>().timePerCharMS = dialogueScreen.defaultTimePerCharMS;
            }

        }
        yield return true;
        yield return true;

        // Waits until both the screen and its readOut report done. A cutscene key press while
        // typing calls Skip to show the line at once.
        while (!dScreen.GetDone() || !dScreen.currentText.GetComponent<readOut>().done) {

            if (fgm.CutsceneKeyDown()) {
                dScreen.Skip();
            }
            yield return false;
        }

    }

    public IEnumerator loadlevel(string args) {
        return loadscene(args);
    }

    /// <summary>
    /// Format "scene[:bool]". The bool is passed as the last argument to LoadLevel.
    /// </summary>
    public IEnumerator loadscene(string args) {

        string[] s = args.Split(':');
        string scene = s[0];
        if (s.Length > 1) {
            bool r = parseHelper.ParseBool(s[1]);
            loadingScreen.LoadLevel(-1, scene, 0, r);
            yield break;
        }
        loadingScreen.LoadLevel(-1, scene);

        yield break;
    }

    /// <summary>
    /// Starts a line without voice setup and returns at once.
    /// </summary>
    public IEnumerator skipsp(string args) {
        dScreen.StartDialogue((currentSpeaker == dScreen.leftSpeaker), args, false, string.Empty);
        Debug.Log(args);
        yield break;
    }

    /// <summary>
    /// Waits for the line to finish typing but does not wait for a key press.
    /// </summary>
    public IEnumerator autosp(string args) {
        dScreen.StartDialogue((currentSpeaker == dScreen.leftSpeaker), args, false, string.Empty);
        while (!dScreen.GetDone()) {
            yield return 1;
        }
    }


    public IEnumerator speak(string args) {
        yield return StartCoroutine(sp(args));
    }

    /// <summary>
    /// Plays Resources/sounds/&lt;name&gt;. An optional second field replaces the default value of
    /// 1 passed along.
    /// </summary>
    public IEnumerator sfx(string args) {
        string[] a = args.Split(':');
        float p = 1;
        if (a.Length > 1) {
            p = parseHelper.ParseFloat(a[1]);
        }
        soundPlayer.PlayFromResources("sounds/" + a[0], p);
        yield break;
    }

    public IEnumerator stopAllMusic(string args) {
        musicPlayer.FadeAllOut();
        yield break;
    }

    /// <summary>
    /// "Loop" is appended unless the name already contains it. For example, "battle" loads
    /// Music/battleLoop. Each call instantiates a new player.
    /// </summary>
    public IEnumerator music(string args) {

        string song = args;
        if (!song.Contains("Loop")) {
            song += "Loop";
        }

        GameObject g = (GameObject)Instantiate(Resources.Load("Music/" + song));
        musicPlayer cab = g.GetComponent<musicPlayer>();
        cab.Play();
        yield break;
    }

    public IEnumerator movecam(string args) {
        yield return StartCoroutine(moveCam(args));
    }

    /// <summary>
    /// Format "index:vector:seconds". Each frame it adds acceleration times deltaTime to the
    /// cutsceneMover's velocity, adding that component if missing. The velocity gained is kept
    /// afterwards.
    /// </summary>
    public IEnumerator accelerateobj(string args) {
        string[] ss = args.Split(':');
        GameObject g = ParamObject(parseHelper.ParseInt(ss[0]));
        Vector2 accel = parseHelper.parseVector2(ss[1]);
        float t = parseHelper.ParseFloat(ss[2]);

        cutsceneMover cm = g.GetComponent<cutsceneMover>();
        if (cm == null) {
            cm = g.AddComponent<cutsceneMover>();
        }

        while (t > 0) {
            t -= Time.deltaTime;
            cm.velocity += accel * Time.deltaTime;
            yield return 1;

        }


    }

    /// <summary>
    /// Format "destination:duration[:rumble]".
    /// </summary>
    public IEnumerator moveCam(string args) {
        string[] str = args.Split(':');

        bool zoomToReset = true;
        float duration = parseHelper.ParseFloat(str[1]);
        Vector2 dest = parseHelper.parseVector2(str[0]);
        float rumble = 0;
        if (str.Length > 2) {
            rumble = parseHelper.ParseFloat(str[2]);
        }

        yield return StartCoroutine(moveCamWithParams(dest, duration, rumble));
    }

    private IEnumerator movecamcancel(Vector2 velocity) {
        float t = 0.4f;
        camSnapper cs = Camera.main.GetComponent<camSnapper>();
        while (t > 0) {
            t -= Time.deltaTime;
            cs.truePos += velocity * t;
            if (camScript.inst.panning) {
                yield break;
            }
            yield return 1;
        }
    }

    /// <summary>
    /// Steps the shared move one step per frame. If the run finishes first, the camera stops where
    /// it is.
    /// </summary>
    public IEnumerator moveCamWithParams(Vector2 dest, float duration, float rumble) {

        IEnumerator ie = moveCamWithParamsStatic(dest, duration, rumble, overrideCamera);

        while (!done && ie.MoveNext()) {
            yield return 1;
        }

    }

    /// <summary>
    /// The move starts from the snapper's current truePos. Progress along the straight line follows
    /// SmoothStep, and the final frame snaps exactly to dest.
    /// </summary>
    public static IEnumerator moveCamWithParamsStatic(Vector2 dest, float duration, float rumble = 0, Camera cam = null) {

        camSnapper cs = Camera.main.GetComponent<camSnapper>();
        if (cam != null) {
            cs = cam.GetComponent<camSnapper>();
        }

        float fullDist = (dest - cs.truePos).magnitude;

        Vector2 start = cs.truePos;

        float timer = 0;
        Vector2 lastPos = cs.truePos;
        while (timer < duration) {
            timer += Time.deltaTime;
            // Rumble envelope is a triangle: 0 at the ends, 1 at the midpoint. For example, with
            // duration 2 and timer 0.5, m = 1 - 2 * 0.25 = 0.5.
            float m = Mathf.Abs((timer / duration) - 0.5f);
            m = 1f - 2f * m;
            float dd = Mathf.SmoothStep(0f, fullDist, timer / duration);

            cs.truePos = Vector2.MoveTowards(start, dest, dd);
            lastPos = cs.truePos;

            cs.SetRumble(m * rumble);

            yield return 1;
        }

        cs.truePos = dest;

    }

    public IEnumerator setZoom(string args) {
        int i = parseHelper.ParseInt(args);
        camScript.inst.SetZoom(i);
        yield return 1;
    }

    /// <summary>
    /// Format "index:duration[:third]". A negative index aims at the register object's position.
    /// </summary>
    public IEnumerator moveCamToObj(string args) {
        string[] str = args.Split(':');

        bool zoomToReset = true;
        if (str.Length > 2) {
            zoomToReset = parseHelper.ParseBool(str[2]);
        }

        int obj = parseHelper.ParseInt(str[0]);

        float duration = parseHelper.ParseFloat(str[1]);
        Vector2 dest;
        if (obj < 0) {
            dest = OBJECT_REGISTER.transform.position;
        } else {
            dest = paramObjects[obj].transform.position;
        }

        float rumble = 0;
        if (str.Length > 2) {
            rumble = parseHelper.ParseFloat(str[2]);
        }

        yield return StartCoroutine(moveCamWithParams(dest, duration, rumble));
        yield break;
    }

    public IEnumerator loadoverlay(string args) {
        return loadOverlay(args);
    }

    public IEnumerator loadOverlay(string args) {
        bool asse = parseHelper.ParseBool(args);
        yield return StartCoroutine(loadingScreen.inst.Overlay(asse));
    }

    public IEnumerator stopCiv(string args) {
        // Finds the object by name in the scene and disables its wanderer if it has one.
        GameObject g = GameObject.Find(args);
        if (g == null) {
            yield break;
        }
        if (g.GetComponent<civWanderer>() != null) {
            g.GetComponent<civWanderer>().disable = true;
        }
    }

    /// <summary>
    /// Format "index:position". It tells a peaceActor to move, then waits until the drawer's
    /// truePos is within 2 units of the target. PeaceMobDrawer is used if present, otherwise
    /// peaceDrawer.
    /// </summary>
    public IEnumerator moveActor(string args) {

        string[] s = args.Split(':');
        if (s.Length <= 1) {
            yield break;
        }

        GameObject g = paramObjects[parseHelper.ParseInt(s[0])];

        if (g == null) {
            yield break;
        }

        Vector2 v = parseHelper.parseVector2(s[1]);
        Debug.Log("a");
        if (g.GetComponent<peaceActor>() != null) {
            Debug.Log("b");
            g.GetComponent<peaceActor>().MoveTo(v);
        }

        if (g.GetComponent<PeaceMobDrawer>() != null) {
            while ((g.GetComponent<PeaceMobDrawer>().truePos - v).magnitude > 2) {
                yield return true;
            }
        } else {
            while ((g.GetComponent<peaceDrawer>().truePos - v).magnitude > 2) {
                yield return true;
            }
        }

    }

    /// <summary>
    /// Format "alpha:seconds". Alpha is clamped to 0..1 and the rate is |change| / seconds; for
    /// example, 0 to 0.6 over 2 s is 0.3 per second. A duration of 0 or less uses a huge rate, and
    /// the d &gt;= 0 loop makes at least one step.
    /// </summary>
    public IEnumerator dboxbg(string args) {
        string[] s = args.Split(':');

        float toA = parseHelper.ParseFloat(s[0]);
        float duration = parseHelper.ParseFloat(s[1]);
        toA = Mathf.Clamp(toA, 0, 1);

        SpriteRenderer sr = dialogueScreen.inst.bg;

        float dAlpha = toA - sr.color.a;
        float vAlpha = 0;
        if (duration > 0) {
            vAlpha = dAlpha / duration;
            vAlpha = Mathf.Abs(vAlpha);
        } else {
            vAlpha = 1e20f;
        }

        float d = duration;

        while (d >= 0) {
            tools.MoveAlphaTo(sr, toA, vAlpha * Time.deltaTime);
            yield return 1;
            d -= Time.deltaTime;
        }
    }

    public IEnumerator particles(string args) {

        string[] s = args.Split(':');
        if (s.Length < 2) {
            yield break;
        }

        int i = parseHelper.ParseInt(s[0]);
        bool p = parseHelper.ParseBool(s[1]);

        if (p) {
            paramObjects[i].GetComponent<ParticleSystem>().Play();
        } else {
            paramObjects[i].GetComponent<ParticleSystem>().Stop();
        }


    }

    /// <summary>
    /// Sets the flag that Transaction() reports.
    /// </summary>
    public IEnumerator opencurrency(string args) {

        bool b = parseHelper.ParseBool(args);

        transaction = b;
        Debug.Log(transaction);
        Debug.Log(currentScene.gameObject);

        yield break;
    }

    /// <summary>
    /// Format "target:bool". In peaceful mode the target goes through ParamObject to a peaceDrawer.
    /// Otherwise, a target longer than 3 characters is treated as a character name; shorter targets
    /// are paramObjects indices.
    /// </summary>
    public IEnumerator crouch(string args) {

        string[] s = args.Split(':');
        if (s.Length < 2) {
            yield break;
        }

        if (fgm.Peaceful()) {
            peaceDrawer pd = ParamObject(parseHelper.ParseInt(s[0])).GetComponent<peaceDrawer>();
            pd.crouched = parseHelper.ParseBool(s[1]);
            yield break;
        }

        if (s[0].Length > 3) {
            unit u = FindCharacterUnit(s[0]);
            u.GetComponent<unitDrawer>().crouched = parseHelper.ParseBool(s[1]);
            yield break;
        }
        paramObjects[parseHelper.ParseInt(s[0])].GetComponent<unitDrawer>().crouched = parseHelper.ParseBool(s[1]);

    }

    public IEnumerator yieldframe(string args) {
        yield return 1;
    }

    /// <summary>
    /// Compares character names without regard to case and returns the first match, or null if none
    /// matches.
    /// </summary>
    private unit FindCharacterUnit(string s) {
        foreach (unit u in manager.allUnits) {
            if (u.repMan.currentCharacter.ToString().ToLower() == s.ToLower()) {
                return u;
            }
        }
        return null;
    }

    /// <summary>
    /// Format "magnitude:seconds". The duration comes from the second field, and the strength
    /// passed on is the maxMag field. Each camera component present receives the shake.
    /// </summary>
    public IEnumerator rumble(string args) {
        string[] s = args.Split(':');
        float m = parseHelper.ParseFloat(s[0]);
        float t = parseHelper.ParseFloat(s[1]);
        if (camScript.inst != null) {
            camScript.inst.StartRumble(maxMag, t, 30f);
        }
        if (camSnapper.inst != null) {
            camSnapper.inst.doRumble(maxMag, t);
        }

        yield break;
    }

    public IEnumerator unitwalk(string args) {

        // Does nothing when no manager exists or while manager state is 1.
        if (manager.inst == null || manager.GetCurrentState() == 1) {
            yield break;
        }

        // Format "index:position:speed", with speed in units per second. MoveTowards reaches the
        // target exactly, which ends the loop.
        string[] s = args.Split(':');
        GameObject g = ParamObject(parseHelper.ParseInt(s[0]));
        Vector2 v = parseHelper.parseVector2(s[1]);
        float speed = parseHelper.ParseFloat(s[2]);

        unit u = g.GetComponent<unit>();
        u.moving = true;
        while (u.truePos != v) {
            u.truePos = Vector2.MoveTowards(u.truePos, v, Time.deltaTime * speed);
            u.SetHome(u.truePos);
            // Home follows truePos each frame. The displayed position is rounded with a step of
            // 0.01 times the y coordinate.
            u.transform.position = tools.RoundVector(u.truePos, 0.01f * u.truePos.y);
            yield return 1;
        }
        u.moving = false;
        u.Reset(false);

    }

}
