/*
 * Represents one party member seated at the camp: Awake looks the character up in the current
 * save's caravan and deactivates the object when they are absent, otherwise pointing the attached
 * manRef at the character. Active allies register with campConvoMenu in Start, and campConvoMenu
 * drives the display through activeButton and disableButton, which Update applies every frame:
 * exit is shown while disabled, and otherwise talk is shown, opaque and animated when active or
 * half-transparent and still when not.
 */
using UnityEngine;

public class campfireAlly : MonoBehaviour {
    public flamChar character;

    partyMember currentPartyMember;

    manRef myRef;

    public button talkButton;
    public button exitButton;

    SpriteRenderer buttonSR;
    displaceAnim buttonAnim;
    public bool activeButton;
    //used for while in conversation
    public bool disableButton;
    Color faded = new Color(1, 1, 1, 0.5f);
    private void Awake()
    {
        buttonAnim = talkButton.GetComponent<displaceAnim>();
        buttonSR = talkButton.GetComponent<SpriteRenderer>();
        currentPartyMember = fgm.CurrentSave().saveCaravan.CallPartyMember(character);
        if (currentPartyMember == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            myRef = GetComponent<manRef>();
            myRef.overrideCharacter = character;
        }
    }
    private void Start()
    {
        if (gameObject.activeSelf)
        {
            campConvoMenu.allies.Add(this);
        }
    }
    private void Update()
    {
        if (disableButton)
        {
            talkButton.gameObject.SetActive(false);
            exitButton.gameObject.SetActive(true);
        }
        else
        {
            talkButton.gameObject.SetActive(true);
            exitButton.gameObject.SetActive(false);
            if (activeButton)
            {
                buttonSR.color = Color.white;
                buttonAnim.enabled = true;
            }
            else
            {
                buttonSR.color = faded;
                buttonAnim.enabled = false;
            }
        }
    }

    [System.Serializable]
    public class conversation {
        public string key;
        [TextArea(3, 10)]
        public string cutsceneActions;
        
    }
}
