/*
 * Moves a cursor over three saveLoader slots and a delete toggle. The selection comes from the Up
 * and Down buttons or from mouse hover and clicks, but only while enabled is true. Update eases
 * the cursor toward the selected item and keeps s set to that slot's save. Clicking a slot with
 * delete mode off makes it flash, turns input off and starts a 0.5 s timer. LateUpdate counts the
 * timer down and then calls LoadCurrent. With delete mode on, a click removes the selected slot's
 * file and reloads all three slots.
 */
using UnityEngine;

public class saveSelector : MonoBehaviour {

    Transform cursor;
    save s;

    public saveLoader sl0, sl1, sl2;
    public GameObject del;
    public int sel = 0;

    /// <summary>
    /// This plain field hides MonoBehaviour.enabled, so setting it does not stop Update; it only
    /// gates input. Awake sets it false, so input stays off until it is set true.
    /// </summary>
    public bool enabled = false;

    bool toCharMaker = false;
    float timer = 0.6f;

    Vector3 prevMousePos;

    public Color deleteColor;
    public Color regular;

    bool delete;

    bool delOver = false;
	// Use this for initialization
	void Awake () {
        delete = false;
        cursor = transform.Find("cursor");
        enabled = false;
	}
    void Start() {
        s = sl0.currentSave;
    }
    void DoUpdate()
    {

        if (Input.GetButtonDown("Down")) {
            // sel ranges from 0 to 3: the three slots, then the delete toggle.
            if (sel < 3) {
                sel++;
            }
        }

        if (Input.GetButtonDown("Up")) {
            if (sel > 0) {
                sel--;
            }
        }
    }
    // Update is called once per frame
    void Update () {
        if (enabled)
        {
            DoUpdate();
        }

        float t = unit.dt() * 20f;
        Vector3 targetPos = Vector3.zero;
        switch (sel) {
            case 0:
                targetPos = sl0.transform.localPosition;
                s = sl0.currentSave;
                break;
            case 1:
                targetPos = sl1.transform.localPosition;
                s = sl1.currentSave;
                break;
            case 2:
                targetPos = sl2.transform.localPosition;
                s = sl2.currentSave;
                break;
            case 3:
                targetPos = del.transform.localPosition;
                s = null;
                break;
        }

        if (sel < 4) {

            cursor.localPosition = Vector2.Lerp(
                cursor.localPosition, targetPos + new Vector3(0, -1, 0), t
                );
        }
	}

    void LateUpdate() {
        cursor.localPosition = new Vector3(cursor.localPosition.x, cursor.localPosition.y, 0);
        if (enabled)
        {
            DoLateUpdate();
        }
        else {
            // The starting value 0.6 is outside the countdown range, so nothing happens until
            // Press sets it to 0.5. Once it drops below zero it is pinned at 0, so LoadCurrent
            // runs only once.
            if (timer > 0f && timer < 0.6f) {
                timer -= unit.dt();
            }
            if (timer < 0f) {
                timer = 0f;
                LoadCurrent();
            }
        }
    }

    void DoLateUpdate() {
        

        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        // Hover changes the selection only when the mouse has moved or is clicked, so a still
        // pointer does not override a keyboard choice.
        if (prevMousePos != FInput.mousePosition || FInput.GetMouseButtonDown(0)) {
            if (sl0.GetComponent<Collider2D>().OverlapPoint(worldPoint)) {
                sel = 0;
            }
            else if (sl1.GetComponent<Collider2D>().OverlapPoint(worldPoint)) {
                sel = 1;
            }
            else if (sl2.GetComponent<Collider2D>().OverlapPoint(worldPoint)) {
                sel = 2;
            }
            else if (del.GetComponent<Collider2D>().OverlapPoint(worldPoint)) {
                sel = 3;
            }
            prevMousePos = FInput.mousePosition;
        }

        // A click acts only if it lands on the selected item. A click on the skull toggles delete
        // mode.
        if (FInput.GetMouseButtonDown(0)) {
            switch (sel) {
                case 0:
                    if (sl0.GetComponent<Collider2D>().OverlapPoint(worldPoint)) {
                        Press();
                    }
                    break;
                case 1:
                    if (sl1.GetComponent<Collider2D>().OverlapPoint(worldPoint))
                    {
                        Press();
                    }
                    break;
                case 2:
                    if (sl2.GetComponent<Collider2D>().OverlapPoint(worldPoint))
                    {
                        Press();
                    }
                    break;
                case 3:
                    if (del.GetComponent<Collider2D>().OverlapPoint(worldPoint))
                    {
                        delete = !delete;
                    }
                    break;
            }
        }

        // Labels are reset to the heroes' last names every frame. While delete mode is on, the
        // selected filled slot is then relabelled DELETE?.
        if (sl0.currentSave != null) {
            sl0.GetComponent<TextMesh>().text = sl0.currentSave.hero.lastName.ToUpper();
        }
        if (sl1.currentSave != null)
        {
            sl1.GetComponent<TextMesh>().text = sl1.currentSave.hero.lastName.ToUpper();
        }
        if (sl2.currentSave != null)
        {
            sl2.GetComponent<TextMesh>().text = sl2.currentSave.hero.lastName.ToUpper();
        }
        
        if (delete) {
            del.transform.Find("skull").GetComponent<SpriteRenderer>().color = deleteColor;
            cursor.GetComponent<SpriteRenderer>().color = deleteColor;
            switch (sel) {
                case 0:
                    if (sl0.currentSave != null) {
                        sl0.GetComponent<TextMesh>().text = "DELETE?";
                    }
                    
                    break;
                case 1:
                    if (sl1.currentSave != null)
                    {
                        sl1.GetComponent<TextMesh>().text = "DELETE?";
                    }
                    break;
                case 2:
                    if (sl2.currentSave != null)
                    {
                        sl2.GetComponent<TextMesh>().text = "DELETE?";
                    }

                    break;
            }
        }
        else
        {
            del.transform.Find("skull").GetComponent<SpriteRenderer>().color = Color.white;
            cursor.GetComponent<SpriteRenderer>().color = regular;
        }
    }

    void Press()
    {
        if (enabled && sel != 3 && !delete)
        {
            soundPlayer.PlaySound(0);
            enabled = false;
            timer = 0.5f;
            switch (sel)
            {
                case 0:
                    sl0.flashing = true;
                    break;
                case 1:
                    sl1.flashing = true;
                    break;
                case 2:
                    sl2.flashing = true;
                    break;
            }
        }
        else if (delete)
        {
            // For example, sel 1 removes save1.xml. Delete mode stays on afterwards.
            saveLoad.Delete("save" + sel + ".xml");
            sl0.Load();
            sl1.Load();
            sl2.Load();
        }
    }

    /// <summary>
    /// titleScreen is given the slot index in both cases. s is null when the selected slot has no
    /// save.
    /// </summary>
    void LoadCurrent() {
        titleScreen.GiveSaveIndex(sel);
        if (s == null) {
            titleScreen.Next();
        }
        else {
            currentGame.LoadGame(sel);
        }
    }
}
