/*
 * Runs scripted tutorial lessons on top of newTutorial. On its third Update the component docks
 * its window to the UI camera and starts Tutorial, which picks a lesson by type. Every frame it
 * fades the demo sprites so only currentDemo shows. The CROSSING lesson runs three lessons in
 * order: timeline, healing, then interaction. The last two wait for their spawner sets to die. The
 * lessons poll manager state each frame: 0 while turns are being set, 1 while a turn runs. They
 * toggle the static manager.cannotExecute and player.noDrag flags to lock input while explanatory
 * text is up. HommelParry is a separate parry lesson that Tutorial itself never starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class otherTutorial : newTutorial 
{

    [System.Serializable]
    public enum tutorialType { NONE, CROSSING, HOMMEL}
    /// <summary>
    /// Picks the lesson in Tutorial. HOMMEL only lifts the blockers.
    /// </summary>
    public tutorialType type;
    /// <summary>
    /// Spawners whose spawned units must all die before the healing lesson (first set) and before
    /// the interaction lesson (second set).
    /// </summary>
    public enemySpawner[] firstSet;
    public enemySpawner[] secondSet;
    /// <summary>
    /// Frame countdown. Setup runs when it hits zero on the third Update, and it keeps going
    /// negative afterward.
    /// </summary>
    int ob = 3;
    /// <summary>
    /// Cached by Tutorial_Timeline from the LOGAN and ARBERINE objects. The later lessons depend on
    /// that lesson running first.
    /// </summary>
    unit ologan;
    unit oarberine;

    // Update is called once per frame
    public override void Update()
    {
        manager.STAYONNOPHASE = false;

        ob--;
        // The window accepts clicks only while it is more than a quarter opaque, so a faded-out
        // window doesn't catch them.
        window.GetComponent<Collider2D>().enabled = window.color.a > .25f;
        if (ob == 0)
        {
            // Finds the top-right screen corner in UI-camera world space, offsets it by (-240,
            // -1), rounds it at depth -25 and parents it to the UI camera so it stays docked.
            transform.position = tools.RoundVector((Vector2)(uiCam.UICam().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)) + new Vector3(-240f, -1f, 0)), -25f);
            transform.parent = uiCam.UICam().transform;
            // Demo 12 gets its own docked spot at offset (-77, -44), but only when the array is
            // long enough to hold it.
            if (demos.Length > 12)
            {
                demos[12].transform.position = tools.RoundVector((Vector2)(uiCam.UICam().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)) + new Vector3(-77f, -44f, 0)), -25f);
                demos[12].transform.parent = uiCam.UICam().transform;
            }
            StartCoroutine(Tutorial());
        }

        for (int i = 0; i < demos.Length; i++)
        {
            if (demos[i] == null)
                continue;
            // currentDemo is cast to an index, so demoType's order must match the demos array. The
            // active demo gains 4 alpha per second and the others lose 4, so a switch takes about
            // a quarter second.
            if (i != (int)currentDemo)
            {
                tools.SetAlpha(demos[i], demos[i].color.a - (4 * Time.deltaTime));
            }
            else
            {
                tools.SetAlpha(demos[i], demos[i].color.a + (4 * Time.deltaTime));
            }
        }
    }

    public override IEnumerator Tutorial()
    {
        switch (type)
        {
            case tutorialType.NONE:
                {
                    yield break;
                }
            case tutorialType.CROSSING:
                {
                    yield return StartCoroutine(Tutorial_Crossing());
                    break;
                }
            // HOMMEL runs no scripted steps here; it just opens the main and optional side
            // blockers.
            case tutorialType.HOMMEL:
                {
                    manager.STAYONNOPHASE = false;
                    mainBlocker.SetActive(false);
                    if (sideBlocker != null)
                        sideBlocker.SetActive(false);
                    yield break;
                }
        }
        yield break;
    }

    /// <summary>
    /// Fades the window in, locks execution and dragging, and makes the enemy's last spawned unit
    /// target hommel. It loops once per frame until the enemy dies.
    /// </summary>
    public IEnumerator HommelParry(unit hommel, newSpawner enemy)
    {
        yield return StartCoroutine(tools.FadeSprite(window, true, 5f, 1f));
        manager.cannotExecute = true;
        player.noDrag = true;
        enemy.LastSpawned().aggroTarget = hommel;
        int lastHealth = hommel.health;
        while(true)
        {
            // Any selection other than hommel is cleared each frame, so only he can be given
            // orders.
            if (player.inst.selected != hommel)
                player.inst.selected = null;
            enemy.LastSpawned().aggroTarget = hommel;
            yield return true;
            // Checked right after the yield, so a death during the frame ends the loop before any
            // hint text is chosen.
            if (enemy.IsDead())
            {
                NiceSound();
                SetText("Good Job.", "Excellent.", true);
                manager.cannotExecute = true;
                break;
            }
            // Health lost during the lesson is restored to the value at the start, so hommel can't
            // be worn down.
            if (hommel.health < lastHealth)
                hommel.health = lastHealth;
            if (manager.GetCurrentState() == 0)
            {
                // While turns are being set, cooldown slot 1 is zeroed every frame. The hints then
                // go from selecting to aiming to executing, and execution is unlocked only once a
                // power is queued.
                hommel.cooldowns[1] = 0;
                if (hommel.LastQueuePoint().power == null)
                {
                    if (hommel.aimingPower == null)
                    {
                        if (player.inst.selected == null)
                        {
                            SetText("Select Unit", "Click Hommel to select him.", false);
                            currentDemo = demoType.NONE;
                        }
                        else
                        {
                            SetText("Parry", "The enemy is about to attack Hommel. \n\nDefend by using PARRY.", false);
                            currentDemo = demoType.DISARM;
                        }
                    }
                    else
                    {
                        SetText("Parry", "PARRY does not require any aiming. Click to set the move.", false);
                        currentDemo = demoType.NONE;
                    }
                    manager.cannotExecute = true;
                }
                else
                {
                    SetText("Execute", "The turn is now set.\nEXECUTE the turn.",false);
                    currentDemo = demoType.NONE;
                    manager.cannotExecute = false;
                }
            }
            else
            {
                currentDemo = demoType.NONE;
                if (!enemy.IsDead())
                {
                    SetText("Executing...", "Turn is executing...", false);
                }
                else
                {
                    NiceSound();
                    SetText("Good Job", "Excellent.\nParry deflects all damage onto the enemy.", true);
                    manager.cannotExecute = true;
                    break;
                }
            }
        }
        // The window waits for a click and drag is restored. cannotExecute is left true when the
        // coroutine ends.
        yield return StartCoroutine(WaitForClick());

        player.noDrag = false;
        yield return StartCoroutine(tools.FadeSprite(window, false, 5f, 1f));
        yield break;
    }

    /// <summary>
    /// Tutorial_Timeline has to run first because it caches ologan and oarberine. The healing
    /// lesson disables their first two powers, and they are re-enabled here.
    /// </summary>
    public IEnumerator Tutorial_Crossing()
    {
        uiTimeline.disableTimeline = false;
        yield return StartCoroutine(Tutorial_Timeline());
        yield return StartCoroutine(Tutorial_Vulnerary());

        StartCoroutine(MoveVisionCloud(mainBlocker, 52));

        ologan.powers[0].enabled = true;
        ologan.powers[1].enabled = true;
        oarberine.powers[0].enabled = true;
        oarberine.powers[1].enabled = true;
        yield return new WaitForSeconds(3f);
        // Gridmap is rebuilt from colliders 3 seconds after the vision cloud starts moving.
        Gridmap.StaticCreateFromColliderTest();

        while (!SecondSetDead())
            yield return true;
        // The fade, the cloud move and the delayed grid rebuild run in parallel without being
        // awaited, while the interaction lesson starts.
        StartCoroutine(tools.FadeSprite(window, true, 10f, 1f));
        StartCoroutine(MoveVisionCloud(mainBlocker, 580));
        StartCoroutine(RecreateFromColliderTest(3f));

        yield return StartCoroutine(Tutorial_Interact());
    }

    public IEnumerator Tutorial_Interact()
    {
        manager.cannotExecute = true;
        player.noDrag = true;
        // Pans the main camera toward (-25, 55) while three click-through messages play with input
        // locked.
        StartCoroutine(tools.SmoothMainCamMove(camScript.inst.truePos, new Vector2(-25f, 55), 250f, 15f));
        SetText("Interaction", "The drawbridge ahead is open, preventing your allies from crossing.",true);
        yield return StartCoroutine(WaitForClick());
        SetText("Interaction", "However, your allies can pull the lever to lower it.",true);
        yield return StartCoroutine(WaitForClick());
        SetText("Interaction", "Note the question mark above the lever. \n\nThis indicates that the object can be INTERACTED with.", true);
        yield return StartCoroutine(WaitForClick());
        manager.cannotExecute = false;
        player.noDrag = false;
        // Input is unlocked, and the coroutine waits until interactHighlight.toUse is set. The
        // hint is set after each yield.
        while (interactHighlight.toUse == null)
        {
            yield return true;
            SetText("Interaction", "Move an ally to the lever.\n\nThis may take several turns.", false);
        }
        NiceSound();
        while(true)
        {
            yield return true;
            ability l = ologan.LastQueuePoint().power;
            ability ar = oarberine.LastQueuePoint().power;
            // While turns are being set, the hint comes from both allies' last queued powers. If
            // either is an interact, it prompts to execute. Otherwise it asks the player to move
            // closer or to click USE, depending on toUse. For example, Logan queued a move,
            // Arberine nothing and toUse set gives "Click the USE button".
            if (manager.GetCurrentState() == 0)
            {
                if (l != null )
                {
                    if (l is interact)
                    {
                        SetText("Execute", "The turn is now set.\n\nExecute the turn.", false);
                    }
                    else
                    {
                        if (ar != null)
                        {
                            if (ar is interact)
                                SetText("Execute", "The turn is now set.\n\nExecute the turn.", false);
                            else
                            {
                                if (interactHighlight.toUse == null)
                                    SetText("Move Closer", "Move an ally to the lever.", false);
                                else
                                    SetText("Interaction", "Click the USE button.", false);
                            }
                        }
                        else
                        {
                            if (interactHighlight.toUse == null)
                                SetText("Move Closer", "Move an ally to the lever.", false);
                            else
                                SetText("Interaction", "Click the USE button.", false);
                        }
                    }
                }
                else if (ar != null)
                {
                    if (ar is interact)
                        SetText("Execute", "The turn is now set.\n\nExecute the turn.", false);
                    else
                    {
                        if (interactHighlight.toUse == null)
                            SetText("Move Closer", "Move an ally to the lever.", false);
                        else
                            SetText("Interaction", "Click the USE button.", false);
                    }
                }
                else
                {
                    if (interactHighlight.toUse == null)
                        SetText("Move Closer", "Move an ally to the lever.", false);
                    else
                        SetText("Interaction", "Click the USE button.", false);
                }

                    
            }
            else
            {
                // While a turn runs, the lesson succeeds once an object named drawbridge_DOWN is
                // found active.
                GameObject d1 = GameObject.Find("drawbridge_DOWN");
                if (d1 == null || !d1.activeSelf)
                {
                    SetText("Executing...", "Turn is executing...", false);
                }
                else
                {
                    NiceSound();
                    SetText("Good Job", "Excellent.\n\nThis is how allies can interact with their environment.", true);
                    break;
                }
            }
        }
        // Input is locked again for the two closing messages, then restored before the window
        // fades out.
        manager.cannotExecute = true;
        player.noDrag = true;
        yield return StartCoroutine(WaitForClick());
        SetText("Onward!", "Now, defeat all remaining enemies to achieve victory.", true);
        yield return StartCoroutine(WaitForClick());
        manager.cannotExecute = false;
        player.noDrag = false;
        StartCoroutine(tools.FadeSprite(window, false, 10f, 1f));
        yield break;

    }

    /// <summary>
    /// Rebuilds the grid from colliders after the given delay. The crossing lesson starts it
    /// without awaiting.
    /// </summary>
    public IEnumerator RecreateFromColliderTest(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Gridmap.StaticCreateFromColliderTest();
        yield break;
    }

    public IEnumerator Tutorial_Timeline()
    {
        manager.STAYONNOPHASE = false;
        // Both named objects must exist and be active when this runs, or the GetComponent chain
        // throws.
        ologan = GameObject.Find("LOGAN").GetComponent<unit>();
        oarberine = GameObject.Find("ARBERINE").GetComponent<unit>();
        tools.SetAlpha(window, 0);
        // Holds off until loading is done, no cutscene plays, and the manager is in the planning
        // state.
        while (!loadingScreen.done || fgm.cutscene || manager.GetCurrentState() != 0)
            yield return true;
        manager.cannotExecute = true;
        StartCoroutine(tools.FadeSprite(window, true, 10f, 1f));
        yield return new WaitForSeconds(.5f);

        manager.STAYONNOPHASE = false;
        SetText("Timeline", "There's a clock button to the left EXECUTE button.\n\nClick it now.",false);
        // Waits until the timeline UI is opened. Both units' dragging is cleared each frame, so
        // they can't be dragged in the meantime.
        while(!uiTimeline.inst.enabled)
        {
            yield return true;
            ologan.dragging = false;
            oarberine.dragging = false;
        }
        NiceSound();
        // Positions are recorded once the timeline is open. Moves made during the next three
        // messages count toward skipping the drag prompt.
        Vector2 arbPos = oarberine.truePos;
        Vector2 logPos = ologan.truePos;

        SetText("Timeline", "This is your TIMELINE.\n\nIt shows how far you've moved each ally.", true);
        yield return StartCoroutine(WaitForClick());
        SetText("Timeline", "Each turn allows 5 seconds of movement, plus any attacks or abilities.", true);
        yield return StartCoroutine(WaitForClick());
        SetText("Timeline", "This timeline will show when each of your allies are attacking/defending, as well.", true);
        yield return StartCoroutine(WaitForClick());

        // The drag prompt appears only if both units are still within 10 units of the recorded
        // spots; if Logan has moved 12 units, it is skipped. The loop keeps the timeline enabled
        // until either one moves 10 or more.
        if ((logPos - ologan.truePos).magnitude < 10)
        {
            if ((arbPos - oarberine.truePos).magnitude < 10)
            {
                SetText("Timeline", "Drag one of your units to see the effect on the timeline", false);
                while ((logPos - ologan.truePos).magnitude < 10 && (arbPos - oarberine.truePos).magnitude < 10)
                {
                    yield return true;
                    uiTimeline.inst.enabled = true;
                }
                NiceSound();
                yield return new WaitForSeconds(.5f);
            }
        }

        SetText("Timeline", "The timeline will become more useful as you control more allies in the future.", true);
        yield return StartCoroutine(WaitForClick());
        SetText("Continue", "Click here to return to the mission.", true);
        yield return StartCoroutine(WaitForClick());
        manager.cannotExecute = false;
        yield return new WaitForSeconds(.5f);
        StartCoroutine(tools.FadeSprite(window, false, 10f, 1f));
        yield break;
    }

    public IEnumerator Tutorial_Vulnerary()
    {
        // Polls the first set every third frame.
        while(!FirstSetDead())
        {
            yield return true;
            yield return true;
            yield return true;

        }
        manager.cannotExecute = true;
        StartCoroutine(tools.FadeSprite(window, true, 10f, 1f));
        yield return new WaitForSeconds(.5f);
        // Runs the healing lesson only when both allies are alive. Otherwise it unlocks execution
        // and fades the window out.
        if (ologan.health > 0 && oarberine.health > 0)
        {
            // An ally at full health loses 1 point, so the heal has something to restore.
            if (ologan.health == ologan.totalHealth)
                ologan.Damage(1);
            if (oarberine.health == oarberine.totalHealth)
                oarberine.Damage(1);

            // Gives Arberine a Vulnerary item and sets its owner.
            oarberine.currentConsumable = (battleConsumable)getBattleEquipable.GetBattleEquipable("Vulnerary");
            oarberine.currentConsumable.self = oarberine;
            SetText("Damage", "Logan and Arberine are injured. \n\nThankfully, Arberine has an ITEM that can heal them.", true);
            // Selection is set to Arberine again on both sides of a frame yield and after each
            // click.
            player.inst.selected = oarberine;
            yield return StartCoroutine(WaitForClick());

            player.inst.selected = oarberine;
            yield return true;
            player.inst.selected = oarberine;

            SetText("Healing", "In the ITEMS section of Arberine's character card is a VULNERARY. \n\nWe'll use this to heal our team.", true);
            yield return StartCoroutine(WaitForClick());

            player.inst.selected = oarberine;
            yield return true;
            player.inst.selected = oarberine;

            // Both allies lose their first two powers for the lesson, so only the item is usable.
            // Tutorial_Crossing turns them back on.
            ologan.powers[0].enabled = false;
            ologan.powers[1].enabled = false;
            oarberine.powers[0].enabled = false;
            oarberine.powers[1].enabled = false;
            // mc is set while nothing is being aimed. The first frame of aiming UseItem after that
            // plays NiceSound once and clears it.
            bool mc = false;
            while (manager.GetCurrentState() == 0)
            {
                yield return true;
                // Mouse clicks are allowed again every frame and blocked only while a wrong
                // ability is being aimed. Execution unlocks only when Arberine's last queued power
                // is UseItem.
                unit.preventMouseClick = false;
                manager.cannotExecute = true;
                if (oarberine.LastQueuePoint().power != null)
                {
                    if (oarberine.LastQueuePoint().power.name != "UseItem")
                    {
                        SetText("Wrong Ability", "Arberine is using the wrong ability.\n\nRight-click her to reset her turn.", false);
                    }
                    else
                    {
                        SetText("Execute", "The turn is now set.\nExecute the turn.", false);
                        manager.cannotExecute = false;
                    }
                }
                else if (player.inst.selected == oarberine)
                {
                    if (oarberine.aimingPower != null)
                    {
                        if (oarberine.aimingPower.name == "UseItem")
                        {
                            SetText("Healing", "You are aiming your healing item. Try to hit Arberine, Logan, or both.", false);
                            if (mc)
                            {
                                mc = false;
                                NiceSound();
                            }
                        }
                        else
                        {
                            SetText("Wrong Ability", "You are aiming the wrong ability. Right-click to cancel, then use your VULNERARY", false);
                            unit.preventMouseClick = true;
                        }
                    }
                    else
                    {
                        mc = true;
                        SetText("Move Closer", "Try moving Arberine and Logan close to each other.\n\nThen, select the VULNERARY on Arberine's card.", false);
                    }
                }
                else
                {
                    SetText("Move Closer", "Try moving Arberine and Logan close to each other.\n\nThen, select the VULNERARY on Arberine's card.", false);
                }
            }
            // Health is recorded when the turn starts executing. The wait ends as soon as either
            // ally's health rises, or when the state leaves 1.
            int logH = ologan.health;
            int arbH = oarberine.health;
            while (manager.GetCurrentState() == 1)
            {
                yield return true;
                SetText("Executing...", "Turn is now executing...", false);
                if (ologan.health > logH || oarberine.health > arbH)
                    break;
            }
            manager.cannotExecute = true;

            // Three outcomes: both healed, neither healed (a miss), or one healed, which adds an
            // extra hint about hitting several allies.
            if (ologan.health > logH && oarberine.health > arbH)
            {
                SetText("Good Job", "Excellent.\n\nYou successfully healed both allies.", true);
                NiceSound();
            }
            else if (ologan.health <= logH && oarberine.health <= arbH)
            {
                SetText("Miss", "The vulnerary missed, so neither unit was healed.", true);
                NiceSound();
            }
            else
            {
                SetText("Good job", "Good.\n\nYou managed to heal one ally.", true);
                yield return StartCoroutine(WaitForClick());
                SetText("Good job", "Next time, know that you can heal MULTIPLE allies if more than one is hit by the VULNERARY.",true);
            }
            yield return StartCoroutine(WaitForClick());
            SetText("Continue", "Click here to return to the mission.", true);
            yield return StartCoroutine(WaitForClick());
            manager.cannotExecute = false;
            yield return new WaitForSeconds(.5f);
            StartCoroutine(tools.FadeSprite(window, false, 10f, 1f));
        }
        else
        {
            manager.cannotExecute = false;
            StartCoroutine(tools.FadeSprite(window, false, 10f, 1f));
        }
        yield break;
    }

    /// <summary>
    /// Returns true when no spawner in the set has a spawned unit with health above zero. Spawners
    /// with nothing spawned count as dead, and an empty set gives true.
    /// </summary>
    public bool FirstSetDead()
    {
        bool dead = true;
        for (int i = 0; i < firstSet.Length; i++)
        {
            if (firstSet[i].spawned != null && firstSet[i].spawned.health > 0)
                dead = false;
        }
        return dead;
    }

    /// <summary>
    /// Same rule as FirstSetDead, applied to the second set.
    /// </summary>
    public bool SecondSetDead()
    {
        bool dead = true;
        for (int i = 0; i < secondSet.Length; i++)
        {
            if (secondSet[i].spawned != null && secondSet[i].spawned.health > 0)
                dead = false;
        }
        return dead;
    }

}
