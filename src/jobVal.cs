/*
 * Builds a job's weapon permissions from the 2D string table returned by fgm.GetLevelUpValues.
 * GetJob finds the job name in the table, then reads five weapon type names from that row and the
 * four below it, nine columns to the right, into canUse. The first of these becomes
 * defaultInBattle.
 */
using UnityEngine;

public class jobVal
{
    public weaponType[] canUse;
    public weaponType defaultInBattle;

    public static jobVal GetJob(string jobName)
    {
        jobVal r = new jobVal();

        string[,] msg = fgm.GetLevelUpValues();

        int jobIndex = -1;
        int var = -1;

        tools.FindStringInArray(msg, jobName, out jobIndex, out var);

        r.canUse = new weaponType[5];

        // If the job is not found, canUse keeps five default enum values and defaultInBattle is
        // none.
        if (jobIndex == -1 || var == -1)
        {
            r.defaultInBattle = weaponType.none;
            return r;
        }

        for (int i = 0; i < 5; i++)
        {
            try
            {
                // This reads rows jobIndex to jobIndex+4 at column var+9. A cell that names no
                // weaponType falls back to none. ArgumentNullException derives from
                // ArgumentException, so a null cell is caught here too.
                r.canUse[i] = (weaponType)System.Enum.Parse(typeof(weaponType), msg[jobIndex + i, var + 9]);
            }
            catch (System.ArgumentException)
            {
                r.canUse[i] = weaponType.none;
            }

            
        }

        r.defaultInBattle = r.canUse[0];
        Debug.Log(r.defaultInBattle);

        return r;
    }
}
