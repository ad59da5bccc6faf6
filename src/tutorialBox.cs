/*
 * Runs a tutorial dialog box pinned near the top-right of a camera's view: text typed out by
 * readOut, a window that highlights under the cursor, and a click-to-continue prompt. Callers
 * drive it with coroutines such as FadeIn, StandardRead (ReadText, then WaitForClick) and FadeOut,
 * while Hide snaps it invisible. Update lets a click on the window finish the current text at once
 * and shrinks the box to zero scale during cutscenes. Boxes attached to totalUI start hidden and
 * attach to the UI camera once attachTo is empty.
 */
using UnityEngine;
using System.Collections;

public class tutorialBox : MonoBehaviour {
    
    public SpriteRenderer window, clickToContinue;
    public readOut mainText;

    public Sprite regWindow, flashWindow, hlWindow;

    public Camera attachTo;

    public bool isAttachedToTotalUI;

    float a;

    Color textColor, windowColor;

    bool wasReadingOut;
    bool waitingForClick;

    public void Start() {
        mainText.SetInstantText(string.Empty);
        tools.SetAlpha(clickToContinue, 0);
        // The original colors are kept so fades change only alpha.
        textColor = mainText.GetComponent<TextMesh>().color;
        windowColor = window.color;
        Attach();

        if (isAttachedToTotalUI) {
            Hide();
        }
    }

    void Attach() {
        if (attachTo == null) { return; }
        // Without a peacefulAvatar instance the box sits 172 px left of the top-right corner,
        // otherwise at the corner itself.
        if (peacefulAvatar.inst == null) {
            transform.position = tools.RoundVector(attachTo.ScreenToWorldPoint(new Vector3(Screen.width - 172, Screen.height, 0)), 0);
        }
        else {
            transform.position = tools.RoundVector(attachTo.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)), 0);
        }
        if (isAttachedToTotalUI) {
            transform.parent = totalUI.inst.transform;
        }
        else {
            transform.parent = attachTo.transform;
        }
        // z is set 5 units past the replacementMouse object's z, after rounding with z 0.
        transform.position = new Vector3(
            transform.position.x,
            transform.position.y,
            replacementMouse.inst.transform.position.z + 5
        );
    }

    public void Update() {
        if (isAttachedToTotalUI && attachTo == null) {
            Hide();
            attachTo = uiCam.UICam();
            Attach();
        }

        // The collider is enabled only above 25% alpha, so clicks on a nearly invisible window are
        // ignored.
        window.GetComponent<Collider2D>().enabled = window.color.a > 0.25f;

        if (fgm.cutscene) {
            transform.localScale = Vector3.zero;
        }
        else {
            transform.localScale = Vector3.one;
        }

        // Only while the window is visible and the text is still typing can a click on it finish
        // the text.
        if (window.enabled && window.color.a > 0 && !mainText.done) {
            wasReadingOut = true;
            if (window.GetComponent<Collider2D>().OverlapPoint(attachTo.ScreenToWorldPoint(FInput.mousePosition))) {
                window.sprite = hlWindow; 
                if (FInput.GetMouseButtonDown(0)) {
                    mainText.instantFinish = true;
                }
            }
            else {
                window.sprite = regWindow;
            }
        }
        else {
            // Restores the regular sprite once, on the first frame after reading stops.
            if (wasReadingOut) {
                wasReadingOut = false;
                window.sprite = regWindow;
            }
        }
    }

    /// <summary>
    /// Alpha rises 4 per second, so a fade from 0 takes about 0.25 s; it yields before each step
    /// and clamps to 1 at the end.
    /// </summary>
    public IEnumerator FadeIn(float speed = 4) {
        while (a < 1) {
            yield return 1;
            a += Time.deltaTime * 4;
            mainText.GetComponent<TextMesh>().color = new Color(textColor.r, textColor.g, textColor.b, a);
            window.color = new Color(windowColor.r, windowColor.g, windowColor.b, a);
        }
        a = 1;
    }

    public void Hide() {
        a = 0;
        mainText.GetComponent<TextMesh>().color = new Color(textColor.r, textColor.g, textColor.b, a);
        window.color = new Color(windowColor.r, windowColor.g, windowColor.b, a);
    }

    /// <summary>
    /// Mirrors FadeIn, dropping alpha 4 per second and clamping to 0.
    /// </summary>
    public IEnumerator FadeOut(float speed = 4) {
        while (a > 0) {
            yield return 1;
            a -= Time.deltaTime * 4;
            mainText.GetComponent<TextMesh>().color = new Color(textColor.r, textColor.g, textColor.b, a);
            window.color = new Color(windowColor.r, windowColor.g, windowColor.b, a);
        }
        a = 0;
    }

    public IEnumerator ReadText(string s) {
        mainText.SetText(s, 1f, false);
        while (!mainText.done) {
            yield return 1;
        }
    }

    public IEnumerator StandardRead(string s) {
        yield return StartCoroutine(ReadText(s));
        yield return StartCoroutine(WaitForClick());
    }

    /// <summary>
    /// Each 0.1 s cycle shows the regular sprite for its first half and flashes for its second; i
    /// counts cycles, so three flashes play and the loop stops on a regular frame after the third,
    /// about 0.3 s in.
    /// </summary>
    public IEnumerator FlickerWindow() {
        float t = 0.1f;
        int i = 3;
        while (true) {
            t -= Time.deltaTime;
            if (t < 0.05f) {
                window.sprite = flashWindow;
            }
            else {
                window.sprite = regWindow;
                if (i == 0) { break; }
            }
            if (t < 0) {
                t = 0.1f;
                i--;
            }
            yield return true;
        }
        yield break;
    }

    public void NiceSound() {
        soundPlayer.PlayFromResources("sounds/tutSucceed", 1, 1);
    }

    /// <summary>
    /// The prompt stays hidden while text types; after that a fade of the prompt is restarted every
    /// frame until a click on the window flickers it, plays the success sound and ends the wait.
    /// </summary>
    public IEnumerator WaitForClick() {
        waitingForClick = true;
        while (!mainText.done) {
            yield return true;
            tools.SetAlpha(clickToContinue, 0);
        }
        tools.SetAlpha(clickToContinue, 1);
        while (true) {
            StartCoroutine(tools.FadeSprite(clickToContinue, true, 8, 1, 0));
            yield return true;
            if (window.GetComponent<Collider2D>().OverlapPoint(attachTo.ScreenToWorldPoint(FInput.mousePosition))) {
                window.sprite = hlWindow;
                if (FInput.GetMouseButtonDown(0)) {
                    StartCoroutine(FlickerWindow());
                    NiceSound();
                    break;
                }
            }
            else {
                window.sprite = regWindow;
            }
        }
        // The prompt is hidden and the regular sprite restored before returning.
        tools.SetAlpha(clickToContinue, 0);
        window.sprite = regWindow;
        waitingForClick = false;
        yield break;
    }
}
