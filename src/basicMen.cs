/*
 * Builds a generic level-10 man for a given job, with no name and neutral stat bias. The seed is
 * the job's value times 100, so every call with the same job uses the same seed.
 */
using UnityEngine;

public class basicMen : MonoBehaviour
{
    public static man GetManFromJob(fjob job)
    {
        // Random generation runs in KickStart with the seed and job set above; previousJobs is
        // filled only afterwards.
        man mn = new man();
        mn.jobType = job;
        mn.seed = (int)job * 100;
        mn.GenerateRandom = true;
        mn.noName = true;
        mn.level = 10;
        mn.neutralStatBias = true;
        mn.KickStart();
        // Promoted jobs get the chain of jobs they come from, one step for the first tier and two
        // for the second; any other job keeps whatever previousJobs KickStart left.
        switch (mn.jobType)
        {
            case fjob.Warrior:
                mn.previousJobs = new fjob[] { fjob.Soldier };
                break;
            case fjob.Knight:
                mn.previousJobs = new fjob[] { fjob.Swordsman };
                break;
            case fjob.Ranger:
                mn.previousJobs = new fjob[] { fjob.Archer };
                break;
            case fjob.Nurse:
                mn.previousJobs = new fjob[] { fjob.Medic };
                break;
            case fjob.Rogue:
                mn.previousJobs = new fjob[] { fjob.Thief };
                break;




            case fjob.Champion:
                mn.previousJobs = new fjob[] { fjob.Soldier, fjob.Warrior };
                break;
            case fjob.Swordmaster:
                mn.previousJobs = new fjob[] { fjob.Swordsman, fjob.Knight };
                break;
            case fjob.Marksman:
                mn.previousJobs = new fjob[] { fjob.Archer, fjob.Ranger };
                break;
            case fjob.Healmaster:
                mn.previousJobs = new fjob[] { fjob.Medic, fjob.Nurse };
                break;
            case fjob.Assassin:
                mn.previousJobs = new fjob[] { fjob.Thief, fjob.Rogue };
                break;
        }
        return mn;
    }
}
