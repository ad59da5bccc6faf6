/*
 * Plays a scripted cutscene from the allActions list on the shared dialogueScreen. Commence,
 * called on the first Update when startOnStart is set, starts FadeIn, which raises the dialogue
 * box alpha and then runs ActionCoroutine. That coroutine steps each action through DoAction,
 * waits for a key press after any action with dialogue, and finishes with FadeOut. Each action can
 * combine a spoken line, a sprite fade and a move, which DoAction advances side by side one frame
 * at a time. Pressing the "Menu" button during an action abandons the rest and fades out at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dialogueController : MonoBehaviour
{
    private dialogueScreen dScreen;
    public action[] allActions;
    public bool startOnStart;
    public GameObject activateOnEnd;
    public GameObject deactivateOnEnd;
    private bool started;
    
    private bool skip;
    private bool skipAction;


    /// <summary>
    /// Needs dialogueScreen.inst to exist; without it the call only logs, and the scene never
    /// starts.
    /// </summary>
    public void Commence()
    {
        dScreen = dialogueScreen.inst;
        if (dScreen == null)
        {
            Debug.Log("null");
            return;
        }
        StartCoroutine(dScreen.FixPositions());
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// One step of the cutscene; any of its dialogue, sprite fade and move parts may be empty.
    /// </summary>
    [System.Serializable]
    public class action
    {
        public flamChar speaker = flamChar.None;
        public string speech;
        public bool left;
        public dialogueModifier modifier;
        public spriteFadeAction spriteFade;
        public moveAction move;

        public bool HasDialogue()
        {
            // A line counts as dialogue only with a real speaker and more than one character of
            // speech, so a one-character speech is skipped entirely.
            return speaker != flamChar.None && speech.Length > 1;
        }
        public bool HasSpriteFade()
        {
            return spriteFade.sr != null;
        }
        public bool HasMove()
        {
            // A move needs either a target object or the main camera flag.
            return move.toMove != null || move.mainCam;
        }
    }
    [System.Serializable]
    public class spriteFadeAction
    {
        public SpriteRenderer sr;
        public bool toVisible;
        public float fadeSpeed;
    }
    [System.Serializable]
    public class moveAction
    {
        public GameObject toMove;
        public bool mainCam;
        public Vector2 location;
        public bool smooth;
        public float speed = 10;
    }

    [System.Serializable]
    public class dialogueModifier
    {
        public enum actorMood
        {
            normal, happy, sad, angry, shocked, tired, excited, silhouette, trainee
        }
        public actorMood mood;
        /// <summary>
        /// Defaults to true, so position and mood changes apply only when a modifier clears it.
        /// </summary>
        public bool ignore = true;
        public Vector2 newPosition;
        public GameObject objectToActivate;
    }
    /// <summary>
    /// Owns the per-action loop; DoAction's enumerator is stepped by hand rather than started as
    /// its own coroutine, so the Menu button can be checked between its frames.
    /// </summary>
    public IEnumerator ActionCoroutine()
    {
        fgm.cutscene = true;
        replacementMouse.show = false;
        readOut reader = dScreen.currentText.GetComponent<readOut>();
        // Actions wait until any loading screen has finished.
        while(loadingScreen.isLoading)
        {
            yield return true;
        }
        for (int i = 0; i < allActions.Length; i++)
        {
            skipAction = false;
            Debug.Log("what");
            IEnumerator act = DoAction(allActions[i]);
            // Because the enumerator is stepped by hand, the values it yields are discarded, and
            // each MoveNext simply advances one frame.
            while (act.MoveNext())
            {
                if(Input.GetButtonDown("Menu"))
                {
                    i = allActions.Length;
                    // Aborting hides the screen, starts the fade-out without waiting for it, and
                    // restores the mouse cursor.
                    dScreen.SetActive(false);
                    StartCoroutine(FadeOut());
                    replacementMouse.show = true;
                    yield break;
                }
                yield return true;
            }
            // After an action with dialogue, the scene holds until any key is pressed; actions
            // with only fades or moves go straight on.
            while (allActions[i].HasDialogue() && !Input.anyKeyDown)
            {
                yield return false;
            }
        }
        replacementMouse.show = true;
        yield return StartCoroutine(FadeOut());
        
    }

    private void Update()
    {
        if(startOnStart && !started)
        {
            // started is set before Commence, so a Commence that bails out on a missing screen is
            // not retried.
            started = true;
            Commence();
        }
    }

    /// <summary>
    /// Builds an enumerator for each part the action has and advances all of them once per frame,
    /// so a fade and a move run alongside the spoken line. The action ends after the frame on which
    /// every part has reported completion; an action with no parts ends without yielding.
    /// </summary>
    public IEnumerator DoAction(action current)
    {
        bool diaActing = current.HasDialogue();
        bool sprActing = current.HasSpriteFade();
        bool moveActing = current.HasMove();

        IEnumerator diaIE = null;
        IEnumerator sprIE = null;
        IEnumerator moveIE = null;
        if(diaActing)
        {
            diaIE = StartDialogueAction(current);
        }
        if(sprActing)
        {
            sprIE = tools.FadeSprite(current.spriteFade.sr, current.spriteFade.toVisible, current.spriteFade.fadeSpeed);
        }
        if(moveActing)
        {
            // Camera moves take only the target location and speed, while object moves also need
            // the object itself.
            if (current.move.smooth)
            {
                if (current.move.mainCam)
                {
                    moveIE = tools.SmoothCamMove2(current.move.location, current.move.speed);
                }
                else
                {
                    moveIE = tools.SmoothMove(current.move.toMove, current.move.toMove.transform.position, current.move.location, current.move.speed);
                }
            }
            else
            {
                if (current.move.mainCam)
                {
                    moveIE = tools.MainCamMoveTo(current.move.location, current.move.speed);
                }
                else
                {
                    moveIE = tools.MoveTo(current.move.toMove, current.move.location, current.move.speed);
                }
            }
        }
        while (diaActing || sprActing || moveActing)
        {
            // A missing part counts as finished because MoveNext returns false for null.
            diaActing = MoveNext(diaIE);
            sprActing = MoveNext(sprIE);
            moveActing = MoveNext(moveIE);
            yield return true;
        }

    }
    /// <summary>
    /// Advances ie one step; a null enumerator reports false, meaning finished.
    /// </summary>
    public bool MoveNext(IEnumerator ie)
    {
        if (ie == null)
        {
            return false;
        }
        return ie.MoveNext();
    }

    /// <summary>
    /// Raises the box alpha from 0 to 1 at four units per second, about a quarter of a second,
    /// while keeping its RGB; the speakers are hidden and the text is cleared first.
    /// </summary>
    public IEnumerator FadeIn()
    {
        float pos = 0f;
        dScreen.leftSpeaker.Invis();
        dScreen.rightSpeaker.Invis();
        dScreen.SetNone();
        Color c = dScreen.boxSprite.color;
        while (pos < 1)
        {
            pos += Time.deltaTime * 4f;
            if (pos > 1)
            {
                pos = 1;
            }
            dScreen.boxSprite.color = new Color(c.r, c.g, c.b, pos);
            dScreen.box2.color = new Color(c.r, c.g, c.b, pos);
            yield return true;
        }
        fgm.cutscene = true;
        // The action sequence starts only once the box is fully opaque.
        yield return StartCoroutine(ActionCoroutine());
    }
    /// <summary>
    /// Mirrors FadeIn from alpha 1 down to zero, always starting at 1 whatever the current alpha;
    /// the end objects are toggled only after the box has faded out.
    /// </summary>
    public IEnumerator FadeOut()
    {
        float pos = 1f;
        StartCoroutine(dScreen.leftSpeaker.SwitchTo(flamChar.None));
        StartCoroutine(dScreen.rightSpeaker.SwitchTo(flamChar.None));
        dScreen.SetNone();
        Color c = dScreen.boxSprite.color;
        // Cutscene mode ends as the fade begins, not after it.
        fgm.cutscene = false;
        
        while (pos > 0)
        {
            pos -= Time.deltaTime * 4f;
            if (pos < 0)
            {
                pos = 0;
            }
            dScreen.boxSprite.color = new Color(c.r, c.g, c.b, pos);
            dScreen.box2.color = new Color(c.r, c.g, c.b, pos);
            yield return true;
        }
        if (activateOnEnd != null)
        {
            activateOnEnd.SetActive(true);
        }
        if(deactivateOnEnd != null)
        {
            deactivateOnEnd.SetActive(false);
        }
    }

    /// <summary>
    /// Applies an action's position and mood changes and swaps the speaker in on its side. It then
    /// types the speech and waits until the screen reports it done; any key press while waiting
    /// skips ahead through dScreen.Skip.
    /// </summary>
    public IEnumerator StartDialogueAction(action da)
    {
        dScreen.left = da.left;
        if (!da.modifier.ignore)
        {
            if (da.left)
            {
                // A speaker new to this side gets the override as well as the desired position;
                // one already there gets only the desired position.
                if (da.speaker != dScreen.leftSpeaker.currentActor)
                {
                    dScreen.leftPositionOverride = da.modifier.newPosition;
                }
                dScreen.desiredLeftPosition = da.modifier.newPosition;
                dScreen.leftSpeaker.mood = da.modifier.mood;
            }
            else
            {
                dScreen.rightSpeaker.mood = da.modifier.mood;
                if (da.speaker != dScreen.rightSpeaker.currentActor)
                {
                    dScreen.rightPositionOverride = da.modifier.newPosition;
                }
                dScreen.desiredRightPosition = da.modifier.newPosition;
            }
        }
        // objectToActivate is switched on whether or not ignore is set.
        if(da.modifier.objectToActivate != null)
        {
            da.modifier.objectToActivate.SetActive(true);
        }
        if (da.speaker != flamChar.None)
        {
            if(da.left)
            {
                if(da.speech.Length > 0)
                {
                    
                    // talking is raised before the swap, so the new speaker comes in talking only
                    // when there is something to say.
                    dScreen.leftSpeaker.talking = true;
                }
                yield return StartCoroutine(dScreen.leftSpeaker.SwitchTo(da.speaker));
            }
            else
            {
                if (da.speech.Length > 0)
                {
                    dScreen.rightSpeaker.talking = true;
                }
                yield return StartCoroutine(dScreen.rightSpeaker.SwitchTo(da.speaker));
            }
        }
        // Empty speech shows no text, and the wait below then ends as soon as GetDone reports
        // true.
        if (da.speech.Length > 0)
        {
            
            dScreen.StartDialogue(da.left, da.speech);
        }
        else
        {
            skip = true;
        }
        while(!dScreen.GetDone())
        {
            if (Input.anyKeyDown)
            {
                dScreen.Skip();
            }
            yield return true;
        }
    }
}
