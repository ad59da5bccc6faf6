/*
 * Holds per-character tables, indexed by a flamChar's numeric value and filled in the inspector,
 * and exposes them through static methods via the inst set in Awake. GetCharValues packs one
 * character's row into a charValues, adding custom body sprites and mob status. GetEyePosition and
 * GetOverrideMobStat are separate lookups. charValues also maps some characters to description
 * text.
 */
using UnityEngine;

/*
    the goods that inform starting manager
*/
public class characterManager : MonoBehaviour {
    public flamChar example;//set to a flamChar
    public fjob[] beginningJobs;
    public int[] hairTypes;
    public Color[] hairColors;
    public Color[] skinColors;

    public Sprite[] customTorso;

    public string[] mobNames;

    //Outfits characters with jobs they've changed through
    //Used essentially for story purposes
    [System.Serializable]
    public class PrevClassSet {
        public fjob[] prevJobs;
    }
    public PrevClassSet[] prevJobs;

    public mobStat[] mobStats;

	/// <summary>
	/// Reads inst without a null check, so Awake must have run. beginningJobs sets the valid range,
	/// and hairTypes, hairColors and skinColors must be at least that long. prevJobs may be null or
	/// shorter, and mobNames may be shorter.
	/// </summary>
	public static charValues GetCharValues (flamChar fc) {
        characterManager cm = inst;

        if (fc >= (flamChar)cm .beginningJobs.Length) {
            return null;
        }

        charValues cv = new charValues ();
        int i = (int)fc;
        cv.beginningJob = cm.beginningJobs[i];
        cv.hairType = cm.hairTypes[i];
        cv.hairColor = cm.hairColors[i];
        cv.skinColor = cm.skinColors[i];


        if (cm.prevJobs != null) {
            if (cm.prevJobs.Length > i) {
                cv.prevJobs = cm.prevJobs[i].prevJobs;
            }
        }

        // Custom front and back sprites are used only when bodySets/chars/body_ plus the name
        // holds at least two sprites, with [0] as front and [1] as back.
        Sprite[] ss = Resources.LoadAll<Sprite> ("bodySets/chars/body_" + fc.ToString ());
        if (ss != null) {
            if (ss.Length > 1) {
                cv.customFront = ss[0];
                cv.customBack = ss[1];
            }
        }
        cv.mob = false;
        cv.mobName = string.Empty;
        // Both mob tests sit inside this length check, so a character past the end of mobNames is
        // never a mob, even with a mob job. A stored name longer than one character wins over the
        // job's name.
        if (cm .mobNames.Length > i) {
            if (cm.mobNames[i].Length > 1) {
                cv.mob = true;
                cv.mobName = cm.mobNames[i];
            } else if (jobNames.IsMob (cm.beginningJobs[i])) {
                cv.mob = true;
                cv.mobName = jobNames.JobName (cm.beginningJobs[i]);
            }
        }

        return cv;
    }

    public static Vector2 GetEyePosition (flamChar fc) {
        GameObject details = Resources.Load<GameObject> ("dialogue/newChars/details_" + fc.ToString ().ToLower ());
        if (details == null) {
            // Fallback eye position used when no details prefab exists for the character.
            return new Vector2 (12, -10);
        }
        return details.GetComponent<CharDetails> ().eyePosition;
    }

    public static mobStat GetOverrideMobStat (string mobname) {
        if (inst == null) {
            return null;
        }
        // The first case-insensitive name match wins; returns null if there is none or no
        // instance.
        foreach (mobStat ms in inst.mobStats) {
            if (ms.name.ToLower () == mobname.ToLower ()) {
                return ms;
            }
        }
        return null;
    }

    public static characterManager inst;

    void Awake () { inst = this; }
}

public class charValues {//carries character values
    public fjob beginningJob;
    public int hairType;
    public Color hairColor;
    public Color skinColor;

    public Sprite customFront;//so if there's a custom character making their unit, theyll have their unique sprites
    public Sprite customBack;

    public bool mob;
    public string mobName;//this will overwrite the default mob names in their class if its more than the default 

    public fjob[] prevJobs;

    public static string GetCharacterDescription (flamChar fc) {
        switch (fc) {
            // Characters without a case get an empty string.
            default:
                return string.Empty;
            case (flamChar.Logan):
                return "A soldier from the capital.\nLogan enlisted in the Abbol Service Militia when he was 17 years old. He had only amateur weapons training prior to the invasion.";
            case (flamChar.Arberine):
                return "A hunter from Nochwood.\nArberine has lived in the woods surrounding Nochwood her entire life. She's skilled with a bow and knows the forest like the back of her hand.";
            case (flamChar.Hommel):
                return "A traveling swordsman.\nPrior to the invasion, Hommel had worked as a bodyguard for an inn. However, he had a tendency of drinking too much on the job, so he was laid off.";
        }
    }
}
