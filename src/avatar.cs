/*
 * Holds a unit's appearance and a username as an XML-serializable record, and persists it in
 * PlayerPrefs under the key mpAvatar. When no stored string of usable length exists,
 * FromPlayerPrefs first creates and stores a randomly generated record, then returns the record
 * deserialized from the stored string.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;


[System.Serializable]
[XmlRoot("battlegame/game")]
public class avatar 
{
    public fjob jobType = fjob.Soldier;
    public int hairType = 0 ; 
    public string username = "";
    public Color hairColor = Color.white ;
    public Color skinColor = Color.white;
    public bool generated = false; 

    public avatar(){}
    public avatar(man m)
    {
        jobType = m.jobType;
        hairType = m.hairType; 
        hairColor = m.hairColor;
        skinColor = m.skinColor;
        // The username is firstName without its last character, so firstName must not be empty.
        username = m.firstName.Substring(0, m.firstName.Length-1);

    }
    public static string AvatarToString(avatar gs)
    {
         var serializer = new XmlSerializer(typeof(avatar));
         var sb = new StringBuilder();
         using (var writer = new StringWriter(sb))
         {
             serializer.Serialize(writer, gs);
         }
         return sb.ToString();
    }
    public static avatar StringToAvatar(string c)
    {
        string xmlData = c;

        var stringReader = new StringReader(xmlData);
        var reader = XmlReader.Create(stringReader);
        var serializer = new XmlSerializer(typeof(avatar));
        var loadedPlaythroughProgress = (avatar)serializer.Deserialize(reader);

        return loadedPlaythroughProgress;
    }
    public void SaveToPlayerPrefs()
    {
        // Saving clears generated, so only a record written by the fallback in FromPlayerPrefs
        // keeps it set.
        generated = false ; 
        PlayerPrefs.SetString("mpAvatar",  AvatarToString(this));
        PlayerPrefs.Save();
    }

    public static avatar FromPlayerPrefs()
    {
        // A missing key reads as an empty string from PlayerPrefs, so anything under 10 characters
        // counts as absent.
        if(PlayerPrefs.GetString("mpAvatar") == null || PlayerPrefs.GetString("mpAvatar").Length < 10)
        {
            man m = new man();
            m.seed = System.DateTime.Now.Millisecond; 
            m.jobType = fjob.Soldier;
            
            m.GenerateRandom = true; 
            m.KickStart();


            avatar a =  new avatar(m);

            a.generated = true;

            PlayerPrefs.SetString("mpAvatar",  AvatarToString(a));
            PlayerPrefs.Save();
        }
        return StringToAvatar(PlayerPrefs.GetString("mpAvatar"));
            
    }

}
