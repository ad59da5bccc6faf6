/*
 * Quit or restart button driven by the mouse or a single touch, showing the dark sprite while
 * hovered or touched. A click while hovering, or lifting a touch that was on the button, either
 * quits the application or reloads the current level through the loading screen.
 */
using UnityEngine;

public class applicationButton : MonoBehaviour {

    public Sprite lighter;
    public Sprite dark;

    public bool exit;
    public bool restart;

    private Vector2 mousePosition;
    private Vector2 touchPosition;

    private bool mouseOver;
    private bool touchHold;

    void Update()
    {
        mouseOver = false;
        mousePosition = uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition);
        if (GetComponent<Collider2D>().OverlapPoint(mousePosition))
        {
            mouseOver = true;
        }
        if (mouseOver || touchHold)
        {
            GetComponent<SpriteRenderer>().sprite = dark;
            // touchHold still holds last frame's value here, so a touch counts if it was over the
            // button last frame and has since ended.
            if (FInput.GetMouseButtonDown(0) && mouseOver || (touchHold && !toucher.isTouching))
            {
                if (exit)
                {
                    Application.Quit();
                }
                if (restart)
                {
                    loadingScreen.LoadLevel(Application.loadedLevel,string.Empty,0,true);
                }
            }
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = lighter;
        }

        touchHold = false;
        if (toucher.NumTouches() == 1)
        {
            touchPosition = toucher.TouchOneWorld();
            if (GetComponent<Collider2D>().OverlapPoint(touchPosition))
            {
                touchHold = true;
            }
        }
    }

    public static void Restart()
    {
        manager.killBlips = false;
        // Clears manager.killBlips before reloading the current scene directly.
        Application.LoadLevel(Application.loadedLevel);
    }

}
