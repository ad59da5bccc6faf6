/*
 * Plays a scripted exchange among idle grunts. Do loops over dialogues forever and shows each line
 * above the grunt at index speaker. That grunt hops, and the line holds for stayLength seconds,
 * which count down only in allowed states. LateUpdate checks every grunt and calls End once one is
 * missing, dead, aggroed or investigating. End stops all coroutines, including hops, clears every
 * speech bubble and sets done, which stops further checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class gruntConversation : MonoBehaviour
{
    [System.Serializable]
    public class dialogue
    {
        public int speaker;
        public string text;
        public bool sigian = true;

        public float stayLength = 3f;
        public bool hop = true;
    }

    [Header("This only works when units are idling.")]
    public gruntAI[] grunts;
    public dialogue[] dialogues;

    bool done;

    public bool duringCutscenes = true;
    public bool duringPlanning;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Do());
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (done)
        {
            return;
        }
        for (int i = 0; i < grunts.Length; i++)
        {
            if (grunts[i] == null || grunts[i].self == null || grunts[i].self.Dead())
            {
                End();
                break;
            }
            if (grunts[i].self.aggroTarget != null || grunts[i].self.investigationTarget != Vector2.zero)
            {
                End();
            }
        }
    }

    void End()
    {
        StopAllCoroutines();
        done = true;
        for (int i = 0; i < grunts.Length; i++)
        {
            if (grunts[i] == null || grunts[i].self == null)
            {
                continue;
            }
            grunts[i].self.Say(string.Empty);
        }
    }

    IEnumerator Do()
    {
        if (dialogues.Length == 0)
        {
            yield break;
        }
        while (true)
        {
            for (int i = 0; i < dialogues.Length; i++)
            {
                string text = dialogues[i].text;
                // Sigian lines pass through SigianLanguage.Process before display.
                if (dialogues[i].sigian)
                {
                    text = SigianLanguage.Process(text);
                }
                while (grunts[dialogues[i].speaker].self == null)
                {
                    Debug.Log("null");
                    yield return 1;
                }
                yield return 1;
                // Every grunt is cleared first, so only the current speaker shows text.
                ClearAll();
                grunts[dialogues[i].speaker].self.Say(text);
                StartCoroutine(Hop(grunts[dialogues[i].speaker].self));
                float t = dialogues[i].stayLength;
                // Time counts down during a cutscene only if duringCutscenes is set, and outside
                // one only in state 1 or with duringPlanning, so a 3 s line can stay up
                // indefinitely in other states.
                while (t > 0f)
                {
                    yield return 1;
                    int phase = manager.GetCurrentState();
                    if (fgm.cutscene)
                    {
                        if (duringCutscenes)
                        {
                            t -= Time.deltaTime;
                        }
                    }
                    else if (phase == 1 || duringPlanning)
                    {
                        t -= Time.deltaTime;
                    }
                }
            }
        }
    }

    void ClearAll()
    {
        for (int i = 0; i < grunts.Length; i++)
        {
            grunts[i].self.Say(string.Empty);
        }
    }

    /// <summary>
    /// Crouch, stand, crouch, stand, 0.15 s apart, 0.45 s in all.
    /// </summary>
    IEnumerator Hop(unit u)
    {
        u.drawer.crouched = true;
        yield return new WaitForSeconds(0.15f);
        u.drawer.crouched = false;
        yield return new WaitForSeconds(0.15f);
        u.drawer.crouched = true;
        yield return new WaitForSeconds(0.15f);
        u.drawer.crouched = false;
    }
}
