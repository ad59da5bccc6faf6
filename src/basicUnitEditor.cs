/*
 * Edits one challengeUnit through menu buttons: its team, a chain of up to three jobs (a starting
 * class and two upgrades), its level and its health. Button presses change jobIndex and jobs.
 * RefreshJobs then checks the chain, rebuilds each slot's option list in ffff, updates the labels,
 * writes the current and previous jobs into the unit, and refreshes ability icons and health.
 * Awake must create the unit before Start fills jobIndex and runs the first RefreshJobs. Export
 * hands out a new challengeUnit built from the edited one.
 */
using UnityEngine;

public class basicUnitEditor : MonoBehaviour
{
    public menuButton colorButton;


    

    public menuButton levelIncrement;
    public menuButton levelDecrement;
    public menuButton hpIncrement;
    public menuButton hpDecrement;
    public menuButton class0Increment;
    public menuButton class0Decrement;
    public menuButton class1Increment;
    public menuButton class1Decrement;
    public menuButton class2Increment;
    public menuButton class2Decrement;

    public TextMesh class0;
    public TextMesh class1;
    public TextMesh class2;

    public TextMesh levelNum;
    public TextMesh hpNum;
    public SpriteRenderer[] abilityIcons;
    challengeUnit cu;

    /// <summary>
    /// Choices for each job slot, rebuilt by RefreshJobs: slot 0 from the starting classes, slots 1
    /// and 2 from upgrades of the slot before.
    /// </summary>
    fjob[][] ffff;

    fjob[] jobs;
    fjob[] upgrade1;
    fjob[] upgrade2;

    ability[] aa;
    /// <summary>
    /// Position of each slot in its list of choices; -1 means the slot is empty.
    /// </summary>
    int[] jobIndex;
    public static basicUnitEditor inst;
    fjob[] startingClasses = new fjob[]
    {
        fjob.Soldier,
        fjob.Swordsman,
        fjob.Archer,
        fjob.Thief,
        fjob.Fighter,
        fjob.Gunner
    };

    fjob[] startingEnemyClasses = new fjob[]
    {
        fjob.Soldier,
        fjob.Swordsman,
        fjob.Archer,

    };

    fjob[] allowedFriendlyClasses = new fjob[]
    {
        fjob.Soldier,
        fjob.Swordsman,
        fjob.Archer,
        fjob.Thief,
        fjob.Medic,
        fjob.Gunner,
        fjob.Knight,
        fjob.Sabreur,
        fjob.Peltast,
        fjob.Ranger,
        fjob.Rogue,
        fjob.Sharpshooter,
        fjob.Verutine
    };

    fjob[] allowedEnemyClasses = new fjob[]
    {
        fjob.Soldier,
        fjob.Swordsman,
        fjob.Archer,
        fjob.Knight,
        fjob.Sabreur,
        fjob.Peltast,
        fjob.Ranger,
    };

    /// <summary>
    /// The friendly team may start from a wider list than the enemy team.
    /// </summary>
    public fjob[] StartingClasses()
    {
        if (cu.team == 0)
        {
            return startingClasses;
        }
        else
        {
            return startingEnemyClasses;
        }
    }

    /// <summary>
    /// Upgrades of the previous slot's job, kept only if the team is allowed them.
    /// </summary>
    public fjob[] GetClasses(int i)
    {
        if (i==0)
        {
            return StartingClasses();
        }
        if (cu.team == 0)
        {
            return CombineSets(rankUpScreen.UpgradesForClass(jobs[i-1]), allowedFriendlyClasses);
        }
        else
        {
            return CombineSets(rankUpScreen.UpgradesForClass(jobs[i - 1]), allowedEnemyClasses);
        }
    }

    /// <summary>
    /// Keeps the entries of one that also appear in two, in the order of one, counting on a first
    /// pass and filling on a second. For example, upgrades Knight and Sabreur against the enemy
    /// list give both, while Sharpshooter would be dropped.
    /// </summary>
    public fjob[] CombineSets(fjob[] one, fjob[] two)
    {
        int numMessups = 0;
        foreach (fjob j in one)
        {
            if (JobContained(two, j))
            {
                numMessups++;
            }
        }
        fjob[] combined = new fjob[numMessups];
        int cri = 0;
        foreach (fjob j in one)
        {
            if (JobContained(two, j))
            {
                combined[cri] = j;
                cri++;
            }
        }
        return combined;
    }
    private void Awake()
    {
        inst = this;
        cu = new challengeUnit();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Slot 0 starts at the first choice; the two upgrade slots start empty.
        jobIndex = new int[3];
        jobIndex[1] = -1;
        jobIndex[2] = -1;
        RefreshJobs();
    }

    // Update is called once per frame
    void Update()
    {
        if (colorButton.ClickOn())
        {
            // Switching team calls RefreshJobs, which resets the chain to Soldier if the first job
            // is not a starting class for the new team, as Gunner is not for the enemy.
            if (cu.team == 0)
            {
                cu.team = 1;
            }
            else
            {
                cu.team = 0;
            }
            RefreshJobs();
        }
        colorButton.GetComponent<SpriteRenderer>().color = manager.GetTeamColor(cu.team);

        IncrementDecrement(class0Decrement, class0Increment,0);
        IncrementDecrement(class1Decrement, class1Increment,1);
       
        // Slot 2 buttons are shown only when slot 1 holds a job.
        if (jobs[1] != fjob.NONE)
        {
            class2Decrement.gameObject.SetActive(true);
            class2Increment.gameObject.SetActive(true);
            IncrementDecrement(class2Decrement, class2Increment, 2);
        }
        else
        {
            class2Decrement.gameObject.SetActive(false);
            class2Increment.gameObject.SetActive(false);
        }

        if (hpIncrement.ClickOn())
        {
            cu.health++;
            // Health wraps: going past 50 gives 0, and going down to 0 or below gives 50.
            if (cu.health > 50)
            {
                cu.health = 0;
            }
        }
        if (hpDecrement.ClickOn())
        {
            cu.health--;
            if (cu.health <= 0)
            {
                cu.health = 50;
            }
        }
        if (levelIncrement.ClickOn())
        {
            cu.level++;
            // Levels wrap between 1 and 30, and every change rolls health again.
            if (cu.level > 30)
            {
                cu.level = 1;
            }
            RefreshHealth();
        }
        if (levelDecrement.ClickOn())
        {
            cu.level--;
            if (cu.level < 1)
            {
                cu.level = 30;
            }
            RefreshHealth();
        }
    }

    /// <summary>
    /// Rolls a fresh man for the current job chain and level and uses its vitality as health. The
    /// random state is seeded from the clock's milliseconds plus 1000 times its seconds, so the
    /// same settings can give different health on each call.
    /// </summary>
    private void RefreshHealth()
    {
        man tempMan = new man();
        tempMan.level = cu.level;
        Random.InitState((System.DateTime.Now.Millisecond + 1000 * System.DateTime.Now.Second));
        tempMan.jobType = cu.currentJob;
        tempMan.previousJobs = cu.prevJobs;
        tempMan.seed = UnityEngine.Random.seed;
        tempMan.noName = true;
        tempMan.GenerateRandom = true;
        tempMan.KickStart();
        cu.health = tempMan.vitality;
        hpNum.text = cu.health.ToString();
    }
    /// <summary>
    /// Moves one slot through its choices; dec and inc are not both handled in one frame. Slot 0
    /// wraps around its list. Slots 1 and 2 cycle through empty: with three choices, increasing
    /// from index 2 gives -1 and no job, and decreasing from 0 also empties the slot.
    /// </summary>
    void IncrementDecrement(menuButton dec, menuButton inc, int ji)
    {
        // The list is read before the change, so the index is checked against the choices that
        // were valid when the press happened.
        fjob[] iteratorString = ffff[ji];
        if (dec.ClickOn())
        {
            jobIndex[ji]--;
            if (jobIndex[ji] <= -1)
            {

                if (ji == 0)
                {
                    jobIndex[ji] = iteratorString.Length - 1;
                }
                else
                {
                    jobIndex[ji] = -1;
                    jobs[ji] = fjob.NONE;
                    RefreshJobs();
                    return;
                }
            }
            if (jobIndex[ji] < -1)
            {
                jobs[ji] = iteratorString[jobIndex[ji]];
            }
            else if (jobIndex[ji] == -1)
            {
                jobs[ji] = fjob.NONE;
            }
            else
            {

                jobs[ji] = iteratorString[jobIndex[ji]];
            }
            RefreshJobs();
        }
        else if (inc.ClickOn())
        {
            jobIndex[ji]++;
            if (jobIndex[ji] >= iteratorString.Length)
            {
                if (ji == 0)
                {
                    jobIndex[ji] = 0;
                    jobIndex[ji] = 0;
                    jobs[ji] = iteratorString[jobIndex[ji]];
                }
                else
                {
                    jobIndex[ji] = -1;
                    jobIndex[ji] = -1;
                    jobs[ji] = fjob.NONE;
                }

            }
            else
            {
                jobs[ji] = iteratorString[jobIndex[ji]];
            }

            RefreshJobs();
        }
    }

    void LateUpdate()
    {
        
       
        levelNum.text = cu.level.ToString();
        hpNum.text = cu.health.ToString();
    }

    /// <summary>
    /// Keeps the chain valid: a slot whose job is not an upgrade of the slot before is emptied, and
    /// slot 2 is emptied whenever slot 1 is. JobContained counts an empty slot as valid.
    /// </summary>
    void RefreshJobs()
    {
        
        //if they have switched colors invalidate
        if (jobs == null || !JobContained(StartingClasses(), jobs[0]))
        {
            jobs = new fjob[3];
            jobs[0] = fjob.Soldier;
            jobs[1] = fjob.NONE;
            jobs[2] = fjob.NONE;
            jobIndex[0] = 0;
            jobIndex[1] = -1;
            jobIndex[2] = -1;
        }
        else
        {
            upgrade1 = rankUpScreen.UpgradesForClass(jobs[0]);
            if (!JobContained(upgrade1, jobs[1]))
            {
                jobs[1] = fjob.NONE;
                jobIndex[1] = -1;
            }
            if (jobs[1] == fjob.NONE)
            {
                jobs[2] = fjob.NONE;
                jobIndex[2] = -1;
                upgrade2 = new fjob[0];
            }
            else
            {
                upgrade2 = rankUpScreen.UpgradesForClass(jobs[1]);
                if (!JobContained(upgrade2, jobs[2]))
                {
                    jobs[2] = fjob.NONE;
                    jobIndex[2] = -1;
                }
            }
        }

        ffff = new fjob[3][];
        for (int i=0;i<3;i++)
        {
            ffff[i] = GetClasses(i);
        }
        
        // Slots fill in order and slot 0 always holds a job after the reset, so numJobs is between
        // 1 and 3.
        int numJobs = 0;
        for (int i = 0; i < jobs.Length; i++)
        {
            if (jobs[i] != fjob.NONE)
            {
                numJobs++;
            }
        }
        if (jobs[0] != fjob.NONE)
        {
            class0.text = jobs[0].ToString();
            class0.color = Color.white;
        }
        else
        {
            class0.text = "No class set";
            class0.color = new Color(1, 1, 1, .5f);
        }
        if (jobs[1] != fjob.NONE)
        {
            class1.text = jobs[1].ToString();
            class1.color = Color.white;
        }
        else
        {
            class1.text = "No upgrade set";
            class1.color = new Color(1, 1, 1, .5f);
        }
        if (jobs[2] != fjob.NONE)
        {
            class2.text = jobs[2].ToString();
            class2.color = Color.white;
        }
        else
        {
            class2.text = "No class set";
            class2.color = new Color(1, 1, 1, .5f);
        }
        // The last job set is the current one and the earlier ones become previous jobs; Soldier,
        // Warrior and an empty slot give current Warrior with previous Soldier.
        cu.currentJob = jobs[numJobs - 1];
        cu.prevJobs = new fjob[numJobs - 1];
        for (int i = 0; i < numJobs - 1; i++)
        {
            if (jobs[i] != fjob.NONE)
            {
                cu.prevJobs[i] = jobs[i];
            }
        }
        RefreshAbilities();
        RefreshHealth();
    }

    /// <summary>
    /// An empty slot always counts as contained; a null list contains nothing else.
    /// </summary>
    private bool JobContained(fjob[] list,fjob search)
    {
        if (search == fjob.NONE)
        {
            return true;
        }
        if (list == null)
        {
            return false;
        }
        foreach (fjob j in list)
        {
            if (j == search)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Slot 0 fills two icons, its main and defensive ability, and each upgrade fills one; an icon
    /// with no ability is hidden, so abilityIcons needs four entries.
    /// </summary>
    void RefreshAbilities()
    {
        aa = new ability[4];
        aa[0] = abilityPrefabs.GetAbilityFromJob(jobs[0]);
        aa[1] = abilityPrefabs.GetDefensiveAbilityFromJob(jobs[0]);
        aa[2] = abilityPrefabs.GetAbilityFromJob(jobs[1]);
        aa[3] = abilityPrefabs.GetAbilityFromJob(jobs[2]);
        for (int i=0;i<4;i++)
        {
            if (aa[i] != null)
            {
                abilityIcons[i].gameObject.SetActive(true);
                abilityIcons[i].sprite = aa[i].GetSprite();
            }
            else
            {
                abilityIcons[i].gameObject.SetActive(false);
            }
        }
    }
    

    public challengeUnit Export()
    {
        challengeUnit cuu  = new challengeUnit(cu);
        
        Debug.Log(cuu.currentJob);
        return cuu;
    }
}
