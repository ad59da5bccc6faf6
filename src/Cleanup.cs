/*
 * Resets global game state when its object awakes. Unless the "CleanupFGM" preference is set to
 * something other than 1, it destroys the persistent fgm object and clears the static singletons.
 * It then recreates fgm from Resources if none exists and closes all menu and cutscene flags.
 * Start and Update then force fgm's object active every frame.
 */
using UnityEngine;

public class Cleanup : MonoBehaviour
{
    private void Awake()
    {
        Do();
    }
    public static void Do()
    {
        if (PlayerPrefs.GetInt("CleanupFGM", 1) == 1)
        {
            CleanFGM();
        }

        if (fgm.inst == null)
        {
            GameObject fgmo = tools.CreateFromResources("fgm");
            fgm.inst = fgmo.GetComponent<fgm>();
            fgmo.gameObject.SetActive(true);
        }

        EndMenus();
    }
	// Use this for initialization
	void Start ()
    {
        fgm.inst.gameObject.SetActive(true);
	}

    // Update is called once per frame
    void Update()
    {
        fgm.inst.gameObject.SetActive(true);
    }

    public static void CleanFGM()
    {
        if(fgm.inst != null)
        {
            Destroy(fgm.inst.gameObject);
            // Destroy only takes effect at frame end, so clearing inst is what lets Do create a
            // fresh fgm in the same call.
            fgm.inst = null;
        }
        fgm.inst = null;
        partyMenu.inst = null;
        TotemMenu.inst = null;
        systemMenu.inst = null;
        abilityPrefabs.inst = null;
        spriteRef.inst = null;
        loadingScreen.isLoading =false;
        soundPlayer.inst = null;
        dialogueScreen.inst = null;
        OptionsMenu.inst = null;
        player.inst = null;
        preparationsMenu.preparing = false;
        EndMenus();
    }

    public static void EndMenus()
    {
        dialogueScreen.doingCutscene = false;
        partyMenu.enabled = false;
        TotemMenu.active = false;
        systemMenu.active = false;
        OptionsMenu.active = false;
        FeedbackMenu.active = false;
        fgm.cutscene = false;
        NewPostBattleScreen.active = false;
    }
}
