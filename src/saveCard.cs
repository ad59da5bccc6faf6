/*
 * Drives one save slot card on the save screen. SetSave stores a gameSave and calls Refresh, which
 * copies its name, last location, completion and play time into the text meshes and picks a
 * portrait. Each frame, Update tracks the mouse over the card, its delete button and its copy
 * button. Each button needs two clicks: the first click sets a flag and shows a prompt, and moving
 * off the button clears it again. The owning screen reads MouseOver, ReadyToDelete and ReadyToCopy
 * on a click, and calls Copied after copying.
 */
using UnityEngine;

public class saveCard : MonoBehaviour {
    public SpriteRenderer portrait;
    public SpriteRenderer highlight;
    public SpriteRenderer delete;
    public SpriteRenderer deleteHighlight;
    public SpriteRenderer shadow;
    public SpriteRenderer copy;
    public SpriteRenderer copyHighlight;
    public TextMesh name;
    public TextMesh lastLoc;
    public TextMesh completion;
    public TextMesh time;

    public TextMesh deleteText;
    public TextMesh copyText;

    public gameSave currentSave;
    bool deleting=false;
    bool copying=false;

    public void SetSave(gameSave g) {
        currentSave = g;
        Refresh();
    }

    public void Refresh() {
        name.text = currentSave.saveName;
        lastLoc.text = currentSave.lastLocName;
        completion.text = currentSave.percent.ToString() + "% complete";
        time.text = currentSave.timeHr + ":" + currentSave.timeMin + ":" + currentSave.timeSec;

        // Loads every sprite in the folder named after the lowercased character of the party's
        // last member and uses the first one.
        portrait.sprite = Resources.LoadAll<Sprite>("dialogue/newChars/" + currentSave.saveCaravan.party[currentSave.saveCaravan.party.Length - 1].character.ToString().ToLower())[0];
    }

    /// <summary>
    /// Rounds t to whole seconds and shows hours and minutes, leaving out hours when there are
    /// none. For example, 3725.4 rounds to 3725, which gives 1h2m, and 125 gives 2m. Seconds are
    /// dropped.
    /// </summary>
    string TimeToString(float t) {
        int seconds = Mathf.RoundToInt(t);
        int hours = seconds / 3600;
        int minutes = (seconds - hours * 3600) / 60;
        if (hours > 0) {
            return hours.ToString() + "h" + minutes.ToString() + "m";
        }
        else {
            return minutes.ToString() + "m";
        }
    }

    void Update () {
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        // While the system menu is open, the card shows no highlight and reads no clicks, so the
        // delete and copy flags keep their state.
        if (systemMenu.active) {
            highlight.enabled = false;
            return;
        }

        if (GetComponent<Collider2D>().OverlapPoint(worldPoint)) {
            highlight.enabled = true;
        }
        else {
            highlight.enabled = false;
        }

        if (delete.GetComponent<Collider2D>().OverlapPoint(worldPoint)) {
            deleteHighlight.enabled = true;
            // The first click only arms deletion and changes the label. ReadyToDelete then reports
            // the armed state to the owning screen.
            if (!deleting && FInput.GetMouseButtonDown(0)) {
                deleting = true;
                deleteText.text = "ARE YOU SURE?";
            }
        } else {
            deleteHighlight.enabled = false;
            // Moving off the button disarms it, so the confirming click must follow without the
            // pointer leaving the button.
            if (deleting) {
                deleting = false;
                deleteText.text = "DELETE";
            }
        }

        if (copy.GetComponent<Collider2D>().OverlapPoint(worldPoint))
        {
            copyHighlight.enabled = true;
            if (!copying && FInput.GetMouseButtonDown(0))
            {
                copying = true;
                copyText.text = "ARE YOU SURE?";
            }
        }
        else
        {
            copyHighlight.enabled = false;
            if (copying)
            {
                copying = false;
                copyText.text = "COPY";
            }
        }
    }

    public bool MouseOver() {
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        if (GetComponent<Collider2D>() == null)
        {
            return false;
        }
        return GetComponent<Collider2D>().OverlapPoint(worldPoint);
    }

    public bool ReadyToDelete() {
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        // True only while the pointer is over the delete button and deletion is armed.
        return delete.GetComponent<Collider2D>().OverlapPoint(worldPoint) && deleting;
    }

    public bool ReadyToCopy()
    {
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        return copy.GetComponent<Collider2D>().OverlapPoint(worldPoint) && copying;
    }

    public void Copied()
    {
        // Called by the screen after a copy. The card is not destroyed, so without this it would
        // keep showing the prompt.
        copying = false;
        copyText.text = "COPY";
    }
}
