/*
 * A menu that lays out saved challenges as a horizontal row of cards behind a new-challenge
 * button. Refresh reads the challenges, reuses existing cards by name, spawns missing ones and
 * glides everything into slots. Update handles typing a new name, clicking cards to edit, play or
 * delete, and edge-scrolling the row when it is wide. LateUpdate writes the unrounded scroll
 * position to the transform. Delete and MakeNewChallenge stop every coroutine and restart Refresh
 * to rebuild the row.
 */
using UnityEngine;
using System.Collections;

public class challengeScreen : MonoBehaviour {

    public GameObject newChallengeButton;
    TextMesh newGameName;
    SpriteRenderer newGameHighlight;
    public GameObject challengeCardPrefab;
    /// <summary>
    /// Holds the name of the challenge just created. Refresh passes whether it is empty to
    /// AllChallenges. Awake clears it on each entry to the screen.
    /// </summary>
    public static string lastMade = string.Empty;
    public AudioClip deleteSound;
    public AudioClip newGameSound;
    public AudioClip loadSound;
    public AudioClip loadSound2;
    challengeCard[] cards;
    bool makingNewGame = false;
    /// <summary>
    /// Spacing between card slots along x.
    /// </summary>
    Vector2 disp = new Vector2(128, 0);
    /// <summary>
    /// Half the row width, set by Refresh and used as the scroll bound.
    /// </summary>
    float edge = 0;
    /// <summary>
    /// Unrounded row position that scrolling accumulates into. LateUpdate passes it through
    /// tools.RoundVector.
    /// </summary>
    Vector2 truePos;
    public menuButton challengePath;
    float overrideZ;
    string[] mapNames = { "nochwood", "cottage", "boulder", "hilt", "underforest 01", "underforest 02" };

    void Awake() {
        lastMade = string.Empty;
    }
    void Start() {
        challengePath.texts[0].text = flamChallengeLoader.dataPath;
        newGameName = newChallengeButton.GetComponentInChildren<TextMesh>();
        newGameHighlight = newChallengeButton.transform.Find("highlight").GetComponent<SpriteRenderer>();
        truePos = transform.position;
        overrideZ = transform.position.z;
        // StartCoroutine runs Refresh up to its first yield right away, so cards is assigned
        // before the first Update reads it.
        StartCoroutine(Refresh());
    }

    void Update() {
        Vector2 mousePos = UnityEngine.Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        if (challengePath.ClickOff()) {
            tools.OpenInFileExplorer(flamChallengeLoader.dataPath);
        }
        if (!makingNewGame) {
            newGameName.text = "NEW CHALLENGE";
            newGameHighlight.enabled = false;
            if (newChallengeButton.GetComponent<Collider2D>().OverlapPoint(mousePos)) {
                newGameHighlight.enabled = true;
                if (FInput.GetMouseButtonDown(0)) {
                    makingNewGame = true;
                    StartCoroutine(WriteNewGameName());
                }
            }
            else {
                newGameHighlight.enabled = false;
            }
        }
        // A click on a card's edit collider opens the editor. A click on the card itself opens the
        // player. Otherwise a card reporting ReadyToDelete is deleted.
        if (FInput.GetMouseButtonDown(0)) {
            for (int i = 0; i < cards.Length; i++) {
                if (cards[i].edit.GetComponent<Collider2D>().OverlapPoint(mousePos)) {
                    StartCoroutine(Flicker(cards[i]));
                    LoadChallengeEdit(cards[i].currentChallenge);
                }
                if (cards[i].MouseOver()) {
                    StartCoroutine(Flicker(cards[i]));
                    LoadChallengePlay(cards[i].currentChallenge);
                }
                else if (cards[i].ReadyToDelete()) {
                    Delete(cards[i]);
                }
            }
        }
        // World x of the screen's right edge. The row scrolls only when its half-width exceeds 70%
        // of this, and both sides of the condition test the same thing.
        float rightEdge = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        if (-edge < -rightEdge * 0.7f || edge > rightEdge * 0.7f) {
            Debug.Log("o");
            if (mousePos.x > rightEdge * 0.7f) {
                // The scroll speed grows with how far the mouse is past the 70% mark. For example,
                // with rightEdge 480 and the mouse at 400, it moves 64*7 units per second.
                truePos += new Vector2(-Mathf.Abs((mousePos.x - rightEdge * 0.7f)), 0) * Time.deltaTime * 7;
            }
            else if (mousePos.x < -rightEdge * 0.7f) {
                truePos += new Vector2(Mathf.Abs((mousePos.x + rightEdge * 0.7f)), 0) * Time.deltaTime * 7;
            }
            // These clamps keep the row's ends from being pulled inside the 70% boundaries.
            if (truePos.x + edge < rightEdge * 0.7f) {
                truePos = new Vector2(-edge + rightEdge * 0.7f, truePos.y);
            }
            else if (truePos.x - edge > -rightEdge * 0.7f) {
                truePos = new Vector2(edge - rightEdge * 0.7f, truePos.y);
            }
        }
    }

    void LateUpdate() {
        transform.position = tools.RoundVector(truePos, overrideZ);
    }

    /// <summary>
    /// LoadChallengeEdit and LoadChallengePlay differ only in the scene loaded. Each stores the
    /// challenge in fgm and fades this source out over 0.65s.
    /// </summary>
    public void LoadChallengeEdit(flamChallenge gs) {
        GetComponent<AudioSource>().PlayOneShot(loadSound);
        GetComponent<AudioSource>().PlayOneShot(loadSound2);
        fgm.LoadChallenge(gs);
        StartCoroutine(tools.FadeOutAudio(GetComponent<AudioSource>(), 0.65f));
        loadingScreen.LoadLevel(-1, "challengeEditor", 0, false, true);
    }
    public void LoadChallengePlay(flamChallenge gs) {
        GetComponent<AudioSource>().PlayOneShot(loadSound);
        GetComponent<AudioSource>().PlayOneShot(loadSound2);
        fgm.LoadChallenge(gs);
        StartCoroutine(tools.FadeOutAudio(GetComponent<AudioSource>(), 0.65f));
        loadingScreen.LoadLevel(-1, "challengePlayer", 0, false, true);
    }

    public void Delete(challengeCard sc) {
        soundPlayer.PlayClip(deleteSound);
        makingNewGame = false;
        newGameName.text = "NEW GAME";
        flamChallengeLoader.Delete(sc.currentChallenge);
        Destroy(sc.gameObject);
        // Stopping all coroutines also ends any running Flicker, text entry or earlier Refresh
        // before the row is rebuilt.
        StopAllCoroutines();
        StartCoroutine(Refresh());
    }

    /// <summary>
    /// Runs once per frame while makingNewGame is true. It edits s from Input.inputString, and
    /// Enter or Return commits the name. The Menu button cancels the entry.
    /// </summary>
    IEnumerator WriteNewGameName(bool chapter2=false) {
        string s = string.Empty;
        float time = 1.0f;
        bool backspace = false;

        while (makingNewGame) {

            newGameName.text = s;
            if (Input.GetButtonDown("Menu")) {
                makingNewGame = false;
                newGameName.text = "NEW GAME";
                yield break;
            }
            char[] letters = Input.inputString.ToCharArray();
            for (int i = 0; i < letters.Length; i++) {
                if (letters[i] == '\b' && s.Length > 0) {
                    s = s.Substring(0, s.Length - 1);
                }
                else if (char.IsLetter(letters[i]) || letters[i] == ' ' || char.IsNumber(letters[i])) {
                    // A character is appended only while the name has 19 or fewer characters,
                    // capping it at 20. Once full, the rest of that frame's input is ignored.
                    if (s.Length <= 19) {
                        s += letters[i];
                    }
                    else {
                        break;
                    }
                }
                if (letters[i] == "\n"[0] || letters[i] == "\r"[0] || backspace) {
                    bool clear = true;
                    if (cards != null) {
                        for (int j = 0; j < cards.Length; j++) {
                            // Names are compared case-insensitively. If a card already uses the
                            // name, the entry stays open.
                            if (cards[j].currentChallenge.challengeName.ToLower() == s.ToLower()) {
                                clear = false;
                            }
                        }
                    }
                    if (clear) {
                        makingNewGame = false;
                        newGameName.text = "NEW GAME";
                        MakeNewChallenge(s);
                    }
                }
            }
            time -= Time.deltaTime;
            if (time < 0) {
                time = 1f;
            }
            // time cycles from 1 down to 0, and the cursor bar shows during the lower half of each
            // second.
            if (time < 0.5f) {
                newGameName.text = s + '|';
            }
            yield return true;
        }
    }

    public void MakeNewChallenge(string s) {
        soundPlayer.PlayClip(newGameSound);
        makingNewGame = false;
        newGameName.text = "NEW GAME";
        flamChallenge game = new flamChallenge(s);
        // Seeds Unity's random generator with the current millisecond (0–999) before picking a map
        // from mapNames.
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
        game.mapName = mapNames[UnityEngine.Random.Range(0, mapNames.Length)];
        // The file is named after the challenge, so Delete can find it again from challengeName.
        flamChallengeLoader.Save(game, game.challengeName);
        lastMade = s;
        StopAllCoroutines();
        StartCoroutine(Refresh());
    }

    /// <summary>
    /// Loops until stopped, hiding the card for about 0.07s of every 0.15s cycle. Only
    /// StopAllCoroutines or leaving the scene ends it.
    /// </summary>
    IEnumerator Flicker(challengeCard sc) {
        float time = 0.15f;
        while (true) {
            time -= Time.deltaTime;
            if (time < 0.07f) {
                sc.gameObject.SetActive(false);
            }
            else {
                sc.gameObject.SetActive(true);
            }
            if (time < 0) {
                time = 0.15f;
            }
            yield return true;
        }
    }

    public IEnumerator Refresh() {
        flamChallenge[] gs = flamChallengeLoader.AllChallenges(lastMade == string.Empty);

        Vector2 ngTruePos;
        // On the first refresh the new-challenge button starts at local x 600 and slides in. Later
        // refreshes start it from where it is.
        if (cards == null) {
            ngTruePos = new Vector2(600, 0);
        }
        else {
            ngTruePos = newChallengeButton.transform.localPosition;
        }

        challengeCard[] oldCards = cards;
        cards = new challengeCard[gs.Length];

        // Example: with 4 challenges, left is (-256,0) and edge is 256. The cards target -128, 0,
        // 128 and 256, and the button takes the slot at left.
        Vector2 left = Vector2.zero - disp * (float)gs.Length / 2;
        edge = -left.x;
        Vector2[] truePoses = new Vector2[gs.Length];
        Vector2[] targs = new Vector2[gs.Length];
        for (int i = 0; i < gs.Length; i++) {
            Debug.Log("wqew " + i);
            challengeCard sc = null;
            if (oldCards != null) {
                for (int j = 0; j < oldCards.Length; j++) {
                    if (oldCards[j] != null) {
                        // A card is reused when its name matches exactly, so it glides from its
                        // current spot instead of popping in.
                        if (oldCards[j].currentChallenge.challengeName == gs[i].challengeName) {
                            sc = oldCards[j];
                            break;
                        }
                    }
                }
            }
            if (sc != null) {
                truePoses[i] = sc.transform.localPosition;
                targs[i] = left + (disp * (1+i));
                cards[i] = sc;
                cards[i].transform.parent = transform;
                cards[i].SetSave(gs[i]);
            }
            else {
                // New cards start far to the right of the button. With the button at 600, card 0
                // starts at 984.
                truePoses[i] = ngTruePos + disp * 3 * (1 + i);
                targs[i] = left + (disp * (1 + i));
                cards[i] = (Instantiate(challengeCardPrefab) as GameObject).GetComponent<challengeCard>();
                cards[i].transform.parent = transform;
                cards[i].SetSave(gs[i]);
            }
        }
        float rate = 5f;
        bool ready = false;
        // Lerps every element at rate 5 each frame. The loop ends only when every position written
        // through RoundVector equals its target exactly.
        while (!ready) {
            ready = true;
            ngTruePos = Vector2.Lerp(ngTruePos, left, rate * Time.deltaTime);
            newChallengeButton.transform.localPosition = tools.RoundVector(ngTruePos,-49f);
            if ((Vector2)newChallengeButton.transform.localPosition != left) {
                ready = false;
            }
            for (int i = 0; i < gs.Length; i++) {
                truePoses[i] = Vector2.Lerp(truePoses[i], targs[i], rate * Time.deltaTime);
                if (i < cards.Length && i < truePoses.Length) {
                    cards[i].transform.localPosition = tools.RoundVector(truePoses[i],-80f + ((float)i)*3f);
                    if ((Vector2)cards[i].transform.localPosition != targs[i]) {
                        ready = false;
                    }
                }
            }
            yield return true;
        }
    }

}
