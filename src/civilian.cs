/*
 * Serializable dialogue data and a component that hands it out. A civilianDialogueString is a
 * sequence of civilianDialogue lines, optionally gated by a saveCondition. SpeakTo picks the next
 * set whose condition holds and passes it to civilianDialogueBox.AssignDialogue. It then advances
 * nextDialogue, either at random or in order, looping or staying on the last set. LateUpdate bobs
 * the talk bubble and reports the hover position to peacefulMouseOver while the mouse is over this
 * civilian.
 */
using UnityEngine;

[System.Serializable]
public class civilianDialogue {
    public string words;

    public bool choice;
    public string[] choices;
    public string[] results;
    /// <summary>
    /// A skipped line still activates its start and end objects but shows no text.
    /// </summary>
    public bool skip;
    public GameObject activateOnStart;
    public GameObject activateOnEnd;
    /// <summary>
    /// When set, this cutscene's RunAll plays in place of the words.
    /// </summary>
    public cutsceneActionReader doCutsceneInstead;
    public GameObject[] activateOnChoice;

}
[System.Serializable]
public class civilianDialogueString {
    public civilianDialogue[] dialogues;
    public bool requiresCondition;
    public saveCondition condition;
}
public class civilian : MonoBehaviour {

    public string name;

    public civilianDialogueString[] totalDialogues;
    public bool loopAround;
    public bool random; //Will just pick next dialouge randomly
    /// <summary>
    /// Index of the set SpeakTo tries next.
    /// </summary>
    int nextDialogue;

    bool mouseDownOnMe;

    SpriteRenderer talkBubble;
    public float bubbleHeight = 18;

    public float overrideDistanceToTalk = -1;

    /// <summary>
    /// Cycles over 0.5 time units; the bubble sits one unit higher for the first half, so it bobs
    /// twice per cycle length.
    /// </summary>
    float talkBubbleT = 0.5f;
    float a;
    /// <summary>
    /// Reset by SpeakTo and grows only while no dialogue box is reading; it starts at 100.
    /// </summary>
    public float timeSinceTalk = 100;
    // Use this for initialization
    void Start() {
        // The bubble is created only when there is dialogue to give.
        if (totalDialogues != null && totalDialogues.Length > 0) {
            talkBubble = new GameObject().AddComponent<SpriteRenderer>();
            talkBubble.sprite = Resources.LoadAll<Sprite>("civilianBubbles")[0];
            talkBubble.color = new Color(1f, 1f, 1f, 0f);
            talkBubble.transform.parent = transform;
            talkBubble.transform.localPosition = new Vector3(0, bubbleHeight, 0);
        }
        // Seeding with the instance ID gives each civilian its own starting pick.
        Random.InitState(gameObject.GetInstanceID());
        if (random) {
            // Range's upper bound is exclusive, so passing the length lets every set be picked.
            nextDialogue = Random.Range(0, totalDialogues.Length);
        }
    }


    void Update() {
        if (fgm.cutscene || manager.MenuOrCutscene() || peacefulAvatar.inst == null) return;

    }

    void LateUpdate() {
        if (!civilianDialogueBox.reading) timeSinceTalk += Time.deltaTime;
        if (talkBubble != null) {
            talkBubble.color = new Color(1f, 1f, 1f, a);


            talkBubbleT -= Time.deltaTime;
            if (talkBubbleT < 0f) talkBubbleT = 0.5f;
            if (talkBubbleT < 0.25f) {
                talkBubble.transform.localPosition = new Vector3(0, bubbleHeight, 0);
            } else {
                talkBubble.transform.localPosition = new Vector3(0, bubbleHeight + 1, 0);
            }
        }
        Vector2 mPos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        if (GetComponent<Collider2D>().OverlapPoint(mPos)) {
            if (GetComponent<peaceDrawer>() != null && GetComponent<peaceDrawer>().drawBody != null) {
                peacefulMouseOver.overThis = GetComponent<peaceDrawer>().drawBody.transform.position;
            } else {
                peacefulMouseOver.overThis = transform.position;
            }
        }
    }
    /// <summary>
    /// Lets peacefulAvatar rebuild its interactables when this civilian becomes active.
    /// </summary>
    private void OnEnable() {
        if (peacefulAvatar.inst != null) {
            peacefulAvatar.inst.RefreshInteractables();
        }
    }


    public void SpeakTo() {
        timeSinceTalk = 0f;
        int tries = 0;
        // Skips sets whose condition fails. It gives up without speaking after 101 failed tries.
        // Without loopAround, a failing last set is retried until that limit, e.g. with 3 sets,
        // index 2 stays at 2.
        while (true) {
            civilianDialogueString sel = totalDialogues[nextDialogue];
            if (sel.requiresCondition && !sel.condition.IsTrue()) {
                //Move past this condition
                if (random) {
                    nextDialogue = Random.Range(0, totalDialogues.Length);
                }
                else {
                    nextDialogue++;
                    if (nextDialogue >= totalDialogues.Length) {
                        if (loopAround) {
                            nextDialogue = 0;
                        }
                        else {
                            // Without loopAround, the last set repeats on every later call.
                            nextDialogue = totalDialogues.Length - 1;
                        }
                    }
                }
                tries++;
                if (tries > 100) {
                    return;
                }
            }
            else {
                break;
            }
        }
        civilianDialogueBox.AssignDialogue(this, totalDialogues[nextDialogue]);


        // Advancing after the assignment means the next SpeakTo starts from the following set.
        if (random) {
            nextDialogue = Random.Range(0, totalDialogues.Length);
        }
        else {
            nextDialogue++;
            if (nextDialogue >= totalDialogues.Length) {
                if (loopAround) {
                    nextDialogue = 0;
                }
                else {
                    nextDialogue = totalDialogues.Length - 1;
                }
            }
        }
    }
}
