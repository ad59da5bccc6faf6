/*
 * Reads, writes, checks for and deletes XML files holding a save object. On Android each name is
 * combined with Application.persistentDataPath; elsewhere it goes under a savegame folder relative
 * to the working directory. Reads go through a reader that refuses DTDs.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class saveLoad {

    //paths shouldn't start with a /, but end with the desired extension
    public static void CheckSaveDirectory()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return;
        }
        if (!Exists("savegame"))
        {
        }
    }

    public static void Delete(string p)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            File.Delete(Path.Combine(Application.persistentDataPath, p));
            return;
        }

        // The name is joined to the folder by plain concatenation, so p is expected to be a bare
        // file name such as save0.xml.
        File.Delete("savegame/"+p);
    }
    public static bool Exists(string p) {
        if (Application.platform == RuntimePlatform.Android)
        {
            return File.Exists(Path.Combine(Application.persistentDataPath, p));
        }

        return File.Exists("savegame/"+p);
    }

    public static void WriteXML(save s, string p)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            WriteXMLAndroid(s, p);
            return;
        }


        XmlSerializer serializer = new XmlSerializer(typeof(save));
        // StreamWriter creates the file or overwrites any existing file with that name.
        StreamWriter sw = new StreamWriter("savegame/"+p);
        serializer.Serialize(sw, s);
        sw.Close();
    }

    

    public static void WriteXMLAndroid(save s, string p)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(save));
        StreamWriter sw = new StreamWriter(
                            Path.Combine(Application.persistentDataPath, p));
        serializer.Serialize(sw, s);
        sw.Close();
    }

    public static save ReadXMLAndroid(string p)
    {        
        XmlSerializer serializer = new XmlSerializer(typeof(save));
        StreamReader sr = new StreamReader(
                            Path.Combine(Application.persistentDataPath, p));
        save s = new save();
        s = (save)serializer.Deserialize(SafeReader(sr));
        sr.Close();
        return s;
    }

    public static save ReadXML(string p) {
        if (Application.platform == RuntimePlatform.Android)
        {
            return ReadXMLAndroid(p);
        }

        XmlSerializer serializer = new XmlSerializer(typeof(save));
        StreamReader sr = new StreamReader("savegame/"+p);
        save s = new save();
        s = (save)serializer.Deserialize(SafeReader(sr));
        sr.Close();
        return s;
    }

    static XmlReader SafeReader(TextReader tr)
    {
        XmlReaderSettings settings = new XmlReaderSettings();
        // Prohibit makes any document that carries a DTD throw instead of being parsed. The null
        // resolver keeps the reader from fetching external resources.
        settings.DtdProcessing = DtdProcessing.Prohibit;
        settings.XmlResolver = null;
        return XmlReader.Create(tr, settings);
    }
}
