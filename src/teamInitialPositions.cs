/*
 * Builds a team's starting party, one randomly generated level-10 character per spot, and keeps
 * the party with its spots in a tempInitials record. The record can be turned into XML text and
 * back. Receive replaces it from such text, SetMen swaps the roster while reusing the original
 * spots, and Update copies the record back into the public men and spots fields every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Random = UnityEngine.Random;

public class teamInitialPositions : MonoBehaviour
{
    public fjob[] jobs;
    public tempInitials ti;
    public man[] men;
    public Vector2[] spots;
    private Vector2[] totalSpots;
    public int team;
    public bool started, received, go;

    // Use this for initialization
    void Start()
    {
        // Adding 10000 times the team number gives teams seeded in the same millisecond different
        // sequences.
        Random.InitState(DateTime.Now.Millisecond + 10000 * team);
        ti = new tempInitials();
        men = new man[spots.Length];
        //create the party
        for (int i = 0; i < spots.Length; i++)
        {
            man m = new man();
            // jobs needs at least as many entries as spots.
            m.jobType = jobs[i];
            m.level = 10;
            m.GenerateRandom = true;
            m.seed = Random.seed + i * 1000;
            m.KickStart();
            men[i] = m;
        }
        started = true;
        ti.spots = new Vector2[spots.Length];
        // A private copy of the original spots, which SetMen reuses after Update has overwritten
        // spots.
        totalSpots = new Vector2[spots.Length];
        for (int i = 0; i < totalSpots.Length; i++)
        {
            totalSpots[i] = spots[i];
            ti.spots[i] = spots[i]; 
        }
        ti.men = men;
    }

    public void BeginSync()
    {
        go = true;
    }

    public void Receive(string s)
    {
        tempInitials t = StringToTIP(s);
        ti.spots = t.spots;
        ti.men = t.men;
        received = true;
    }

    // Update is called once per frame
    void Update()
    {
        spots = ti.spots;
        men = ti.men;
    }

    /// <summary>
    /// newMen must not be longer than the original spots array, since each man takes the spot at
    /// the same index.
    /// </summary>
    public void SetMen(man[] newMen)
    {
        ti.men = new man[newMen.Length];
        ti.spots = new Vector2[newMen.Length];
        for (int i = 0; i < newMen.Length; i++)
        {
            ti.men[i] = newMen[i];
            ti.spots[i] = totalSpots[i];
        }
    }

    /// <summary>
    /// XML serialization of the record, the inverse of StringToTIP.
    /// </summary>
    public static string TIPToString(tempInitials t)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(tempInitials));
        StringWriter sww;
        StringBuilder sb = new StringBuilder();
        sww = new StringWriter(sb);
        serializer.Serialize(sww, t);
        sww.Close();
        string s = sb.ToString();
        return s;
    }

    public static tempInitials StringToTIP(string c)
    {
        var xmlData = c;
        var stringReader = new StringReader(xmlData);
        var reader = System.Xml.XmlReader.Create(stringReader);
        XmlSerializer serializer = new XmlSerializer(typeof(tempInitials));
        tempInitials t = (tempInitials)serializer.Deserialize(reader);
        return t;
    }

    /// <summary>
    /// Public fields only, which XmlSerializer needs in order to write and read them.
    /// </summary>
    public class tempInitials
    {
        public man[] men;
        public Vector2[] spots;
    }
}
