/*
 * Singleton box that plays a civilian's dialogue set line by line. AssignDialogue names the
 * speaker, moves the box beside the civilian and starts IterateDialogue. IterateDialogue fires
 * each line's activation objects, runs cutscenes or prints text through readOut, and waits for a
 * key between lines. At the end it clears the static reading and currentCivilian. LateUpdate fades
 * the name, text and dark box in or out with reading, and sizes the box to the text.
 */
using UnityEngine;
using System.Collections;

public class civilianDialogueBox : MonoBehaviour {


    public AudioSource speakSound;

    public SpriteRenderer darkBox;

    public float stringSpeed;

    public TextMesh nameText;
    public readOut textReader;

    public static civilianDialogueBox inst;
    public static civilian currentCivilian;
    public static bool reading = false;

    public bool passiveDialogue;

    Vector2 prevExtents = Vector2.zero;
    void Awake() {
        // The static AssignDialogue and Active use inst, so this box must have awakened before any
        // civilian speaks.
        inst = this;
    }
    void Start() {

    }

    float nameAlpha;
    void LateUpdate() {
        // While the reader runs ahead, the box is collapsed and the name is made fully
        // transparent.
        if (textReader.isRunningAhead) {
            UpdateDarkBox(Vector2.zero, Vector2.zero);
            nameAlpha = 0;
        } else if (prevExtents != (Vector2)textReader.GetComponent<Renderer>().bounds.extents) {
            prevExtents = (Vector2)textReader.GetComponent<Renderer>().bounds.extents;
            UpdateDarkBox(Vector2.zero, Vector2.zero);
        }
        else if (reading && textReader.text.Length > 1) {
            // Pads the text by 4 horizontally and 2 vertically, e.g. extents of (40, 10) give a
            // box scale of (44, 12).
            UpdateDarkBox(Vector2.zero, (Vector2)textReader.GetComponent<Renderer>().bounds.extents + new Vector2(4, 2));
        }
        else {
            UpdateDarkBox(Vector2.zero, Vector2.zero);
        }

        if (reading) {
            // The fade speed is 6 per time unit, so a full fade takes about a sixth of a time
            // unit.
            nameAlpha += Time.deltaTime * 6;
            if (nameAlpha > 1) nameAlpha = 1;

        }
        else {
            nameAlpha -= Time.deltaTime * 6;
            if (nameAlpha < 0) nameAlpha = 0;
        }
        // At full fade, the name shows at 60% opacity and the box at 55%.
        nameText.color = new Color(1, 1, 1, nameAlpha * 0.6f);
        textReader.GetComponent<TextMesh>().color = new Color(1, 1, 1, nameAlpha);
        darkBox.color = new Color(0, 0, 0, nameAlpha * 0.55f);

        Vector3 pOld = transform.position;
        Vector3 zeroOld = tools.RoundVector(transform.position, transform.position.z);
        Vector3 cpos = Camera.main.transform.position - tools.RoundVector(Camera.main.transform.position, Camera.main.transform.position.z); //Camera's offset from whole pixels
        // Adds the camera's offset from whole pixels to the rounded position, so the box follows
        // the camera's sub-pixel position.
        transform.position = zeroOld + cpos;
    }
    public System.Collections.IEnumerator IterateDialogue(civilianDialogueString cds) {
        reading = true;

        for (int i = 0; i < cds.dialogues.Length; i ++) {
            if (cds.dialogues[i].activateOnStart != null) cds.dialogues[i].activateOnStart.SetActive(true);
            if (cds.dialogues[i].skip) {
                if (cds.dialogues[i].activateOnEnd != null) cds.dialogues[i].activateOnEnd.SetActive(true);
                continue;
            }

            if (cds.dialogues[i].doCutsceneInstead != null) {
                yield return StartCoroutine(cds.dialogues[i].doCutsceneInstead.RunAll());
                if (cds.dialogues[i].activateOnEnd != null) cds.dialogues[i].activateOnEnd.SetActive(true);
                continue;
            }
            inst.Say(cds.dialogues[i].words);
            bool cont = false;
            // A key press while the text is still printing finishes it at once; a key press after
            // it is done moves on to the next line.
            while (!cont) {
                if (Input.anyKeyDown) {
                    if (textReader.done)
                        cont = true;
                    else
                        textReader.instantFinish = true;
                }
                // Waits one frame per check.
                yield return true;
            }
            if (cds.dialogues[i].activateOnEnd != null) cds.dialogues[i].activateOnEnd.SetActive(true);
        }
        // Clears the shared state so that Active() and civWanderer release the civilian.
        currentCivilian = null;
        reading = false;
        UpdateDarkBox(Vector2.zero, Vector2.zero);
        textReader.SetInstantText(string.Empty);
        nameText.text = string.Empty;
    }

    public void Say(string s) {
        textReader.SetText(s, 1f, false);
    }

    public static void AssignDialogue(civilian c, civilianDialogueString cds, bool focusOnCiv = true) {
        inst.passiveDialogue = false;
        reading = true;

        inst.nameText.text = c.name;

        // The box is placed 16 right and 24 up from the civilian.
        inst.transform.position = c.transform.position + new Vector3(16f, 24f, 0f);
        // With focusOnCiv false, currentCivilian is left unchanged.
        if (focusOnCiv)
            currentCivilian = c;
        inst.StartCoroutine(inst.IterateDialogue(cds));
    }
    public static bool Active() {
        return currentCivilian != null && reading && !inst.passiveDialogue;
    }
    public void UpdateDarkBox(Vector2 topLeft, Vector2 scale) {

        topLeft = tools.RoundVector(topLeft);
        scale = tools.RoundVector(scale);
        //x (+bound x) y (-bound y)

        darkBox.transform.localPosition = tools.RoundVector(topLeft + new Vector2(scale.x, -scale.y));
        // For example, a scale of (44, 12) puts the box at local position (44, -12).
        darkBox.transform.localScale = scale;
    }
}
