/*
 * Runs the post-battle results screen: a camera slid in from an offset, up to seven member cards,
 * and three point bars. Go starts DoRtn on the instance that Update last stored in inst. DoRtn
 * fills the cards from spawnAllies.followers and pays the battle silver into the caravan. It then
 * plays each living member's experience gain and each point bar's fill in turn, and finally waits
 * for save, continue or restart. Save and continue both go through LeaveLevel; restart needs two
 * clicks. The static active flag drives the camera slide in Update and is cleared on scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NewPostBattleScreen : MonoBehaviour, NotifyOnSceneLoad {

    /// <summary>
    /// Assigned in Update, not Awake, so Go works only after this object has run Update at least
    /// once.
    /// </summary>
    public static NewPostBattleScreen inst;

    public Camera cam;
    public GameObject initialCard;
    private List<NewPostBattleCharCard> cards;
    private Vector3 initialCardPos;

    public readOut battleName;
    public ExperienceDisplay[] pointEarns;
    
    public menuButton saveButton;
    public menuButton continueButton;
    public menuButton restartButton;
    public TextMesh restart_subtitle;
    public TextMesh restartTitle;
    public TextMesh silverTex;

    public static bool active;



    /// <summary>
    /// The scale each point bar is drawn against, and the base of the coin sound's pitch curve.
    /// </summary>
    private static readonly int TOTAL_PTS_POSSIBLE = 100;
    /// <summary>
    /// Each 20 points filled into a bar grant one unit of that bar's caravan resource.
    /// </summary>
    private static readonly int PTS_PER_EARN = 20;

    void Awake() {
        cam.enabled = true;
        active = false;

        initialCard.gameObject.SetActive(false);
        initialCardPos = initialCard.transform.localPosition;
        cards = new List<NewPostBattleCharCard>();
        cards.Add(initialCard.GetComponent<NewPostBattleCharCard>());
        // Builds seven cards in total: the template plus six clones. Each clone sits 17 units
        // below the one before, so card 3 sits 51 units below the template. Every card starts
        // hidden until DoRtn fills it.
        for (int i = 1; i < 7; i++) {
            NewPostBattleCharCard clone = Instantiate(initialCard).GetComponent<NewPostBattleCharCard>();
            clone.transform.parent = initialCard.transform.parent;
            clone.transform.localPosition = initialCardPos + (new Vector3(0,-17,0)*i);
            cards.Add(clone);
            clone.gameObject.SetActive(false);
        }
    }

    void Start() {
        loadingScreen.AddRecipient(this);
        camHome = cam.transform.localPosition;
        // Home is the camera's scene position, and the hidden spot is 800 units to its left, where
        // the camera starts.
        camHide = camHome + new Vector3(-800, 0, 0);
        cam.transform.localPosition = camHide;
    }
    public void OnSceneLoad() {
        active = false;
        showingButtons = false;
        cam.transform.localPosition = camHide;
    }

    private Vector3 camHome;
    private Vector3 camHide;
    private bool showingButtons;
    /// <summary>
    /// Eases the camera each frame with a factor of deltaTime*12: toward home while active, 25
    /// units right of home once the buttons show, and back to the hidden spot otherwise.
    /// </summary>
    void Update() {

        inst = this;
        if (active) {
	        if (showingButtons) {
                cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, camHome + new Vector3(25, 0,0), Time.deltaTime*12);
            } else {
                cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, camHome, Time.deltaTime*12);
            }
        }
        else {
            cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, camHide, Time.deltaTime*12);
        }
    }

    /// <summary>
    /// Shows one battle result from start to finish. It loops until a button is chosen and then
    /// ends.
    /// </summary>
    public IEnumerator DoRtn() {

        saveButton          .gameObject.SetActive(false);
        continueButton      .gameObject.SetActive(false);
        restartButton       .gameObject.SetActive(false);

        this.restartTitle.text = "Restart";
        this.restart_subtitle.text = "battle";

        // All three bars and their Tex labels are reset to zero before the camera slides in.
        pointEarns[0].Set(0, TOTAL_PTS_POSSIBLE);
        pointEarns[1].Set(0, TOTAL_PTS_POSSIBLE);
        pointEarns[2].Set(0, TOTAL_PTS_POSSIBLE);
        pointEarns[0].transform.Find("Tex").GetComponent<TextMesh>().text = 0.ToString();
        pointEarns[1].transform.Find("Tex").GetComponent<TextMesh>().text = 0.ToString();
        pointEarns[2].transform.Find("Tex").GetComponent<TextMesh>().text = 0.ToString();
        yield return new WaitForSeconds(1.1f);

        // Cards past the follower count are hidden. The rest get the follower at the same index,
        // marked dead when spawnAllies reports it.
        for (int i = 0; i < cards.Count; i++) {
            if (cards[i] == null || spawnAllies.followers.Count <= i) {
                cards[i].SetMan(null);
            } else {
                cards[i].SetMan(spawnAllies.followers[i], !spawnAllies.inst.Dead(i));
            }
        }
        silverTex.text = manager.inst.silver.ToString();

        // Setting active here starts the camera slide in Update.
        active = true;
        yield return new WaitForSeconds(0.35f);

        battleName.SetText(mapInfo.inst.name.ToUpper());
        yield return new WaitForSeconds(0.15f);
        TotemMenu.Flash(this.silverTex.gameObject, true, new Vector3(20, 0, 0));
        // Silver is flashed on screen and then added to the caravan once.
        fgm.GetCaravan().Earn(manager.inst.silver);
        yield return new WaitForSeconds(0.05f);

        // Members are processed one at a time, each waiting for the previous card's animation to
        // finish. Dead members are skipped and gain no experience.
        for (int i = 0; i < spawnAllies.followers.Count && i < cards.Count; i++) {
            if (spawnAllies.inst.Dead(i)) {
                continue;
            }
            yield return StartCoroutine(cards[i].AddExperienceRtn(unit.allyExp));
        }

        // Indices 0, 1 and 2 of the scorer's result feed the blood, light and shadow bars, in that
        // order.
        int[] scores = PointScorer.inst.GetPoints(false);
        yield return StartCoroutine(AddPointsRtn(pointEarns[0], scores[0], "blood" ));
        yield return new WaitForSeconds(0.05f);     
        yield return StartCoroutine(AddPointsRtn(pointEarns[1], scores[1], "light" ));
        yield return new WaitForSeconds(0.05f);      
        yield return StartCoroutine(AddPointsRtn(pointEarns[2], scores[2], "shadow" ));
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.25f);

        // Show buttons
        showingButtons = true;
        saveButton          .gameObject.SetActive(true);
        continueButton      .gameObject.SetActive(true);
        restartButton       .gameObject.SetActive(true);

        // Restart asks for confirmation. The first click turns the title into Sure?, and a second
        // restart click restarts. Any other mouse click resets the prompt to Restart battle.
        bool restartClickedOnce = false;

        while (true) {
            yield return 1;
            if (saveButton.ClickOn()) {
                StartCoroutine(tools.FlickerButton(saveButton));
                LeaveLevel(true);
                soundPlayer.PlayFromResources("sounds/equipWeapon", 1, 1);
                break;
            } else if (continueButton.ClickOn()) {
                StartCoroutine(tools.FlickerButton(continueButton));
                LeaveLevel(false);
                soundPlayer.PlayFromResources("sounds/equipWeapon", 1, 1);
                break;
            } else if (restartButton.ClickOn()) {
                if (restartClickedOnce) {
                    StartCoroutine(tools.FlickerButton(restartButton));
					// Restart undoes the battle's outcome: it marks a caravan defeat, clears the
					// battle reward and reverts points, then reloads the active scene.
					fgm.GetCaravan().Defeat();
				    fgm.ClearBattleReward();
                    fgm.RevertPoints();
                    loadingScreen.LoadLevel(-1, SceneManager.GetActiveScene().name, 0, true, false);
                    musicPlayer.FadeAllOut(1f);
                    soundPlayer.PlayFromResources("sounds/equipWeapon", 1, 1);
                    break;
                } else {
                    StartCoroutine(tools.FlickerButton(restartButton));
                    restartClickedOnce = true;
                    this.restartTitle.text = "Sure?";
                    this.restart_subtitle.text = string.Empty;
                    soundPlayer.PlayFromResources("sounds/equipKey", 1, 1);
                }
            } else {
                if (FInput.GetMouseButtonDown(0)) {
                    restartClickedOnce = false;
                    this.restartTitle.text = "Restart";
                    this.restart_subtitle.text = "battle";
                }
            }
        }
    }

    public static void Go() {
        inst.StartCoroutine(inst.DoRtn());
    }

    /// <summary>
    /// Unmarks every party member as newly acquired, then picks the destination. That is abbolMap
    /// with castle true and fast false, unless an active, enabled nextLevelOverride supplies all
    /// three values.
    /// </summary>
    private void LeaveLevel(bool save) {
        fgm.inst.justWon = true;

		string nextLevel = "abbolMap"; 
        bool castleBool = true;
        bool fast = false;
        foreach (partyMember pm in fgm.GetParty()) {
            pm.newlyAcquired = false;
        }
        if (nextLevelOverride.inst != null && nextLevelOverride.inst.isActiveAndEnabled) {
            nextLevel = nextLevelOverride.inst.nextLevelString;
            castleBool = nextLevelOverride.inst.castle;
            fast = nextLevelOverride.inst.fast;
        }

        // Rewards, progression changes and the caravan victory are applied before the save is
        // queued or the level is loaded.
        fgm.EarnBattleRewards();
        victoryProgression.IncorporateChanges();
        fgm.GetCaravan().Victory();

        if (save) {
            // Saving only sets a flag on fgm.inst; nothing is written here.
            fgm.inst.SAVE_QUEUED = true;
        }
        loadingScreen.LoadLevel(-1, nextLevel, 0, castleBool, fast);
        musicPlayer.FadeAllOut(1f);
    }

    /// <summary>
    /// Fills one bar at a rate that starts at 20 points per second and grows by 100 per second. A
    /// coin sound plays every 0.14 s, its pitch rising from 1 toward 4 as the total nears 100. The
    /// variable current counts points toward the next reward: at 20 it drops by 20 and the caravan
    /// resource named by pointType rises by one, at most once per frame. So 65 points grant three
    /// units and leave 5.
    /// </summary>
    public IEnumerator AddPointsRtn(ExperienceDisplay ed, int points, string pointType) {
		float current = 0;
        float totalPts = 0;
		float pointsLeft = points;
		float t = 0.07f;
		float change = 20;
		bool boop = false;
		while (pointsLeft > 0) {
			t -= Time.deltaTime;
			if (t < 0) {
				t += 0.14f;
				boop = true;
			}
			if (boop) {
				soundPlayer.PlayFromResources("sounds/otherCoin", 0.7f, 1f + 3f*(totalPts / TOTAL_PTS_POSSIBLE));
				boop = false;
			}
			yield return true;

			change += Time.deltaTime * 100;

			if (pointsLeft > change * Time.deltaTime) {
				current += change * Time.deltaTime;
                totalPts += change * Time.deltaTime;
				pointsLeft -= change * Time.deltaTime;
			} else {
				current += pointsLeft;
                totalPts += pointsLeft;
				pointsLeft = 0;
			}

			ed.Set(Mathf.RoundToInt(totalPts), TOTAL_PTS_POSSIBLE);

            ed.transform.Find("Tex").GetComponent<TextMesh>().text = Mathf.RoundToInt(totalPts).ToString();
			// Rounding once at the end keeps float drift from stopping just short of a threshold;
			// for example, 39.9999 becomes 40 and grants the second unit.
			if (pointsLeft == 0) {
                current = Mathf.Round(current);
            }

			if (current >= PTS_PER_EARN) {
                current -= PTS_PER_EARN;
                // Matched case-insensitively. Any other name grants nothing, but the bar still
                // flashes.
                switch (pointType.ToLower()) {
                    case "blood": fgm.GetCaravan().blood++; break;
                    case "light": fgm.GetCaravan().light++; break;
                    case "shadow": fgm.GetCaravan().shadow++; break;
                    default: break;
                }
				TotemMenu.Flash(ed.gameObject, true, new Vector3(20, 0, 0));
			}
		}
        ed.Set(Mathf.RoundToInt(totalPts), TOTAL_PTS_POSSIBLE);
        current = Mathf.RoundToInt(current);
	}

}
