/*
 * Collects one match's data into a static BattleRecording and posts it as JSON to a remote store
 * under the player's ID. It also obtains that ID on first run and posts player feedback as a form.
 * UploadMatch sends whatever currentRecording holds, so StartMatch must have built it for the
 * current match; CreateID also calls StartMatch. Both JSON upload paths check NoAnalytics first.
 * They run as coroutines on fgm.inst because these methods are static.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Analytics : MonoBehaviour
{
    readonly static string feedbackUrl = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";
    readonly static string analyticsURL = "https://YOUR_PROJECT_ID.firebaseio.com/players";
    /// <summary>
    /// Shared by every caller: StartMatch replaces it and UploadMatch sends it.
    /// </summary>
    public static BattleRecording currentRecording;

    /// <summary>
    /// Single-field JSON shape, used both for the name CreateID sends and for parsing the reply.
    /// </summary>
    [System.Serializable] public class nnn
    {
        public string name = string.Empty;
    }

    [System.Serializable] public class BattleRecording
    {
        [System.Serializable] public class Death
        {
            public Vector2 location;
            public string name;
            public string attacker;
        }

        public string location;
        public partyMember[] drafted;
        public List<Death> deaths;
        public List<string> otherEvents;
        public bool loss = false;
        public int numTurns = 0; //how long the battle lasted
        public int redScore;
        public int blueScore;
        public int goldScore;
    }

    public static bool NoAnalytics()
    {
        // The default of 1 keeps analytics on until the "Analytics" preference is explicitly set
        // to 0.
        int noAnalytics = PlayerPrefs.GetInt("Analytics", 1);
        return noAnalytics == 0;
    }

    public static void StartMatch()
    {
        currentRecording = new BattleRecording();
        // Only drafted and otherEvents are filled here; the other fields keep their defaults until
        // set elsewhere.
        currentRecording.drafted = preparationsMenu.GetDraft();
        currentRecording.otherEvents = new List<string>();
    }

    public static void UploadMatch()
    {
        // With no stored ID, nothing follows the slash in the upload path.
        fgm.inst.StartCoroutine(Upload(currentRecording, analyticsURL + "/" + GetID()));
    }

    public static string GetID()
    {
        return PlayerPrefs.GetString("A_ID", string.Empty);
    }

    public static IEnumerator Upload<T>(T obj, string path)
    {
        if (NoAnalytics())
        {
            yield break;
        }
        string js = JsonUtility.ToJson(obj);
        byte[] raw = new System.Text.UTF8Encoding().GetBytes(js);
        
        // ".json" is appended to every path; the reply is buffered but never read.
        var www = new UnityWebRequest(path + ".json", "POST");
        www.uploadHandler = new UploadHandlerRaw(raw);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        yield return www.SendWebRequest();
    }

    public static IEnumerator CreateID()
    {

        if (NoAnalytics())
        {
            yield break;
        }
        // A recording is started even when an ID already exists, so the early return below still
        // leaves currentRecording ready.
        StartMatch();
        // "NA" marks a missing ID here, unlike GetID, which defaults to an empty string.
        string ID = PlayerPrefs.GetString("A_ID", "NA");
        if (ID != "NA")
        {
            yield break;
        }

        TextAsset colorsTxt = Resources.Load<TextAsset>("Analytics/colors");
        TextAsset animalsTxt = Resources.Load<TextAsset>("Analytics/animals");
        TextAsset adjectivesTxt = Resources.Load<TextAsset>("Analytics/adjectives");

        string col = (colorsTxt.text);
        string anim = (animalsTxt.text);
        string adj = (adjectivesTxt.text);

        string[] cols = col.Split('\n');
        string[] anims = anim.Split('\n');
        string[] adjs = adj.Split('\n');

        System.DateTime epochStart = new System.DateTime(2014, 1, 1);
        int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        Random.InitState(cur_time * 1000 + System.DateTime.Now.Millisecond);
        // The int overload of Random.Range excludes its upper bound, so the last two lines of each
        // list are never picked; with 10 lines only indices 0 to 7 are drawn.
        string c = cols[Random.Range(0, cols.Length - 2)];
        // Keeps the text before the first comma and then before the first space, so a line "a b,c"
        // yields "a".
        c = c.Split(',')[0];
        c = c.Split(' ')[0];
        // The result reads "adjective colouranimal", all lower case, with no space between colour
        // and animal.
        string name = adjs[Random.Range(0, adjs.Length - 2)].ToLower() + " " + c.ToLower() + anims[Random.Range(0, anims.Length - 2)].ToLower();
        nnn n = new nnn();
        n.name = (name);
        
        string js = JsonUtility.ToJson(n);
        byte[] raw = new System.Text.UTF8Encoding().GetBytes(js);
        UnityWebRequest www = new UnityWebRequest(analyticsURL + ".json", "POST");
        www.uploadHandler = new UploadHandlerRaw(raw);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        yield return www.SendWebRequest();

        Debug.Log("Done!!!!");
        while (!www.downloadHandler.isDone)
        {
            yield return 1;
        }
        Debug.Log(www.downloadHandler.text);

        // The stored ID is the name the server returns, not necessarily the one generated. An
        // empty or missing reply leaves A_ID unset, so a later call tries again.
        nnn nn = JsonUtility.FromJson<nnn>(www.downloadHandler.text);
        if (nn != null && nn.name != null && nn.name.Length > 0)
        {
            PlayerPrefs.SetString("A_ID", nn.name);
            Debug.Log("Obtained ID: " + nn.name);
        }
    }

    public static void DoSendFeedback(string name, string text)
    {
        Debug.Log("Part 2...");
        fgm.inst.StartCoroutine(SendFeedback(name, text));
    }

    public static IEnumerator SendFeedback(string name, string text)
    {
        Debug.Log("Part 3...");
        WWWForm wf = new WWWForm();
        string nm = "entry.783160469";
        string tm = "entry.719265776";
        wf.AddField(nm, name);
        wf.AddField(tm, text);
        byte[] raw = wf.data;

        WWW www = new WWW(feedbackUrl, raw);
        Debug.Log("Now...");
        // Success and failure both end here; no result is checked.
        yield return www;
        Debug.Log("Done, either with success or failure.");
    }
}
