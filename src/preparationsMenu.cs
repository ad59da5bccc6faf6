/*
 * Runs the pre-battle preparation phase. Start either skips it by setting readyUp and disabling
 * the object, or holds the manager with STAYONNOPHASE and starts Preparations. Preparations waits
 * out loading and cutscenes, plays the title overlay, then idles until the static Ready() saves
 * the draft order and sets readyUp. After that it shows "BATTLE START" and calls
 * manager.PlanningPhase. GetDraft gives the chosen allies from the party menu, or from a cached
 * fallback built from the saved order.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class preparationsMenu : MonoBehaviour
{
    public static bool onscreen;
    static bool readyUp;

    public static bool preparing = false;

    public partyMenu pm;

    public static preparationsMenu inst;

    public SpriteRenderer cover;

    public GameObject battleStart;

    public TextMesh startText;
    public ParticleSystem ps;

    public musicPlayer preparationsMusic;

    public SpriteRenderer transCover;

    public GameObject topLeftCorner;

    /// <summary>
    /// Fallback draft cache. Awake resets it because static fields outlive scene loads, so a draft
    /// cached in an earlier scene would otherwise be returned.
    /// </summary>
    static partyMember[] tempDraft;

    public static bool aboutDone;

    void Awake()
    {
        aboutDone = false;
        tempDraft = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        pm = partyMenu.inst;
        // Only the copy parented under the main totalUI becomes the static instance, and it is
        // detached so it no longer follows that UI's transform.
        if (totalUI.inst == transform.parent.GetComponent<totalUI>())
        {
            inst = this;
            transform.parent = null;
        }

        // When preparation is skipped, the coroutine never runs, so STAYONNOPHASE and the battle
        // state are left untouched here.
        if (mapInfo.inst.skipPreparation)
        {
            gameObject.SetActive(false);
            preparing = false;
            readyUp = true;
        }
        else
        {
            manager.STAYONNOPHASE = true;
            readyUp = false;
            preparing = true;
            StartCoroutine(Preparations());
        }
    }

    static bool Contains(partyMember a, partyMember[] total)
    {
        for (int i = 0; i < total.Length; i ++)
        {
            if (total[i] == a)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Fills NumAlliesAllowed slots, first from the saved lastDraftOrder (party indices) skipping
    /// repeats, then tops up with party members in party order. Example: 3 slots, order {2, 2, 0}
    /// and a 4-member party give [party[2], party[0], party[1]]. Without spawnAllies it returns
    /// early, tempDraft stays null, and GetDraft tries again on its next call.
    /// </summary>
    static void GetTempDraft()
    {
        if (spawnAllies.inst == null)
            return;

        tempDraft = new partyMember[spawnAllies.inst.NumAlliesAllowed()];
        int i = 0;
        if (fgm.CurrentSave().lastDraftOrder != null)
        {
            for (int u = 0; u < fgm.CurrentSave().lastDraftOrder.Length; u++)
            {
                if (i >= spawnAllies.inst.NumAlliesAllowed())
                    break;

                if (!Contains(fgm.GetParty()[fgm.CurrentSave().lastDraftOrder[u]], tempDraft))
                {
                    tempDraft[i] = fgm.GetParty()[fgm.CurrentSave().lastDraftOrder[u]];
                    i++;
                }
            }
        }

        for (int u = 0; u < fgm.GetParty().Length; u++)
        {
            if (i >= spawnAllies.inst.NumAlliesAllowed())
                break;

            if (u > fgm.GetParty().Length)
                break;

            if (!Contains(fgm.GetParty()[u], tempDraft))
            {
                tempDraft[i] = fgm.GetParty()[u];
                i ++;
            }
        }
    }

    /// <summary>
    /// Without a menu instance or a party menu (a challenge), the fallback draft is built once and
    /// cached in tempDraft.
    /// </summary>
    public static partyMember[] GetDraft()
    {
        if (inst == null || inst.pm == null)
        {
            if (tempDraft == null)
                GetTempDraft();
            return tempDraft;
        }
        return inst.pm.GetDraft();
    }

    /// <summary>
    /// Fades the enlarged cover in to 0.7 alpha at 3 per second, slides startText across, then
    /// fades the cover out and shrinks it to zero scale.
    /// </summary>
    IEnumerator OverlayTransition()
    {
        cover.transform.localScale = new Vector3(1500, 1500, 1);
        ps.Clear();

        float timer = 0.3f;

        float alpha = 0;
        while (alpha < 0.7f)
        {
            alpha += Time.deltaTime * 3.0f;
            tools.SetAlpha(cover, alpha);

            yield return true;
        }

        alpha = 0.7f;
        tools.SetAlpha(cover, alpha);
        

        float transitionTime = 1.5f;

        float orth = uiCam.UICam().orthographicSize;
        float pos = 0;

        battleStart.SetActive(true);
        ps.Play();
        while (timer < transitionTime)
        {
            timer += Time.deltaTime;

            yield return true;

            // A quintic curve centred on timer 0.75. At 0.3, pos ≈ -0.037 (x ≈ -0.74 × orth). At
            // 0.75 it is 0, so the text is centred. At 1.5 it is ≈ 0.475 (x ≈ 9.5 × orth). The
            // text rushes in, lingers at the centre and rushes out.
            pos = -Mathf.Pow((transitionTime / 2) - timer, 5) * 2;
            if (timer >= transitionTime)
            {
                startText.transform.localPosition = new Vector3(-orth * 4.1f, 0, -2);
            }
            else
            {
                startText.transform.localPosition = new Vector3(orth * 20.0f * pos, 0, -2);
            }
        }

        startText.transform.localPosition = new Vector3(orth * 20.0f * pos, 0, -2);

        while (alpha > 0)
        {
            alpha -= Time.deltaTime * 3.0f;
            tools.SetAlpha(cover, alpha);

            yield return true;
        }

        cover.transform.localScale = Vector3.zero;
    }

    IEnumerator Preparations()
    {
        startText.transform.localPosition = new Vector3(-2000, 0, 0);

        onscreen = false;

        cover.transform.localPosition = new Vector3(0, 0, 200);

        uiTimeline.disableTimeline = true;
        startText.text = mapInfo.inst.name;

        yield return true;
        // A cutscene seen at any point during the waits below sets this flag, including one that
        // starts after these first frames.
        bool wasCutscene = fgm.cutscene;

        yield return new WaitForSeconds(0.1f);

        while (loadingScreen.LoadingScreenStillUp() || fgm.cutscene || dialogueScreen.doingCutscene)
        {
            if (fgm.cutscene)
                wasCutscene = true;

            yield return true;
        }

        yield return true;
        yield return new WaitForSeconds(0.1f);
        yield return true;

        while (fgm.cutscene)
        {
            wasCutscene = true;
            yield return true;
        }

        // After a cutscene, a camera left more than 128 units from the ally spawn is moved there
        // while transCover is faded in, hiding the jump.
        if (wasCutscene)
        {
            // fade
            if ((camScript.inst.truePos - (Vector2)spawnAllies.inst.transform.position).magnitude > 128.0f)
            {
                yield return StartCoroutine(tools.FadeSprite(transCover, true, 4.0f, 1, 0.0f));
                camScript.inst.truePos = (Vector2)spawnAllies.inst.transform.position;
                yield return StartCoroutine(tools.FadeSprite(transCover, false, 4.0f, 1, 0.0f));
            }
        }

        soundPlayer.PlayFromResources("sounds/planningph");

        if (!mapInfo.inst.quietPreparation)
            preparationsMusic.Play();

        // Stepped by hand as a nested iterator, so Preparations waits for it. At battle start it
        // is launched with StartCoroutine instead and runs alongside.
        IEnumerator e = OverlayTransition();

        while (e.MoveNext())
            yield return true;

        yield return true;

        transition.TransitionTo(3);

        while (!readyUp)
        {
            yield return true;
        }

        // when you ready up, it does the following

        partyMenu.enabled = false;

        preparationsMusic.FadeOut(0.4f);

        yield return 1;
        aboutDone = true;
        fgm.cutscene = true;

        onscreen = false;
        preparing = false;
        yield return 1;
        yield return 1;

        musicPlayer.noStartYet = true;
        yield return 1;

        startText.text = "BATTLE START";

        fgm.cutscene = false;
        // State 4 is set here and state 3 after the 1.2 s wait, right before PlanningPhase.
        manager.inst.currentState = 4;
        manager.STAYONNOPHASE = false;

        StartCoroutine(OverlayTransition());

        // StartCoroutine ran the overlay only up to its first yield, before any text move, so this
        // parks the new text off screen until the slide begins.
        startText.transform.localPosition = new Vector3(-2000, 0, 0);

        uiTimeline.disableTimeline = false;

        yield return new WaitForSeconds(1.2f);
        musicPlayer.noStartYet = false;

        manager.inst.currentState = 3;
        manager.inst.PlanningPhase();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// For each draft slot, stores the index of the first party member with the same character into
    /// lastDraftOrder, which GetTempDraft reads back. A slot with no match keeps 0. Setting readyUp
    /// releases Preparations.
    /// </summary>
    public static void Ready()
    {
        int[] changedOrder = new int[partyMenu.inst.GetDraft().Length];

        for (int i = 0; i < changedOrder.Length; i++)
        {
            partyMember m = partyMenu.inst.GetDraft()[i];
            for (int j = 0; j < fgm.GetParty().Length; j ++)
            {
                if (fgm.GetParty()[j].character == m.character)
                {
                    changedOrder[i] = j;
                    break;
                }
            }
        }

        fgm.CurrentSave().lastDraftOrder = changedOrder;

        readyUp = true;
    }
}
