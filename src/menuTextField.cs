/*
 * Single-line text entry drawn into a UI Text: clicking the field, or Focus(true), starts
 * capturing typed characters, and pressing Menu or clicking elsewhere stops it. While focused it
 * appends Input.inputString each frame, treats backspace as deleting the last character, stops at
 * charLimit, and shows a cursor that toggles every 0.35 seconds. Text returns the entry, Reset
 * clears it, and bg fades toward lower alpha while active is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuTextField : MonoBehaviour {

    public int charLimit = 300;
    int charLeft = -1;


    float _t;
    bool adding;

    public Text myText;

    public TextMesh characterCount;

    string text = "";

    public bool active = true;

    public SpriteRenderer bg;

    public string soundOnFocus = "";
    public string soundOnUnFocus = "";
    menuButton mb;

    /// <summary>
    /// Cursor visibility; set true on focus so the underscore shows at once.
    /// </summary>
    bool _b;

    public string Text() {
        return text;
    }

    private void Awake() {
        mb = GetComponent<menuButton>();
    }

    public void Focus(bool b) {
        if (b) {
            adding = true;
            _t = 0.35f;
            _b = true;
            soundPlayer.PlayFromResources(soundOnFocus,.5f, 1);
        }
        else {
            adding = false;
        }
    }
    

    public bool IsFocused() {
        return adding;
    }
    // Update is called once per frame
    void Update() {

        if (!active) {
            if (bg != null) {
                tools.MoveAlphaTo(bg, .4f, Time.deltaTime * 4f);
            }
        }
        else {
            if (bg != null) {
                tools.MoveAlphaTo(bg, 1f, Time.deltaTime * 8f);
            }
        }

        mb.active = active;
        //If you click or press menu
        if (Input.GetButtonDown("Menu") || (FInput.GetMouseButtonDown(0) && menuButton.CurrentMouseOver() != mb)) {
            adding = false;
            soundPlayer.PlayFromResources(soundOnUnFocus,.5f, 1);
        }
        //if you click on yourself
        if (!adding && mb.ClickOff()) {
            // Checked after the unfocus test in the same frame, so a click that unfocuses can be
            // followed by this refocus only when ClickOff reports this field.
            adding = true;
            _t = 0.35f;
            _b = true;
            soundPlayer.PlayFromResources(soundOnFocus,.5f, 1);
        }


        if (adding) {
            _t -= Time.deltaTime;
            // Adding the period instead of resetting keeps the blink steady when a frame
            // overshoots.
            if (_t < 0) {
                _t += 0.35f;
                _b = !_b;
            }
            if (_b) {
                myText.text = text + "_";
            }
            else {
                myText.text = text + " ";
            }

            //Input
            string inputStr = Input.inputString;
            foreach (char c in inputStr.ToCharArray()) {
                if (CharacterIsOkay(c)) { 
                    // Backspace works even at the limit; other characters past charLimit are
                    // dropped, e.g. limit 3 with text abc ignores d but backspace leaves ab.
                    if (text.Length < charLimit || c == '\b') {
                        if (c == '\b') {
                            if (text.Length > 0) {
                                //backspace
                                text = text.Substring(0, text.Length - 1);
                            }
                        }
                        else {
                            text += c;
                        }
                    }
                }
            }
        }
        else {
            myText.text = text + " ";
        }

        if(characterCount != null) {
            // Shows used over limit, e.g. 12/300.
            characterCount.text = "" + text.Length + "/" + charLimit.ToString();
        }

    }

    bool CharacterIsOkay(char c) {


        // Accepts every character, so the filter at the call site passes all input.
        return true;
    }

    public void Reset() {
        text = "";
    }
}
