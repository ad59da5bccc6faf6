/*
 * Runs the pause menu and a sprite cursor. Each Update picks the cursor sprite and chooses which
 * buttons appear from the active scene and the singletons that exist. It stacks the visible
 * buttons vertically, toggles the static active flag on the Menu button, slides the buttons in or
 * out behind a fading cover, and acts on the clicked button. Other code reads active, the camera,
 * the instance and the mouse position through the statics. Update and LateUpdate both refresh
 * mousePos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class systemMenu : MonoBehaviour
{
    public GameObject buttonHolder;
    public menuButton resume;
    public menuButton restart;
    public menuButton map;
    public menuButton title;
    public menuButton save;
    public menuButton forfeit;
    public menuButton quitChallenge;
    public menuButton options;
    public menuButton feedback;
    public menuButton difficultyHolder;
    public menuButton difficultyBtn;
    public TextMesh saveText;
    public SpriteRenderer cover;
    public Camera cam;
    public SpriteRenderer cursor;
    public Sprite baseCursor;
    /// <summary>
    /// Whether the menu is open. Update forces it off in cutscenes and on the title scene, and
    /// buttons that leave the menu clear it.
    /// </summary>
    public static bool active = false;
    private static Vector3 mousePos;
    /// <summary>
    /// Off while FlickerSave runs, which blocks the save button and stops Update from rewriting the
    /// save text.
    /// </summary>
    bool canSave = true;
    public static Camera Cam()
    {
        return inst.cam;
    }

    public static systemMenu Inst()
    {
        return inst;
    }

    public static systemMenu inst;
    /// <summary>
    /// The order of this list is the top-to-bottom order used by the layout loop. The save and
    /// difficulty buttons are not in it.
    /// </summary>
    List<menuButton> bbb;

    private void Awake()
    {
        cam.enabled = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The first instance wins, unless the stored one is inactive in the hierarchy, in which
        // case this one takes over.
        if(inst == null || !inst.gameObject.activeInHierarchy)
        {
            inst = this;
        }
        // The cursor scales with the camera's orthographic size relative to
        // replacementMouse.DEFAULTORTH, so doubling that size doubles the sprite.
        cursor.transform.localScale = Vector3.one * (cam.orthographicSize / replacementMouse.DEFAULTORTH);
        bbb = new List<menuButton>();
        bbb.Add(resume);
        bbb.Add(restart);
        bbb.Add(forfeit);
        bbb.Add(map);
        bbb.Add(quitChallenge);
        bbb.Add(title);
        bbb.Add(options);
        bbb.Add(feedback);
    }

    public static bool CursorVisible()
    {
        return inst.cursor.sprite != null;
    }

    public void SetCursorPosition()
    {
        // The cursor is placed at the mouse's world point, with z set 3 past the camera's z.
        cursor.transform.position = tools.RoundVector(cam.ScreenToWorldPoint(FInput.mousePosition), (cam.transform.position.z + 3));
    }


    // Update is called once per frame
    void Update()
    {
        mousePos = cam.ScreenToWorldPoint(FInput.mousePosition);
        string currScene = SceneManager.GetActiveScene().name;

        quitChallenge.gameObject.SetActive(challengeEditor.inst != null || challengePlayer.inst != null);

        // The system cursor is always hidden, and the sprite below is drawn instead.
        Cursor.visible = false;
        if (replacementMouse.current != null)
        {
            cursor.sprite = replacementMouse.current;
        }
        else
        {
            cursor.sprite = baseCursor;
        }

        // The chosen sprite is kept so that an open menu, a dialogue choice or a notifier can
        // bring it back. These take priority over the cutscene, loading, joystick and showreel
        // checks that hide it.
        Sprite testSprite = cursor.sprite;
        if(shortScreen.inst != null || introCutscene.inst != null || fgm.cutscene || loadingScreen.isLoading)
        {
            cursor.sprite = null;
        }
        if(peacefulAvatar.inst != null && JoystickSupport.ACTIVE && !fgm.MenuIsOpen())
        {
            cursor.sprite = null;
        }
        if(Showreel.inst != null)
        {
            cursor.sprite = null;
        }

        if(fgm.MenuIsOpen() || dialogueChoice.MAKING_CHOICE || itemNotifier.CurrentlyActive() || allyGetNotifier.CurrentlyActive())
        {
            cursor.sprite = testSprite;
        }

        // Only the first matching branch applies: challenge player, save screen, battle UI,
        // peaceful avatar, world map, then the default.
        options.SetActive(true);
        feedback.SetActive(true);
        if (challengePlayer.inst != null)
        {
            resume.SetActive(true);
            restart.SetActive(false);
            map.SetActive(false);
            title.SetActive(true);
            save.SetActive(false);
            forfeit.SetActive(false);
        }
        else if(currScene == "saveScreen")
        {
            save.SetActive(false);
            title.SetActive(true);
            resume.SetActive(true);
            restart.SetActive(false);
            map.SetActive(false);
            forfeit.SetActive(false);
        }
        else if (totalUI.inst != null)
        {
            save.SetActive(false);
            title.SetActive(true);
            // On the defeat screen, the resume and forfeit buttons are replaced by restart and
            // map.
            if (defeat.inst != null && defeat.inst.defeatObject.activeInHierarchy)
            {
                resume.SetActive(false);
                restart.SetActive(true);
                map.SetActive(true);
                forfeit.SetActive(false);
            }
            else
            {
                resume.SetActive(true);
                restart.SetActive(false);
                map.SetActive(false);
                // Forfeit is shown unless a mapInfo exists and marks the map with noForfeit.
                forfeit.SetActive(mapInfo.inst == null || !mapInfo.inst.noForfeit);
            }
        }
        else if(peacefulAvatar.inst != null)
        {
            save.SetActive(false);
            title.SetActive(true);
            resume.SetActive(true);
            restart.SetActive(false);
            map.SetActive(true);
            if(preventExitToMap.inst != null)
            {
                map.SetActive(false);
            }
            forfeit.SetActive(false);
        }
        else if (worldMapAvatar.inst != null)
        {
            resume.SetActive(true);
            restart.SetActive(false);
            map.SetActive(false);
            title.SetActive(true);
            forfeit.SetActive(false);
            // While canSave is false, the save button's visibility and text are left to
            // FlickerSave.
            if (canSave)
            {
                save.SetActive(true);
                gameSave s = fgm.CurrentSave();
                saveText.text = s.saveName + "\n" + s.lastLocName + "\n" + s.percent + "%";
            }
        }
        else
        {
            resume.SetActive(true);
            restart.SetActive(false);
            map.SetActive(false);
            title.SetActive(true);
            save.SetActive(false);
            forfeit.SetActive(false);
        }
        difficultyHolder.gameObject.SetActive(false);
        difficultyBtn.gameObject.SetActive(false);

        // Each visible button in bbb gets a home 25 units below the previous one, starting at
        // (-4,40). Both branches step the same amount, so gaps are even. For example, three
        // visible buttons land at y 40, 15 and -10.
        Vector3 p = new Vector3(0.00f - 4, 40);
        int even = 0;
        for (int i = 0; i < bbb.Count; i++)
        {
            if (bbb[i].gameObject.activeSelf)
            {
                bbb[i].SetHome(p);
                if (even == 0)
                {
                    p += new Vector3(0, 25 * -1, 0);
                    even = 1;
                }
                else
                {
                    p += new Vector3(0, 25 * -1, 0);
                    even = 0;
                }
            }
        }

        cam.enabled = true;
        SetCursorPosition();
        cursor.enabled = true;
        if (Input.GetButtonDown("Menu") || SystemButton.clicked)
        {
            // The flag is cleared so one click toggles the menu only once.
            SystemButton.clicked = false;
            if (!fgm.Cutscene())
            {
                // The toggle is ignored on the title scene, on a short screen and while the
                // loading screen is still up.
                if (SceneManager.GetActiveScene().name != "newTitle" && !shortScreen.Active() && !loadingScreen.LoadingScreenStillUp())
                {
                    soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1f);
                    active = !active;
                    if (active)
                    {
                        cursor.enabled = true;
                    }
                }
            }
        }
        if (active)
        {
            // Opening this menu closes the other menus.
            partyMenu.enabled = false;
            TotemMenu.active = false;
            OptionsMenu.active = false;
            DreamMenu.active = false;
        }
        // This runs after the toggle, so the menu cannot stay open during a cutscene or on the
        // title scene even if it was just opened.
        if (fgm.Cutscene() || SceneManager.GetActiveScene().name == "newTitle")
        {
            active = false;
        }
        if (active)
        {
            // Each frame the holder moves a deltaTime*14 share of the way to the origin. The
            // cover's alpha rises by 4 per second up to 0.75, which takes about 0.19 seconds from
            // clear.
            buttonHolder.transform.localPosition = Vector3.Lerp(buttonHolder.transform.localPosition, Vector3.zero, Time.deltaTime * 14);
            tools.SetAlpha(cover, cover.color.a + Time.deltaTime * 4);
            if (cover.color.a > 0.75f)
            {
                tools.SetAlpha(cover, 0.75f);
            }
            // Resume button!
            if (resume.ClickOff())
            {
                active = false;
                soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1f);
            }
            // Restart (this level)
            if (restart.ClickOff())
            {
                // Restarting from the defeat screen first records the defeat on the caravan and
                // clears the battle reward, then reloads the current level.
                if (defeat.inst != null && defeat.inst.defeatObject.activeInHierarchy)
                {
                    fgm.GetCaravan().Defeat();
                    fgm.ClearBattleReward();
                }
                soundPlayer.PlayFromResources("sounds/equipWeapon", 1f, 1f);
                loadingScreen.LoadLevel(Application.loadedLevel, string.Empty, 0, true, false);
            }
            // Go to map
            if(map.ClickOff())
            {
                // Leaving for the map from the defeat screen also records the defeat.
                if(defeat.inst != null && defeat.inst.defeatObject.activeInHierarchy)
                {
                    fgm.GetCaravan().Defeat();
                }
                soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1f);
                loadingScreen.LoadLevel(-1, "abbolMap", 0, true, false);
            }
            // Go to title
            if(title.ClickOff())
            {
                soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1f);
                loadingScreen.LoadLevel(-1, "newTitle", 0, true, false);
            }
            // Saving
            if(save.ClickOff() && canSave)
            {
                soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1f);
                fgm.SaveCurrent();
                soundPlayer.PlayFromResources("sounds/save1", 1f, 1f);
                StartCoroutine(FlickerSave());
            }
            if(forfeit.ClickOff())
            {
                // Forfeit kills every living unit on the player's team, then closes the menu.
                foreach(unit u in manager.AllUnits())
                {
                    if(u != null && !u.Dead() && u.team == player.Team())
                    {
                        u.Die(null);
                    }
                }
                active = false;
            }
            if(quitChallenge.ClickOff())
            {
                soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1f);
                TitleMenu.overrideCurrent = 5;
                loadingScreen.LoadLevel(-1, "newTitle", 0, false, true);
            }
            if(options.ClickOff())
            {
                OptionsMenu.active = true;
                soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1f);
                active = false;
            }
            if(feedback.ClickOff())
            {
                FeedbackMenu.active = true;
                soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1f);
                active = false;
            }
        }
        else
        {
            // Closing slides the holder toward y 500 at a slower rate of 5 and fades the cover by
            // 8 per second, clamped at 0.
            buttonHolder.transform.localPosition = Vector3.Lerp(buttonHolder.transform.localPosition, new Vector3(0, 500, 0), Time.deltaTime * 5);
            tools.SetAlpha(cover, cover.color.a - Time.deltaTime * 8);
            if (cover.color.a < 0)
            {
                tools.SetAlpha(cover, 0);
            }
        }
    }

    private void LateUpdate()
    {
        // LateUpdate runs after every Update, so a camera moved this frame is reflected in
        // GetMousePos and the cursor.
        mousePos = cam.ScreenToWorldPoint(FInput.mousePosition);
        SetCursorPosition();
    }

    public static Vector2 GetMousePos()
    {
        return mousePos;
    }

    IEnumerator FlickerSave()
    {
        // The save button blinks five times at 0.05-second steps, about 0.5 seconds in total.
        // Because canSave is false, Update leaves "Game saved!" on screen until the blinking ends.
        canSave = false;
        saveText.text = "Game saved!";
        for(int i = 0; i < 5; i++)
        {
            save.SetActive(false);
            yield return new WaitForSeconds(0.05f);
            save.SetActive(true);
            yield return new WaitForSeconds(0.05f);
        }
        canSave = true;
    }
}
