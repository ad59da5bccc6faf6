/*
 * Defines challenge data that XmlSerializer writes to and reads from .flch files in a versioned
 * folder under persistentDataPath. AllChallenges scans that folder and loads each file to drop
 * unreadable ones. It moves the one named saveScreen.lastMade to the front, then bubble-sorts the
 * whole list by file creation time and loads each file again for the result. Save and Delete both
 * derive the file name from the challenge name.
 */
using UnityEngine;
using System;

public class flamChallenge {
    public string challengeName;
    public string mapName;
    public string musicName;
    public challengeUnit[] allUnits;
    public Vector2 camPos;
    public bool developerMade = false;

    public bool unplayable = true;
    public DateTime dateSaved = new DateTime(2014, 12, 1);

    /// <summary>
    /// XmlSerializer needs this parameterless constructor. Its defaults remain only for fields the
    /// XML omits.
    /// </summary>
    public flamChallenge() {
        challengeName = "no name";
        mapName = "nochwood";
    }
    /// <summary>
    /// This leaves mapName null, so the caller must set it.
    /// </summary>
    public flamChallenge(string s) {
        challengeName = s;
    }

    public string Subtitle() {
        return mapName + "\n" + musicName;
    }

}
public class flamChallengeLoader {
    /// <summary>
    /// Computed once, when the class is first used.
    /// </summary>
    public static string dataPath = Application.persistentDataPath + "/challenges/" + version.GetVersion();
    public static bool Exists(string saveName) {
        return System.IO.File.Exists(System.IO.Path.Combine(dataPath, saveName));
    }

    public static flamChallenge[] AllChallenges(bool firstLoad = false) {
        // File.Exists is false for a directory, so CreateDirectory runs on every call. It does
        // nothing when the folder already exists.
        if (!System.IO.File.Exists(dataPath)) {
            System.IO.Directory.CreateDirectory(dataPath);
        }

        System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(dataPath);
        System.IO.FileInfo[] fileInfoArray = dirInfo.GetFiles();
        System.IO.FileInfo[] finalRead = new System.IO.FileInfo[fileInfoArray.Length];
        int currentReadNum = 0;

        for (int i = 0; i < fileInfoArray.Length; i++) {
            if (fileInfoArray[i].Extension == ".flch") {
                // check with last played
                flamChallenge readAttempt = Load(fileInfoArray[i].Name);
                if (readAttempt == null) {
                    continue;
                }
                // The matched file moves to slot 0, and whatever was there moves to the new slot.
                // For example, A, B, then C gives C, B, A.
                if (readAttempt.challengeName == saveScreen.lastMade) {
                    finalRead[currentReadNum] = finalRead[0];
                    finalRead[0] = fileInfoArray[i];
                    currentReadNum++;
                }
                else {
                    finalRead[currentReadNum] = fileInfoArray[i];
                    currentReadNum++;
                }
            }
            else {
            }
        }

        fileInfoArray = new System.IO.FileInfo[currentReadNum];
        for (int i = 0; i < currentReadNum; i++) {
            fileInfoArray[i] = finalRead[i];
        }

        // Passes repeat until none swaps, leaving the oldest files first. This ordering replaces
        // the front placement above.
        bool unsorted = true;
        while (unsorted) {
            unsorted = false;
            for (int i = 0; i < fileInfoArray.Length - 1; i++) {
                int isSorted = DateTime.Compare(fileInfoArray[i].CreationTime, fileInfoArray[i + 1].CreationTime);
                if (isSorted > 0) {
                    unsorted = true;
                    System.IO.FileInfo swap = fileInfoArray[i];
                    fileInfoArray[i] = fileInfoArray[i + 1];
                    fileInfoArray[i + 1] = swap;
                }
            }
        }

        // Each file is deserialized a second time here. A file that fails now leaves a null entry.
        flamChallenge[] output = new flamChallenge[fileInfoArray.Length];
        for (int i = 0; i < fileInfoArray.Length; i++) {
            output[i] = Load(fileInfoArray[i].Name);
        }

        return output;
    }

    /// <summary>
    /// StreamWriter overwrites any existing file with the same name.
    /// </summary>
    public static void Save(flamChallenge game, string fileName) {
        fileName += ".flch";
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(flamChallenge));
        var stream = new System.IO.StreamWriter(System.IO.Path.Combine(dataPath, fileName));
        serializer.Serialize(stream, game);
        stream.Close();
    }

    public static void Delete(flamChallenge game) {
        string fileName = game.challengeName + ".flch";
        if (Exists(fileName)) {
            System.IO.File.Delete(System.IO.Path.Combine(dataPath, fileName));
        }
    }

    /// <summary>
    /// Skips DTDs and resolves no external resources while reading the XML.
    /// </summary>
    static System.Xml.XmlReader SafeReader(System.IO.TextReader stream) {
        System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
        settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
        settings.XmlResolver = null;
        return System.Xml.XmlReader.Create(stream, settings);
    }

    /// <summary>
    /// Returns null when deserialization throws, so callers must handle null.
    /// </summary>
    public static flamChallenge Load(string saveName) {
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(flamChallenge));
        var stream = new System.IO.StreamReader(System.IO.Path.Combine(dataPath, saveName));
        flamChallenge game = new flamChallenge();
        try {
            game = serializer.Deserialize(SafeReader(stream)) as flamChallenge;
        }
        catch {
            return null;
        }
        stream.Close();
        return game;
    }

    /// <summary>
    /// Takes a full path instead of a name in dataPath, and deserialization errors propagate to the
    /// caller.
    /// </summary>
    public static flamChallenge LoadSpecificPath(string path) {
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(flamChallenge));
        var stream = new System.IO.StreamReader(path);
        flamChallenge game = new flamChallenge();
        game = serializer.Deserialize(SafeReader(stream)) as flamChallenge;
        stream.Close();
        return game;
    }
}
