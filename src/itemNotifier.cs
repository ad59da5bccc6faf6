/*
 * Shows an "item obtained" window, one at a time. Start hides the sprites and texts, places the
 * object on the UI camera (at the top-left corner in battle, at screen centre otherwise), parents
 * it to that camera and runs Notify. Notify waits until no other notifier holds the static inst,
 * claims it, fades in the window and item sprite, and types three lines. WaitForClick then waits
 * for a click or a timeout before everything fades out, inst is released and the object is
 * destroyed. A notifier that is queued sets anotherIsWaiting on the active one, which shortens
 * that one's timeout.
 */
using UnityEngine;
using System.Collections;

public class itemNotifier : MonoBehaviour
{

    public Sprite reg, hl, flash;
    public SpriteRenderer window;

    public SpriteRenderer clickToContinue;
    public SpriteRenderer itemBox;

    public readOut text;
    public readOut nameText;
    public readOut descText;

    public string itemName;

    Camera cam;

    public static itemNotifier inst;

    public bool active;

    public bool inBattle;
    public bool anotherIsWaiting;

    /// <summary>
    /// This is captured from the window in Start, so the in-battle hover tint can return to the
    /// prefab's own colour.
    /// </summary>
    Color inBattleColor = Color.white;

    public unit receiver;

    public string overrideSpriteName;

    public bool putAway;

    public item overrideItem;

    /// <summary>
    /// This is true only while a notifier holds inst and has not yet finished waiting for the
    /// click.
    /// </summary>
    public static bool CurrentlyActive()
    {
        return (inst != null && inst.active);
    }

    void Start()
    {
        inBattleColor = window.color;

        tools.SetAlpha(window, 0);
        tools.SetAlpha(clickToContinue, 0);
        tools.SetAlpha(itemBox, 0);

        text.SetText(string.Empty);
        nameText.SetText(string.Empty);
        descText.SetText(string.Empty);

        cam = uiCam.UICam();
        if (cam == null) { cam = Camera.main; }


        if (inBattle)
        {
            transform.position = tools.RoundVector((Vector2)cam.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)), -50);
        }
        else
        {
            transform.position = tools.RoundVector((Vector2)cam.ScreenToWorldPoint((Vector2)new Vector2(Screen.width / 2f, Screen.height / 2f)), 0);
        }

        // Parenting the object to the camera keeps the window fixed on screen while the camera
        // moves.
        transform.parent = cam.transform;

        StartCoroutine(Notify(overrideItem));
    }

    IEnumerator Unquiet(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        musicPlayer.quieter = false;
    }

    public IEnumerator Notify(item be = null, string overrideName = "")
    {
        // The notifier waits behind any active one, polling each frame and flagging it so that its
        // click wait ends sooner.
        while (inst != null)
        {
            inst.anotherIsWaiting = true;
            yield return 1;
        }

        // inst is claimed here and cleared only after the fade-out, so later notifiers stay queued
        // until this one is gone.
        inst = this;
        active = true;

        // Without a sprite override, the item sprite is looked up by itemName. Among the shown
        // callers, only AwardKeyInPeace sets an override.
        if(overrideSpriteName == string.Empty)
        {
            overrideSpriteName = itemName;
        }

        StartCoroutine(tools.FadeSprite(itemBox, true, 6, 1, 0));
        itemBox.sprite = item.FindItemSprite(overrideSpriteName);

        float alph = 1;
        if (inBattle) { alph = 0.6f; }

        StartCoroutine(tools.FadeSprite(window, true, 4, alph, 0));
        soundPlayer.PlayFromResources("sounds/equipAccessory");



        if (be == null)
        {
            // This lookup runs only when no item was passed in. Start passes overrideItem, which
            // each itemStuff award method sets.
            be = getBattleEquipable.GetBattleEquipable(itemName);
        }
        // An unknown itemName with no override item reaches this line with be null; the item
        // name is shown then.
        if (overrideName == string.Empty) { overrideName = be != null ? be.name : itemName; }



        text.SetText("An item has been obtained:");
        // Each line waits until its readOut reports done before the next line starts.
        while (!text.done) { yield return 1; }
        nameText.SetText(overrideName);
        while (!nameText.done) { yield return 1; }
        if (inBattle)
        {
            descText.SetText("You may equip it after the battle is over.");
            while (!descText.done) { yield return 1; }
        }
        else
        {
            descText.SetText(be != null ? be.description : string.Empty);
            while (!descText.done) { yield return 1; }
        }

        yield return StartCoroutine(WaitForClick());

        text.SetText(string.Empty);

        StartCoroutine(tools.FadeSprite(itemBox, false, 8, 1, 0));

        StartCoroutine(tools.FadeSprite(window, false, 4, 1, 0));
        // active drops straight away, so CurrentlyActive reads false during the fade, while inst
        // stays set for another 0.05 s.
        active = false;

        window.GetComponent<BoxCollider2D>().enabled = false;

        yield return new WaitForSeconds(0.05f);

        inst = null;
        Destroy(this.gameObject);
    }

    /// <summary>
    /// First lets the header text finish, then shows the prompt and re-runs its fade each frame. It
    /// ends on a left click over the window, after 10 seconds, or after 2 seconds once another
    /// notifier is queued (ttimer below 8). Either way the window flickers and a sound plays.
    /// </summary>
    public IEnumerator WaitForClick()
    {
        while(!text.done)
        {
            yield return true;
            tools.SetAlpha(clickToContinue, 0);
        }

        tools.SetAlpha(clickToContinue, 1);

        float ttimer = 10;

        float maxAlpha = 1;
        if (inBattle) { maxAlpha = 0.55f; }

        while(true)
        {
            ttimer -= Time.deltaTime;

            StartCoroutine(tools.FadeSprite(clickToContinue, true, 8, maxAlpha, 0));

            yield return true;

            if(ttimer < 0 || (anotherIsWaiting && ttimer < 8))
            {
                StartCoroutine(FlickerWindow());
                soundPlayer.PlayFromResources("sounds/tutSucceed");
                break;
            }

            if (window.GetComponent<Collider2D>().OverlapPoint(cam.ScreenToWorldPoint(FInput.mousePosition)))
            {
                // While the mouse hovers, the battle window is tinted 10% toward white, and the
                // peaceful window uses the highlight sprite.
                if (inBattle) { window.color = Color.Lerp(inBattleColor, Color.white, 0.1f); }
                else { window.sprite = hl; }
                if (FInput.GetMouseButtonDown(0))
                {
                    StartCoroutine(FlickerWindow());
                    soundPlayer.PlayFromResources("sounds/tutSucceed");
                    break;
                }
            }
            else
            {
                if (inBattle) { window.color = inBattleColor; }
                else { window.sprite = reg; }
            }
        }

        tools.SetAlpha(clickToContinue, 0);
        if (!inBattle) { window.sprite = reg; }
    }

    /// <summary>
    /// Flickers the window in 0.1 s cycles. For the second half of each cycle it shows the flash
    /// sprite, or hides the window in battle, and then restores it. i counts down from 3 at each
    /// cycle end, and the loop breaks in the first restored half after i reaches 0, so the window
    /// flashes three times.
    /// </summary>
    public IEnumerator FlickerWindow()
    {
        float t = 0.1f;
        int i = 3;

        while(true)
        {
            t -= Time.deltaTime;

            if (t < 0.05f)
            {
                if (!inBattle) { window.sprite = flash; }
                else { window.enabled = false; }
            }
            else
            {
                if (!inBattle) { window.sprite = reg; }
                else { window.enabled = true; }
                if (i == 0) { break; }
            }

            if(t < 0)
            {
                t = 0.1f;
                i -= 1;
            }

            yield return true;
        }
    }
}
