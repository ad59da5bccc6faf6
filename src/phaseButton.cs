/*
 * Drives the battle's single phase button and its AI progress bar. Update chooses the sprite,
 * handles clicks and sets visible, using FlickerUpdate for blinking. LateUpdate turns visible into
 * an alpha fade. Reposition pins the button to the bottom-right of the UI camera, and the static
 * RepositionButton lets other code trigger that.
 */
using UnityEngine;

public class phaseButton : MonoBehaviour
{
    float flickerTimer;
    int fastFlicks;
    public Sprite dots, execute, executeDark, nextTurn, nextTurnDark, calculating,mpWaiting,ready,readyDark;
    SpriteRenderer sr;
    Vector2 mousePosition;
    Vector2 touchPosition;
    bool mouseOver;
    bool touchHold;

    public static phaseButton inst;

    float orthoSize;
    public Transform calcBar;

    public Vector2 displace;

    bool visible;


    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        // The button starts transparent and fades in through LateUpdate.
        tools.SetAlpha(sr, 0);
        inst = this;
    }

    public static void RepositionButton()
    {
        if(inst!=null) inst.Reposition();
    }

    private void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        // Screen point (width, 0) is the bottom-right corner. displace offsets the button from
        // there, and the result is rounded to whole world units.
        Vector2 target = uiCam.UICam().ScreenToWorldPoint(new Vector2(Screen.width, 0));
        target = new Vector2(target.x, target.y) + displace;
        transform.position = new Vector3(Mathf.Round(target.x), Mathf.Round(target.y), transform.position.z);
    }

    private void LateUpdate()
    {
        if (manager.HasWon() || manager.HasLost()) { visible = false; }

        if (manager.cannotExecute || player.Aiming())
        {
            calcBar.gameObject.SetActive(false);
            // Alpha falls by 8 per second, so a fade from 1 takes an eighth of a second. Here it
            // is held at .3 so the button stays faintly visible while blocked.
            tools.SetAlpha(sr, sr.color.a - Time.deltaTime*8);
            if (sr.color.a < .3f) { tools.SetAlpha(sr, .3f); }
            return;
        }

        calcBar.gameObject.SetActive(visible);
        
        if (!visible)
        {
            
            tools.SetAlpha(sr, sr.color.a - Time.deltaTime*8);
            return;
        }else{
            tools.SetAlpha(sr, sr.color.a + Time.deltaTime*8);
        }
    }

    void Update()
    {
        if (!preparationsMenu.preparing) {
            if (manager.cannotExecute || player.Aiming()) {
                if (fastFlicks > 0) { FlickerUpdate(); }
                sr.sprite = execute;
                return;
            }
        }
        visible = true;//show

        // The button is repositioned only when the UI camera's size changes, such as after a
        // resize.
        if (uiCam.UICam().orthographicSize != orthoSize) { Reposition();orthoSize = uiCam.UICam().orthographicSize; }
        mouseOver = false;
        mousePosition = (Vector2)uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition);
        
        calcBar.GetComponent<SpriteRenderer>().enabled = false;
        if (GetComponent<Collider2D>().OverlapPoint(mousePosition)) { mouseOver = true; }

        // Dots show while the game is not waiting for input, while AIs are computing, or while the
        // post-click blinks run.
        if (!manager.GetWaiting() || manager.inst.waitingForAIs || fastFlicks > 0)
        {
            sr.sprite = dots;
            if (manager.inst.waitingForAIs) {
                sr.sprite = calculating;
                calcBar.GetComponent<SpriteRenderer>().enabled = true;
                int tot = 0;
                int ready = 0;

                foreach (GameObject g in GameObject.FindGameObjectsWithTag("unit"))
                {
                    unit u = g.GetComponent<unit>();
                    if (u == null) { continue; }

                    if (u.commander != null)
                    {
                        tot++;
                        if (u.pathed) { ready++; }
                    }
                }
                // The bar width is the share of commanded units that have pathed, scaled to 32.
                // Three of four gives 24, placed at x -32 + 24 = -8, so the left edge stays fixed
                // as it grows.
                calcBar.transform.localScale = new Vector3((int)Mathf.FloorToInt((float)ready / (float)tot * 32), 1, 1);
                calcBar.transform.localPosition = new Vector3(-32 + calcBar.transform.localScale.x, -7, -1);
            }
            FlickerUpdate();
            return;
        }
        else
        {//Waiting
            Visible(true);
            if (preparationsMenu.preparing) {//preparing
                sr.sprite = ready;
                // When the preparation menu is offscreen, the method returns early. When no party
                // member is chosen, the button is hidden but still shows the ready sprite.
                if (!preparationsMenu.onscreen) { Visible(false); return; }
                else if (partyMenu.inst.GetNumChosen() <= 0) { Visible(false); }
                else if (mouseOver || touchHold) {
                    sr.sprite = readyDark;

                    if (FInput.GetMouseButtonDown(0) || debugSpeedPlayer.HITTINGBUTTONS) {
                        preparationsMenu.Ready();
                        // Two fast flicks blink the button twice quickly to acknowledge the press.
                        fastFlicks = 2;
                    }
                }
            }else if (manager.GetCurrentState() == 0)//execute
            {
                sr.sprite = execute;
                if (mouseOver || touchHold) {
                    sr.sprite = executeDark;

                    if (FInput.GetMouseButtonDown(0))
                    {
                        manager.PressPhaseButton();
                        fastFlicks = 2;
                    }
                }
            }
            else if (manager.GetCurrentState() == 1)
            {///enemy phase
                sr.sprite = dots;
                FlickerUpdate();
            }
        }
    }

    /// <summary>
    /// Each period ends with a visible window: .07 of each .15 fast flick, .15 of the normal .4,
    /// and .35 of the .8 used in state 1. The timer uses unit.dt() rather than Time.deltaTime.
    /// </summary>
    void FlickerUpdate()
    {
        flickerTimer -= unit.dt();
        if (flickerTimer < 0)
        {
            if (fastFlicks > 0) { fastFlicks--; flickerTimer += .15f; }
            else if (manager.GetCurrentState() != 1) { flickerTimer += .4f; }
            else { flickerTimer += .8f; }
        }

        if (fastFlicks > 0)
        {
            if (flickerTimer > .07f) { Visible(false); }
            else { Visible(true); }
        }
        else if (manager.GetCurrentState() != 1 && !preparationsMenu.preparing)
        {
            if (flickerTimer > .15f) { Visible(false); }
            else { Visible(true); }
        }else
        {
            if (flickerTimer > .35f) { Visible(false); }
            else { Visible(true); }
        }
    }

    /// <summary>
    /// Only the flag is set here; LateUpdate applies it as a fade.
    /// </summary>
    private void Visible(bool vis)
    {
        visible = vis;
    }

    /// <summary>
    /// Does the same as clicking the ready button and also plays a sound.
    /// </summary>
    public void HitPrepareReady()
    {
        soundPlayer.PlayFromResources("sounds/equipWeapon");
        preparationsMenu.Ready();
        fastFlicks = 2;
    }
}
