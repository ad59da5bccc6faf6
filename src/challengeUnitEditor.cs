/*
 * Picks the unit type a new editor pin will get, cycling through a fixed list with wrap-around
 * buttons. Choosing "Basic Units" hands control to the basicUnitEditor panel. Any other entry
 * hides that panel and previews the first sprite of that special's mob. Export, called by
 * challengeEditor when a pin is placed, builds the challengeUnit for the current choice.
 */
using UnityEngine;

public class challengeUnitEditor : MonoBehaviour {
    public TextMesh typeText;
    public menuButton typeDec;
    public menuButton typeInc;
    /// <summary>
    /// Entries other than "Basic Units" are also resource names under challenges/specials, and each
    /// such prefab needs a newSpawner component.
    /// </summary>
    private string[] types = new string[] {
        "Basic Units",
        "Black Knight",
        "Stone Knight",
        "Black Mark",
        "Bazu",
        "Naawa"
    };

    public basicUnitEditor basics;

    public SpriteRenderer mobRenderer;

    public int index;

    public static challengeUnitEditor inst;
    bool fu = true;
    private void Awake () {
        inst = this;
    }

    public void FirstUpdate () {
        Vector2 botRight = uiCam.UICam ().ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0));
        // World point of the screen's bottom-right pixel.
        transform.position = botRight;

        fu = false;
    }

    // Update is called once per frame
    void Update () {
        if (fu) {
            FirstUpdate ();
        }
        bool change = false;
        // The label is set before clicks are handled, so it shows a new type one frame after the
        // click.
        typeText.text = types[index];
        if (typeDec.ClickOn ()) {
            index --;
            change = true;
            if (index < 0) {
                index = types.Length - 1;
            }
        }
        if (typeInc.ClickOn ()) {
            index ++;
            change = true;
            if (index >= types.Length) {
                index = 0;
            }
        }

        // Panel and preview change only on a click, not on the first frame.
        if (change) {
            switch (types[index]) {
                case ("Basic Units"):
                    mobRenderer.sprite = null;
                    basics.gameObject.SetActive (true);
                    return;
                default:
                    basics.gameObject.SetActive (false);
                    GameObject go = Resources.Load<GameObject> ("challenges/specials/" + types[index]);
                    newSpawner ns = go.GetComponent<newSpawner> ();
                    // Sprites load from mobs/ plus the spawner's mobStats name, and index 0 is
                    // used as the preview.
                    Sprite[] ss = Resources.LoadAll<Sprite> ("mobs/" + ns.mobStats.name);
                    mobRenderer.sprite = ss[0];
                    break;
            }
        }
    }

    //instance of various units for challenge battles
    public challengeUnit InstanceOfUnit () {
        challengeUnit cu = new challengeUnit ();
        return cu;
    }


    void BasicUnitUpdate () {
    }

    public challengeUnit Export () {
        switch (types[index]) {
            case ("Basic Units"):
                return basics.Export ();
            default:
                return ExportFromString (types[index]);
        }
    }

    /// <summary>
    /// Only team and mobName are filled, team from the prefab's newSpawner and mobName from the
    /// type string; other fields keep their defaults.
    /// </summary>
    public challengeUnit ExportFromString (string s) {
        GameObject go = Resources.Load<GameObject> ("challenges/specials/" + s);
        newSpawner ns = go.GetComponent<newSpawner> ();
        challengeUnit cu = new challengeUnit ();
        cu.team = ns.team;
        cu.mobName = s;
        return cu;
    }
}
