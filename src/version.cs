/*
 * Reads the text of the version asset from Resources; GetMPName prefixes it with "flam".
 */
using UnityEngine;

public class version
{
    public static string GetVersion()
    {
        TextAsset textAsset = Resources.Load("version") as TextAsset;
        return textAsset.ToString();

    }


    public static string GetMPName()
    {
        return "flam" + GetVersion();
	}

}
