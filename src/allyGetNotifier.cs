/*
 * Shows a modal "has joined the party" popup for a party member. AllyJoin instantiates the prefab
 * from Resources and assigns pm; Start then centres the popup on the UI camera (or the main
 * camera), parents it there and runs Notify. Notify pauses the game, quiets the music, slides the
 * member display in and darkens a cover sprite. It then waits for a click on the window through
 * WaitForClick, slides the display away, restores the paused state and destroys the popup.
 * CurrentlyActive lets other code check whether a popup is still running.
 */
using UnityEngine;
using System.Collections;

public class allyGetNotifier : MonoBehaviour {

    public bool active = true;

    public Color regC;
    public Color hlC;
    public Color flashC;

    public SpriteRenderer window;

    public SpriteRenderer clickToContinue;

    public partyMenuMainCharDisplay display;
    public readOut text;

    public partyMember pm;

    public SpriteRenderer cover;

    public ParticleSystem particles;

    public static allyGetNotifier inst;

    void Start()
    {
        tools.SetAlpha(window, 0);
        tools.SetAlpha(clickToContinue, 0);
        // The window, prompt, text and cover start hidden so nothing shows before Notify fades
        // them in.
        text.SetText(string.Empty);
        cover.sprite = null;
        inst = this;
        active = true;


        if (uiCam.UICam() != null)
        {
            transform.position = tools.RoundVector(uiCam.UICam().ScreenToWorldPoint(new Vector2(Screen.width / 2f, Screen.height / 2f)));
            transform.parent = uiCam.UICam().transform;
        }
        else
        {
            transform.position = tools.RoundVector(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2f, Screen.height / 2f)));
            transform.parent = Camera.main.transform;
        }
        StartCoroutine(Notify());
    }

    public static bool CurrentlyActive()
    {
        return inst != null && inst.active;
    }

    public IEnumerator Notify()
    {
        inst = this;
        display.SetPartyMember(pm);
        // The display starts 500 units below centre and is eased back to the centre below.
        display.transform.localPosition = new Vector3(0, -500, 0);
        StartCoroutine(tools.FadeSprite(window, true, 12, 1, 0));
        // Yielding true waits one frame, giving the window fade a frame to start before the pause
        // flags are set.
        yield return true;
        manager.totalPause = true;
        musicPlayer.quieter = true;
        float cTimer = 0;
        fgm.cutscene = true;
        soundPlayer.PlayFromResources("Music/Player Get!");
        particles.Play();
        // Each frame blends a Lerp (factor 5 per second) with a small MoveTowards step, and the
        // loop stops once within 1 unit of centre; meanwhile the cover alpha rises with time,
        // capped at 0.7.
        while (display.transform.localPosition != Vector3.zero)
        {
            tools.SetAlpha(cover, cTimer);
            cTimer += Time.deltaTime;
            if (cTimer > 0.7f)
            {
                cTimer = 0.7f;
            }
            yield return true;
            display.transform.localPosition = Vector3.Lerp(display.transform.localPosition, Vector3.zero, Time.deltaTime * 5);
            display.transform.localPosition = Vector3.MoveTowards(display.transform.localPosition, Vector3.zero, Time.deltaTime);
            float diff = (display.transform.localPosition - Vector3.zero).magnitude;
            if (diff < 1)
            {
                break;
            }
        }

        // If the slide finished early, the cover keeps fading up to its 0.7 cap before the text
        // appears.
        while (cTimer < 0.7f)
        {
            cTimer += Time.deltaTime;
            tools.SetAlpha(cover, cTimer);
            if (cTimer > 0.7f)
            {
                cTimer = 0.7f;
            }
            yield return true;
        }

        text.SetText(pm.character + " has joined the party!");

        yield return StartCoroutine(WaitForClick());

        particles.Stop();

        Vector3 dest = new Vector3(0, 1000, 0);
        // Slides toward y = 1000 but stops once past 500, while the cover alpha falls back toward
        // 0.
        while (display.transform.localPosition.y < 500)
        {
            tools.SetAlpha(cover, cTimer);
            cTimer -= Time.deltaTime;
            if (cTimer < 0)
            {
                cTimer = 0;
            }
            yield return true;
            display.transform.localPosition = Vector3.Lerp(display.transform.localPosition, dest, Time.deltaTime * 1);
            display.transform.localPosition = Vector3.MoveTowards(display.transform.localPosition, dest, Time.deltaTime);
        }

        while (cTimer > 0)
        {
            cTimer -= Time.deltaTime;
            tools.SetAlpha(cover, cTimer);
            yield return true;
        }

        fgm.cutscene = false;

        // Cleared before the particles finish, so CurrentlyActive turns false while the popup is
        // still fading out.
        active = false;

        while (particles.particleCount > 0)
        {
            yield return true;
        }
        text.SetText(string.Empty);
        manager.totalPause = false;
        musicPlayer.quieter = false;


        // Disabling the window collider keeps it from catching clicks during the last 0.7 seconds
        // before destruction.
        window.GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSeconds(0.7f);
        Destroy(gameObject);
    }

    public IEnumerator WaitForClick()
    {
        tools.SetAlpha(clickToContinue, 1);
        // Uses the UI camera when one exists, so mouse coordinates match the camera the popup is
        // parented to.
        Camera cam = Camera.main;
        if (uiCam.UICam() != null)
        {
            cam = uiCam.UICam();
        }
        while (true)
        {
            StartCoroutine(tools.FadeSprite(clickToContinue, true, 8, 1, 0));
            yield return true;
            // Hovering tints the window with hlC; a left click while hovering starts the flicker,
            // plays a sound and ends the wait.
            if (window.GetComponent<Collider2D>().OverlapPoint(cam.ScreenToWorldPoint(FInput.mousePosition)))
            {
                window.color = hlC;
                if (FInput.GetMouseButtonDown(0))
                {
                    StartCoroutine(FlickerWindow());
                    soundPlayer.PlayFromResources("sounds/tutSucceed");
                    break;
                }
            }
            else
            {
                window.color = regC;
            }
        }

        tools.SetAlpha(clickToContinue, 0);
        window.color = regC;

    }

    public IEnumerator FlickerWindow()
    {
        // The timer cycles from 0.1 s down to 0, showing flashC in the lower half of each cycle
        // and regC in the upper half; after three cycles it stops on regC.
        float timer = 0.1f;
        int flickerCounter = 3;
        while (true)
        {
            timer -= Time.deltaTime;
            if (timer < 0.05f)
            {
                window.color = flashC;
            }
            else
            {
                window.color = regC;
                if (flickerCounter == 0)
                {
                    break;
                }
            }
            if (timer < 0)
            {
                timer = 0.1f;
                flickerCounter--;
            }
            yield return true;
        }
    }


    public static allyGetNotifier AllyJoin(partyMember pm)
    {
        // pm is set right after Instantiate, before Start runs on a later frame, so Notify sees
        // it.
        allyGetNotifier a = ((GameObject)Instantiate(Resources.Load("allyGetNotifier"))).GetComponent<allyGetNotifier>();
        a.pm = pm;
        return a;
    }
}
