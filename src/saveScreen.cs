/*
 * Runs the save selection screen. It has a row of saveCard objects built from
 * gameSaveLoader.AllSaves, a new game button that turns into a typed name field, and chapter 2 and
 * 3 buttons that start from preset saves. Refresh rebuilds the card array, reusing cards whose
 * save name still appears and creating the rest, then slides the cards and the new game button
 * toward evenly spaced targets. A click loads a card, or deletes or copies it once armed, and
 * deleting or copying refreshes the row. Update writes truePos to scroll a wide row sideways, and
 * LateUpdate rounds truePos into the transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class saveScreen : MonoBehaviour {
    public GameObject newGameButton;
    private TextMesh newGameName;

    private SpriteRenderer newGameHighlight;

    public GameObject saveCardPrefab;

    /// <summary>
    /// Spacing between neighbouring cards. With 4 saves the row starts at -256, the new game button
    /// goes there, and the cards sit at -128, 0, 128 and 256.
    /// </summary>
    private Vector2 disp = new Vector2(128, 0);

    private saveCard[] cards;

    public AudioClip deleteSound, newGameSound, loadSound, loadSound2;

    /// <summary>
    /// Name of the save most recently made on this screen. When it is empty, Refresh passes true to
    /// AllSaves. Awake clears it each time the screen loads.
    /// </summary>
    public static string lastMade = string.Empty;

    bool makingNewGame = false;

    /// <summary>
    /// Half the row's width, set by Refresh and used by the scrolling in Update.
    /// </summary>
    float edge;

    /// <summary>
    /// Unrounded scroll position. LateUpdate snaps the transform to it.
    /// </summary>
    Vector2 truePos;

    public menuButton chapter2Button, chapter3Button;

    void Awake()
    {
        saveScreen.lastMade = string.Empty;
    }

    void Start() {
        newGameName = newGameButton.GetComponentInChildren<TextMesh>();
        newGameHighlight = newGameButton.transform.Find("highlight").GetComponent<SpriteRenderer>();
        truePos = transform.position;
        StartCoroutine(Refresh());
    }

    void Update() {

        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        // While a name is being typed, the buttons are not polled, which leaves the label to the
        // typing coroutine.
        if (!makingNewGame)
        {
            newGameName.text = "NEW GAME";
            newGameHighlight.enabled = false;
            if (chapter2Button.MouseOver())
            {
                if (FInput.GetMouseButtonDown(0))
                {
                    makingNewGame = true;
                    soundPlayer.PlayFromResources("sounds/hit04", 1f, 1f);
                    StartCoroutine(WriteNewGameName(2));
                }
            } else if (chapter3Button.MouseOver()) {
                if (FInput.GetMouseButtonDown(0))
                {
                    makingNewGame = true;
                    soundPlayer.PlayFromResources("sounds/hit04", 1f, 1f);
                    StartCoroutine(WriteNewGameName(3));
                }
            }
            else if (newGameButton.GetComponent<Collider2D>().OverlapPoint(worldPoint))
            {
                newGameHighlight.enabled = true;
                if (FInput.GetMouseButtonDown(0))
                {
                    makingNewGame = true;
                    StartCoroutine(WriteNewGameName());
                }
            }
            else
            {
                newGameHighlight.enabled = false;
            }
        }

        // Copy breaks out of the loop because Refresh runs up to its first yield at once and has
        // already replaced the cards array.
        if (FInput.GetMouseButtonDown(0)) {
            for (int i = 0; i < cards.Length; i++) {
                if (cards[i].MouseOver()) {
                    // The card keeps blinking through Flicker while the level load begins.
                    StartCoroutine(Flicker(cards[i]));
                    LoadSave(cards[i].currentSave);
                }
                else if (cards[i].ReadyToDelete()) {
                    Delete(cards[i]);
                }
                else if (cards[i].ReadyToCopy()) {
                    Copy(cards[i]);
                    cards[i].Copied();
                    break;
                }
            }
        }
        
        // right is the world x of the screen's right edge. Both parts of the test reduce to edge
        // being more than 70% of right, so a narrow row never scrolls.
        float right =  Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        if (-edge < -right * .7f || edge > right * .7f) {

            Debug.Log("o");
            // A pointer past the 70% margin pushes the row the other way at 7 times the overshoot
            // per second. For example, with right 200 and the pointer at 160, the overshoot is 20
            // and the row moves left 140 units per second.
            if (worldPoint.x > right * .7f)
            {
                truePos += new Vector2(-Mathf.Abs(worldPoint.x - right * .7f), 0) * Time.deltaTime * 7f;
            }
            else if (worldPoint.x < -right * .7f) {
                truePos += new Vector2(Mathf.Abs(worldPoint.x + right * .7f), 0) * Time.deltaTime * 7f;
            }

            // Clamps truePos so the row's right end stays at or beyond +70% of right and its left
            // end at or beyond -70%.
            if (truePos.x + edge < right * 0.7f) {
                truePos = new Vector2(-edge + right*0.7f, truePos.y);
            } else if (truePos.x - edge > -right * 0.7f) {
                truePos = new Vector2(edge - right*0.7f, truePos.y);
            }
        }
    }

    void LateUpdate() {
        transform.position = tools.RoundVector(truePos);
    }

    public void LoadSave(gameSave gs) {
        GetComponent<AudioSource>().PlayOneShot(loadSound);
        GetComponent<AudioSource>().PlayOneShot(loadSound2);
        // fgm is given the save before its toIntro flag is read, which picks between the notice
        // scene and the map.
        fgm.LoadSave(gs);
        StartCoroutine(tools.FadeOutAudio(GetComponent<AudioSource>(), .65f));
        if (fgm.CurrentSave().toIntro)
        {
            loadingScreen.LoadLevel(-1, "developmentNotice", 0, false, false);
        }
        else
        {
            loadingScreen.LoadLevel(-1, "abbolMap", 0, true ,false);
        }
        
    }

    public void Delete(saveCard sc) {
        soundPlayer.PlayClip(deleteSound);
        // makingNewGame is cleared first because StopAllCoroutines below also ends any name being
        // typed.
        makingNewGame = false;
        newGameName.text = "NEW GAME";
       
        gameSaveLoader.Delete(sc.currentSave);
        Destroy(sc.gameObject);
        StopAllCoroutines();
        StartCoroutine(Refresh());
    }

    public void Copy(saveCard sc)
    {
        soundPlayer.PlayClip(deleteSound);
        makingNewGame = false;
        newGameName.text = "NEW GAME";
        gameSaveLoader.Copy(sc.currentSave);
        StopAllCoroutines();
        StartCoroutine(Refresh());
    }

    /// <summary>
    /// Edits the new game label one frame at a time from Input.inputString. The Menu button
    /// cancels, and Enter or Return confirms a name that no existing card uses, compared without
    /// case. Letters, digits and spaces are kept, up to 20 characters. When a twenty-first
    /// character arrives, the rest of that frame's input is dropped.
    /// </summary>
    IEnumerator WriteNewGameName(int chapter = 1) {
        string word = string.Empty;
        word = "";
        float timer = 1f;

        bool backspace = false;
        while (makingNewGame) {

            newGameName.text = word;
            if (Input.GetButtonDown("Menu")) {
                makingNewGame = false;
                newGameName.text = "NEW GAME";
                break;
            }

            char[] c = Input.inputString.ToCharArray();
            for (int i = 0; i < c.Length; i++) {
                if (c[i] == (char)8) { //8 is backspace
                    if (word.Length > 0)
                    {
                        word = word.Substring(0, word.Length - 1);
                    }
                } else if (char.IsLetter(c[i]) || c[i] == ' ' || char.IsNumber(c[i])) {
                    if (word.Length > 19)
                    {
                        break;
                    }
                    word += c[i];
                }

                // A name that matches an existing save is refused without any message, and typing
                // goes on.
                if (c[i] == "\n"[0] || c[i] == "\r"[0] || backspace) {
                    bool valid = true;
                    if (cards != null)
                    {
                        for (int k = 0; k < cards.Length; k++)
                        {
                            if (cards[k].currentSave.saveName.ToLower() == word.ToLower())
                            {
                                valid = false;
                            }
                        }
                    }
                    if (valid)
                    {
                        makingNewGame = false;
                        newGameName.text = "NEW GAME";
                        // MakeNewGame clears makingNewGame and stops all coroutines, so typing
                        // ends after this step.
                        MakeNewGame(word, chapter);
                    }
                }

                
            }

            // Cursor blink: the timer cycles down from 1 s, and a bar follows the text during the
            // last half second of each cycle.
            timer -= Time.deltaTime;
            if (timer < 0f) {
                timer = 1f;
            }
            if (timer < 0.5f) {
                newGameName.text = word + "|";
            }
            yield return true;
        }
        yield break;
    }

    /// <summary>
    /// Chapter 2 or 3 loads the preset resource saves/CH2 or saves/CH3 and renames it to s; chapter
    /// 1 builds a new gameSave. The save is written under its name, recorded in lastMade, then
    /// loaded.
    /// </summary>
    public void MakeNewGame(string s, int chapter = 1) {
        soundPlayer.PlayClip(newGameSound);
        makingNewGame = false;
        newGameName.text = "NEW GAME";
        gameSave gs;
        if (chapter > 1)
        {
            string saveName = string.Empty;
            switch (chapter)
            {
                case 2:
                    saveName += "CH2";
                    break;
                case 3:
                    saveName += "CH3";
                    break;
            }

            gs = gameSaveLoader.LoadFromResources("saves/" + saveName);
            gs.saveName = s;
        }
        else
        {
            gs = new gameSave(true, s);
        }
        gameSaveLoader.Save(gs, gs.saveName);
        saveScreen.lastMade = s;
        StopAllCoroutines();
        LoadSave(gs);
    }

    /// <summary>
    /// Blinks a card forever on a 0.15 s cycle, inactive for the last 0.07 s of each cycle. Only
    /// StopAllCoroutines or leaving the scene ends it.
    /// </summary>
    IEnumerator Flicker(saveCard sc) {
        float timer = 0.15f;

        while (true) {
            timer -= Time.deltaTime;
            if (timer < 0.07f) {
                sc.gameObject.SetActive(false);
            }
            else {
                sc.gameObject.SetActive(true);
            }
            if (timer < 0f) {
                timer = 0.15f;
            }
            yield return true;
        }
    }

    /// <summary>
    /// Builds the new card array and then animates it across frames. Reused cards slide from where
    /// they already are. New cards start three spacings per index to the right of the new game
    /// button. On the first build, with the button at 600, card 0 starts at 984 and card 1 at 1368.
    /// </summary>
    public IEnumerator Refresh() {
        gameSave[] gs = gameSaveLoader.AllSaves(saveScreen.lastMade == string.Empty);
        Vector2 ngTruePos;

        if (cards == null)
        {
            // On the first build there are no cards yet, so the new game button starts off to the
            // right at x 600 and slides in.
            ngTruePos = new Vector2(600, 0);
        }
        else {
            ngTruePos = newGameButton.transform.localPosition;
        }

        

        saveCard[] oldCards = cards;



        cards = new saveCard[gs.Length];
        Vector2 left = Vector2.zero - disp * (float)gs.Length / 2f;
        edge = -left.x;

        Vector2[] truePoses = new Vector2[gs.Length];
        Vector2[] targs = new Vector2[gs.Length];

        for (int i = 0; i < gs.Length; i++) {

            Debug.Log("wqew " + i);
            saveCard check = null;
            if (oldCards != null)
            {
                for (int k = 0; k < oldCards.Length; k++)
                {
                    if (oldCards[k] != null && oldCards[k].currentSave.saveName == gs[i].saveName)
                    {
                        check = oldCards[k];
                        break;
                    }
                }
            }

            if (check != null) //didn't have to refresh it
            {
                truePoses[i] = check.transform.localPosition;
                targs[i] = left + disp * (1 + i);
                cards[i] = check;
                cards[i].transform.parent = transform;
                cards[i].SetSave(gs[i]);
            }
            else //had to
            {
                truePoses[i] = ngTruePos + disp * 3 * (1 + i); //new game is the new save too and should animate from there
                targs[i] = left + disp * (1 + i);
                cards[i] = ((GameObject)Instantiate(saveCardPrefab)).GetComponent<saveCard>();
                cards[i].transform.parent = transform;
                cards[i].SetSave(gs[i]);
            }
            
        }

        float speed = 5f;
        bool donezo = false;
        // Each frame, the button and the cards move 5 times deltaTime of the way toward their
        // targets. The loop ends only when every rounded local position equals its target exactly.
        while (!donezo) {
            donezo = true;
            ngTruePos = Vector2.Lerp(ngTruePos, left, speed * Time.deltaTime);
            newGameButton.transform.localPosition = tools.RoundVector(ngTruePos, -49);
            if ((Vector2)newGameButton.transform.localPosition != left) {
                donezo = false;
            }
            int usedCards = 0;
            for (int i = 0; i < gs.Length; i++) {
                truePoses[i] = Vector2.Lerp(truePoses[i], targs[i], speed * Time.deltaTime);
                if (i < cards.Length && i < truePoses.Length) {
                    if (cards[i] == null) {
                        continue;
                    }
                    cards[i].transform.localPosition = tools.RoundVector(truePoses[usedCards], -80 + i * 3);
                    cards[i].shadow.transform.localPosition = new Vector3(-13, 18, 75f - i*3f);
                    if ((Vector2)cards[i].transform.localPosition != targs[i])
                    {
                        donezo = false;
                    }
                    usedCards++;
                    
                }
            }
            yield return true;
        }
        yield break;
    }
}
