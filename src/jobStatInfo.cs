/*
 * Reads job stat tables from fgm, indexed [stat, column] with five stats. Column 0 holds starting
 * values, and columns 1–5 hold the per-level gains.
 */
using UnityEngine;

[ExecuteInEditMode]
public class jobStatInfo : MonoBehaviour {

    public static int[] GetStartingStats(fjob jobType) {
        int[,] stats = fgm.GetJobArray(jobType);
        return new int[] { stats[0, 0], stats[1, 0], stats[2, 0], stats[3, 0], stats[4, 0] };
    }

    public static int[] GetLevelBoon(fjob jobType, int toLevel) {
        // Level gains cycle every five levels. For example, level 7 uses column 2, and level 10
        // uses column 5.
        int lvl = toLevel % 5;
        if (lvl == 0) {
            lvl = 5;
        }
        int[,] stats = fgm.GetJobArray(jobType);
        return new int[] { stats[0, lvl], stats[1, lvl], stats[2, lvl], stats[3, lvl], stats[4, lvl] };
    }
}
