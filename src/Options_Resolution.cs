/*
 * Lets the player choose a screen resolution and display mode, kept in PlayerPrefs as ResX, ResY
 * and Display (0 fullscreen, 1 windowed, 2 borderless). On start, only the copy under fgm.inst
 * runs DoStart. DoStart seeds missing prefs, applies the saved settings over the next frames,
 * writes them back and fills the dropdowns through RefreshOptions. Update shows the dropdowns only
 * on the title menu or world map, and static labels elsewhere. Apply runs RefreshScreen, which
 * reads the dropdowns, changes the screen under a black overlay, saves the prefs and rebuilds
 * screen-dependent objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class Options_Resolution : MonoBehaviour, NotifyOnSceneLoad {

	public Dropdown editRes;
	public TextMesh staticRes;

	public Dropdown editDisplay;
	public TextMesh staticDisplay;

	public menuButton applyButton;

    /// <summary>
    /// Dropdown indices last applied or loaded, written by RefreshScreen and RefreshOptions.
    /// </summary>
    private int prevResValue = -1;
    private int prevDispValue = -1;

    private void PrintPrefs() {
        Debug.Log("ResX " + PlayerPrefs.GetInt("ResX", -1));
        Debug.Log("ResY " + PlayerPrefs.GetInt("ResY", -1));
        Debug.Log("Display " + PlayerPrefs.GetInt("Display", -1));
    }

	void Update () {
        Debug.Log(".......");
        PrintPrefs();
        Debug.Log(",,,,,,,");
		// Editable only where TitleMenu is active or a world map avatar exists; elsewhere the
		// read-only texts show instead.
		bool title = TitleMenu.Active();
		if (title || worldMapAvatar.inst != null) {
			editRes.gameObject.SetActive(true);
			editDisplay.gameObject.SetActive(true);
			staticDisplay.gameObject.SetActive(false);
			staticRes.gameObject.SetActive(false);
		} else {
			editRes.gameObject.SetActive(false);
			editDisplay.gameObject.SetActive(false);
			staticDisplay.gameObject.SetActive(true);
			staticRes.gameObject.SetActive(true);
		}
		if (editRes.gameObject.activeInHierarchy) {
			applyButton.gameObject.SetActive(true);
			// Apply is shown and checked only while the resolution dropdown is visible.
			if (applyButton.ClickOff()) {
                StartCoroutine(RefreshScreen());
            }
		} else {
			applyButton.gameObject.SetActive(false);
		}
        // A click-off on the options menu's shadow closes both dropdown lists.
        if (OptionsMenu.inst.shadow.GetComponent<menuButton>().ClickOff()) {
            editDisplay.Hide();
            editRes.Hide();
        }
	}

    public void OnSceneLoad() { }

    public static Options_Resolution inst;
    void Awake() {
        // The first instance keeps inst; later ones leave it alone but still run Start.
        if (inst != null && inst != this) {
            return;
        }
        inst = this;
    }

    #region New Stuff
	void Start() {
        // Only the copy under the root that is fgm.inst registers for scene loads and applies
        // settings, so other copies of the menu do not repeat it.
        if (transform.root.GetComponent<fgm>() == fgm.inst) {
            loadingScreen.AddRecipient(this);
            StartCoroutine(DoStart(false, true));
        }
    }
        private IEnumerator DoStart(bool reassign = true, bool fullScreenMode = true) {
            int resX = PlayerPrefs.GetInt("ResX", -1);
            int resY = PlayerPrefs.GetInt("ResY", -1);
            int disp = PlayerPrefs.GetInt("Display", -1);
            // If any pref is missing, all three are seeded from the current window size and
            // Display 0, so later steps always find values.
            if (resX < 0 || resY < 0 || disp < 0) {
                PlayerPrefs.SetInt("ResX", Screen.width);
                PlayerPrefs.SetInt("ResY", Screen.height);
                PlayerPrefs.SetInt("Display", 0);
            }

            Debug.Log("FIRST THERE WAS...");
            PrintPrefs();

            // This is necessary bc calling RefreshOptions in a single frame from awake (which is necessary to script the Options_Resolution paradigm) changes the Screen.height and Screen.width without updating them
            yield return 1;
            // Start passes true for fullScreenMode, so the saved display mode is applied along
            // with the resolution.
            AssignFromPrefs(fullScreenMode);

            yield return 1;
            Debug.Log("THEN THERE WAS...");
            PrintPrefs();
            // Writes back the values read before seeding. On a first run these are -1, and
            // AssignToPrefs then falls back to the monitor's current resolution and mode.
            AssignToPrefs(resX, resY, disp);
            Debug.Log("THEN...");
            PrintPrefs();

            yield return 1; 
            RefreshOptions();
            Debug.Log("FINALLY...");
            PrintPrefs();
        }

    public IEnumerator RefreshScreen() {

        // Overlay black
        loadingScreen.inst.Overlay(true);
        yield return new WaitForSeconds(0.15f);
        prevResValue = editRes.value;
        prevDispValue = editDisplay.value;

        // The option text is split on x; for example, 1920x1080 gives 1920 and 1080 for
        // SetResolution. Text without an x leaves the resolution alone and changes only the mode.
        string res = editRes.options[editRes.value].text;
        string[] rr = res.Split('x');

        string disp = editDisplay.options[editDisplay.value].text;
        // Fullscreen maps to ExclusiveFullScreen, Windowed to Windowed and Borderless to
        // MaximizedWindow; any other text keeps ExclusiveFullScreen.
        FullScreenMode fsm = FullScreenMode.ExclusiveFullScreen;
        if (disp == "Fullscreen") {
            fsm = FullScreenMode.ExclusiveFullScreen;
        } else if (disp == "Windowed") {
            fsm = FullScreenMode.Windowed;
        } else if (disp == "Borderless") {
            fsm = FullScreenMode.MaximizedWindow;
        }

        Screen.fullScreenMode = fsm;
        int w = Screen.currentResolution.width;
        int h = Screen.currentResolution.height;
    
        if (rr != null && rr.Length > 1) {
            w = parseHelper.ParseInt(rr[0]);
            h = parseHelper.ParseInt(rr[1]);
            Screen.SetResolution(w, h, fsm);
        }

        // Recreate menus
        yield return new WaitForSeconds(0.4f);

        yield return new WaitForEndOfFrame();
        yield return 1;
        // Prefs are saved only after the resolution change has had time to take effect, with
        // Display storing the dropdown index.
        AssignToPrefs(w, h, editDisplay.value);
        yield return 1;
        yield return 1;

        // Screen-fitted objects and the fgm are rebuilt at the new size before the overlay is
        // lifted. The overlay is removed only if a loading screen instance still exists.
        fitWithScreen.AllAutoAdjustToResChange();
        fgm.RecreateFGM();
        if (loadingScreen.inst != null) {
            loadingScreen.inst.Overlay(false);
        }
    }

	public void RefreshOptions() {
		editRes.options = new List<Dropdown.OptionData>();

		editRes.options.Clear();

        Resolution[] resolutions = Screen.resolutions;
        Debug.Log("Grabbing resolutions...");
		int resX = PlayerPrefs.GetInt("ResX", -1);
		int resY = PlayerPrefs.GetInt("ResY", -1);

        if (resX == -1 || resY == -1) {
            resX = Screen.width;
            resY = Screen.height;
        }

		bool setRes = false;
        List<string> seen = new List<string>();
		for (int i = 0; i < resolutions.Length; i++) {

			Debug.Log(resolutions[i]);
			string tag = string.Empty + resolutions[i].width + "x" + resolutions[i].height;
            // Resolutions that differ only in refresh rate give the same tag, so only the first is
            // listed. Because seen mirrors the option list, seen.Count - 1 is the index just
            // added.
            if (seen.Contains(tag)) {
                continue;
            }
            seen.Add(tag);
			editRes.options.Add(new Dropdown.OptionData(tag));

			// The first listed entry matching the saved size becomes the selection.
			if (!setRes && resX == resolutions[i].width && resY == resolutions[i].height) {
				Debug.Log("Res found! ResX " + resX + " and res x" + resolutions[i].width + " and ResY " + resY + " and res y" + resolutions[i].height);
				editRes.value = seen.Count - 1;
				editRes.captionText.text = string.Empty+resolutions[i].width+"x"+resolutions[i].height;
				setRes = true;
			}
		}
        // A saved size the monitor does not list is appended as its own option and selected; for
        // example, 1000x700 goes after the listed ones.
        if (!setRes) {
            string tag = string.Empty + resX + "x" + resY;
            seen.Add(tag);
            editRes.options.Add(new Dropdown.OptionData(tag));
            editRes.value = seen.Count-1;
            editRes.captionText.text = tag;
        }
		editDisplay.options = new List<Dropdown.OptionData>();
		editDisplay.options.Clear();
		editDisplay.options.Add(new Dropdown.OptionData("Fullscreen"));
		editDisplay.options.Add(new Dropdown.OptionData("Windowed"));
		editDisplay.options.Add(new Dropdown.OptionData("Borderless"));
		int disp = PlayerPrefs.GetInt("Display", -1);
		// With no saved Display, the current mode picks the index: FullScreenWindow shows as
		// Borderless and any unlisted mode as Fullscreen.
		if (disp < 0) {
            switch (Screen.fullScreenMode) {
                case FullScreenMode.ExclusiveFullScreen:
                    editDisplay.value = 0;
                    editDisplay.captionText.text = "Fullscreen";
                    break;
                case FullScreenMode.Windowed:
                    editDisplay.value = 1;
                    editDisplay.captionText.text = "Windowed";
                    break;
                case FullScreenMode.FullScreenWindow:
                    editDisplay.value = 2;
                    editDisplay.captionText.text = "Borderless";
                    break;
                default:
                    editDisplay.value = 0;
                    editDisplay.captionText.text = "Fullscreen";
                    break;
            }
		} else {
			// A saved index outside 0 to 2 sets the value but leaves the caption as it was.
			editDisplay.value = disp;
			switch (disp) {
				case 0:
					editDisplay.captionText.text = "Fullscreen";
					break;
				case 1:
					editDisplay.captionText.text = "Windowed";
					break;
				case 2:
					editDisplay.captionText.text = "Borderless";
					break;
			}
		}

        prevDispValue = editDisplay.value;
        prevResValue = editRes.value;
	}
    /// <summary>
    /// Applies the display mode only when Display is saved and doFullScreenMode is true. The
    /// resolution is applied only when both sizes are positive, in ExclusiveFullScreen if no mode
    /// was chosen. Display values other than 0 to 2 also keep ExclusiveFullScreen.
    /// </summary>
    public void AssignFromPrefs(bool doFullScreenMode = true) {
        int resX = PlayerPrefs.GetInt("ResX", -1);
        int resY = PlayerPrefs.GetInt("ResY", -1);
        int disp = PlayerPrefs.GetInt("Display", -1);
        FullScreenMode fsm = FullScreenMode.ExclusiveFullScreen;
        if (disp != -1 && doFullScreenMode) {
            if (disp == 0) {
                fsm = FullScreenMode.ExclusiveFullScreen;
            } else if (disp == 1) {
                fsm = FullScreenMode.Windowed;
            } else if (disp == 2) {
                fsm = FullScreenMode.FullScreenWindow;
            }
            Screen.fullScreenMode = fsm;
        }
        if (resX > 0 && resY > 0) {
            int w = resX;
            int h = resY;
            Screen.SetResolution(w, h, fsm);
        }
    }
    /// <summary>
    /// Non-positive sizes fall back to the monitor's current resolution, and a negative display
    /// falls back to the index of the current mode. An unlisted mode is stored as 0 and also
    /// switches the screen to ExclusiveFullScreen. Example: AssignToPrefs(1280, 720, -1) in
    /// windowed mode stores 1280, 720 and 1. The prefs are then saved at once.
    /// </summary>
    public void AssignToPrefs(int w = -1, int h = -1, int display = -1) {
        int resX = Screen.currentResolution.width;
        int resY = Screen.currentResolution.height;
        if (w > 0) { resX = w; }
        if (h > 0) { resY = h; }

        int disp = 0;
        if (display >= 0) {
            disp = display;
        } else {
            switch (Screen.fullScreenMode) {
                case FullScreenMode.ExclusiveFullScreen:
                    disp = 0;
                    break;
                case FullScreenMode.Windowed:
                    disp = 1;
                    break;
                case FullScreenMode.FullScreenWindow:
                    disp = 2;
                    break;
                default:
                    disp = 0;
                    Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                    break;
            }
        }

        PlayerPrefs.SetInt("ResX", resX);
        PlayerPrefs.SetInt("ResY", resY);
        PlayerPrefs.SetInt("Display", disp);

        PlayerPrefs.Save();
    }
    #endregion
}
