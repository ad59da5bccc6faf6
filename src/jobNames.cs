/*
 * Singleton table of per-job data set in the inspector. Awake keeps only the first instance that
 * sits on an object which also has fgm, and deactivates any other. It then parses each bonuses
 * string into five digits, stored by job index in boons. GetLevelBoon reads those digits back for
 * an fjob value.
 */
using UnityEngine;

public class jobNames : MonoBehaviour
{
    public static jobNames inst;

    public string[] names;
    public ability[] powers;
    public string[] abilities;
    public bool[] skinShowing;
    public bool[] widePants;

    public string[] bonuses;

    public int[] weaponIndex;

    public int[,] boons;

    public bool[] isMob;

    void Awake()
    {
        

        if (inst == null && GetComponent<fgm>() != null)
        {
            inst = this;
        }
        else
        {
            gameObject.SetActive(false);
            return;
        }

        // There is room for 30 jobs. More bonuses entries would overrun the second index, and each
        // string needs at least five characters.
        boons = new int[5, 30];

        int i = 0;

        foreach(string s in bonuses)
        {
            char[] cs = s.ToCharArray();

            // Each character becomes its digit value, so "21030" gives 2, 1, 0, 3, 0 for this job.
            // char.GetNumericValue returns -1 for a character that is not a digit.
            boons[0, i] = (int)char.GetNumericValue(cs[0]);
            boons[1, i] = (int)char.GetNumericValue(cs[1]);
            boons[2, i] = (int)char.GetNumericValue(cs[2]);
            boons[3, i] = (int)char.GetNumericValue(cs[3]);
            boons[4, i] = (int)char.GetNumericValue(cs[4]);

            i += 1;
        }
    }

    public static string JobName(fjob job)
    {
        return job.ToString();
    }

    public static string JobNameCaps(fjob job)
    {
        return job.ToString().ToUpper();
    }

    public static int[] GetLevelBoon(fjob jobType)
    {
        int[] r = new int[5];

        for (int i = 0; i < 5; i++)
        {
            // The enum's integer value is used as the column, so the order of fjob must match the
            // order of bonuses.
            r[i] = inst.boons[i, (int)jobType];
        }

        return r;
    }

    public static bool IsMob(fjob jobType)
    {
        switch (jobType)
        {
            case fjob.Cannoneer:
            case fjob.Ram:
                return true;
            default:
                return false;
        }
    }
}
