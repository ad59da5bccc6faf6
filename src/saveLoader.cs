/*
 * Shows one numbered save slot as a text label with the hero drawn by a child manDrawer. The slot
 * reloads its file on Start or whenever Load is called. An empty slot reads NEW GAME and moves to
 * x 0; a filled slot shows the hero's last name and completion and moves to x 5. While flashing is
 * set, the renderer blinks.
 */
using UnityEngine;

public class saveLoader : MonoBehaviour {
    public int saveNum;
    public save currentSave;
    TextMesh name;
    TextMesh percent;

    manDrawer m;
    string path;

    float timer = 0.1f;
    public bool flashing = false;
	// Use this for initialization
	void Awake()
    {
        // saveNum is read here in Awake, so it must be set before the object wakes. For example,
        // slot 2 gives save2.xml.
        path = "save"+saveNum + ".xml";
        name = GetComponent<TextMesh>();
        percent = transform.Find("percent").GetComponent<TextMesh>();
        m = GetComponentInChildren<manDrawer>();
    }

	void Start () {
        Load();
	}
    public void Load()
    {
        // The old drawing is cleared first, so a slot that has just been emptied shows no hero.
        m.Destruct();
        if (saveLoad.Exists(path)) {
            currentSave = saveLoad.ReadXML(path);
        }
        else
        {
            currentSave = null;
        }
        if (currentSave == null)
        {
            name.text = "NEW GAME";
            name.anchor = TextAnchor.UpperCenter;
            transform.position = new Vector3(0, transform.position.y, transform.position.z);
            percent.text = string.Empty;
        }
        else {
            name.text = currentSave.hero.lastName.ToUpper();
            percent.text = currentSave.percentDone + "% COMPLETE";
            m.SetMan(currentSave.hero);
            name.anchor = TextAnchor.MiddleCenter;
            transform.position = new Vector3(5, transform.position.y, transform.position.z);
        }
    }

   
	void Update () {
        if (flashing)
        {
            // The timer counts down from 0.1. The renderer is hidden below 0.05 and the timer
            // resets below zero, giving a blink cycle of about 0.1 s.
            timer -= unit.dt();
            if (timer < 0.05f)
            {
                GetComponent<Renderer>().enabled = false;
            }
            else
            {
                GetComponent<Renderer>().enabled = true;
            }
            if (timer < 0f)
            {
                timer = 0.1f;
            }
        }
	}
}
