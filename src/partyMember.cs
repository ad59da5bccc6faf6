/*
 * Saved record of one party character: its stats, job history and three equipment slots. ToMan
 * turns it into a man for battle and caches that object until the level or job changes. Promote
 * moves the current job into the history, adds job bonuses and drops the cache. AddItem puts an
 * item in the slot matching its runtime type and returns what was there, showing a one-time tip
 * when a weapon suits none of the character's abilities.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class partyMember
{
    public bool justAddedThisLevel;
    public flamChar character;
    public battleWeapon currentWeapon;
    public battleAccessory currentAccessory;
    public battleConsumable currentConsumable;
    public int level;
    public int vitality;
    public int strength;
    public int defense;
    public int speed;
    public int range;
    public int experience;
    public fjob job;
    public fjob[] prevJobs;
    public bool newlyAcquired;

    /// <summary>
    /// Cached result of ToMan. Promote clears it, and ToMan rebuilds it when the level or job no
    /// longer match.
    /// </summary>
    man toMan;
    public partyMember()
    {
        if (currentWeapon != null)
            Debug.Log("ALREADY");
    }

    /// <summary>
    /// Empties any slot whose item name has fewer than two characters, the same rule caravan
    /// applies to its inventory.
    /// </summary>
    public void CleanUpItems()
    {
        if (currentWeapon != null && currentWeapon.name.Length < 2)
            currentWeapon = null;
        if (currentAccessory != null && currentAccessory.name.Length < 2)
            currentAccessory = null;
        if (currentConsumable != null && currentConsumable.name.Length < 2)
            currentConsumable = null;
    }

    public string JobAbbrv()
    {
        return string.Empty;
    }

    /// <summary>
    /// True only when a man could be built and none of its abilities lists this weapon's category.
    /// Null abilities are skipped, and a missing man counts as helpful.
    /// </summary>
    bool WeaponWillNotHelp(battleWeapon be)
    {
        man m = ToMan();
        if (m == null)
            return false;
        bool found = false;
        for (int i = 0; i < m.powers.Length; i++)
        {
            ability a = m.powers[i];
            if (a == null)
                continue;
            if (a.weapons.Contains(be.wepType))
            {
                found = true;
                return false;
            }
        }
        return true;
    }
    //Returns previuos weapon in case we want to drop it
    public battleEquipable AddItem(battleEquipable e)
    {
        //No transfer, just do it
        if(e is battleWeapon)
        {
            //Try to return previous weapon, swap new weapon in
            battleWeapon prev = currentWeapon;
            currentWeapon = e as battleWeapon;
            // The tip needs all three conditions: a real weapon category, no ability that uses it,
            // and no earlier record in the current save. The fact added afterward prevents
            // repeats.
            if(((battleWeapon)e).wepType != weaponType.none && //If the weapon is not a "nothienfeig"
                WeaponWillNotHelp((battleWeapon)e) &&               //... And, the weapon we are assigning will not help this character in any way,
                !fgm.CurrentSave().HasFact("Helped_UselessWeapon") )//... And, this is the first time this has happened this save
            {
                //Show our useless weapon message to the player just once
                List<Tooltip.Tip> lt = new List<Tooltip.Tip>();
                lt.Add(new Tooltip.Tip("Tools", "The tool you just equipped may or may not be helpful to that character."));
                lt.Add(new Tooltip.Tip("Tools", "When hovering over a tool, look at your party member's abilities to see which ones the tool synergizes with."));
                Tooltip.MenuTipSet(lt, true);
                fgm.CurrentSave().AddFact("Helped_UselessWeapon");
            }
            return prev;
        }
        else if(e is battleAccessory)
        {
            battleAccessory prev = currentAccessory;
            currentAccessory = e as battleAccessory;
            return prev;
        }
        else if(e is battleConsumable)
        {
            battleConsumable prev = currentConsumable;
            currentConsumable = e as battleConsumable;
            return prev;
        }
        // An item matching none of the three slot types is not equipped.
        return null;
    }
    /// <summary>
    /// Matches by reference, so only the exact equipped object is removed; anything else is only
    /// logged.
    /// </summary>
    public void Dequip(battleEquipable e)
    {

        if(e == currentWeapon)
            currentWeapon = null;
        else if(e == currentAccessory)
            currentAccessory = null;
        else if(e == currentConsumable)
            currentConsumable = null;
        else
            Debug.Log("Couldn't find " + e.name);
    }

    /// <summary>
    /// Returns the cached man while its level and job still match; otherwise builds a new one.
    /// </summary>
    public man ToMan()
    {
        if(toMan != null)
        {
            if (toMan.level != this.level || toMan.jobType != job)
                toMan = null; //Level up, we want to recalibrate
            else
                return toMan; //Up to date
        }
        man m = new man();
        m.level = level;

        charValues newC = characterManager.GetCharValues(character);
        // A member with no job takes the character's starting job and job history, which also
        // changes this record.
        if(job == fjob.NONE)
        {
            job = newC.beginningJob;
            prevJobs = newC.prevJobs;
        }
        m.customFront = newC.customFront;
        m.customBack = newC.customBack;

        m.jobType = job;
        m.previousJobs = prevJobs;
        m.noName = true;
        m.GenerateRandom = true;
        m.currentCharacter = character;
        m.KickStart();
        // Stats are written after KickStart, so the stored values take precedence over any it
        // assigned.
        m.vitality = vitality;
        m.strength = strength;
        m.speed = speed;
        m.defense = defense;
        m.range = range;

        toMan = m;
        return m;
    }

    /// <summary>
    /// Each previous job raises the threshold by 10: with no history level 10 is needed, and with
    /// one previous job level 20.
    /// </summary>
    public bool CanUpgrade()
    {
        int j = 0;
        if (prevJobs != null)
            j = prevJobs.Length;
        if (level >= 10 + 10*j)
            return true;
        return false;
    }

    /// <summary>
    /// Appends the current job to the history and replaces it: with history A and job B, Promote(C)
    /// leaves history A, B and job C. The else branch handles a null or empty history.
    /// </summary>
    public void Promote(fjob nouJob)
    {
        //Capable of storing more than 1 previous job
        if(prevJobs != null && prevJobs.Length >= 1)
        {
            fjob[] newJobs = new fjob[prevJobs.Length + 1];
            for(int i=0; i<prevJobs.Length; i++)
            {
                newJobs[i] = prevJobs[i];
            }
            newJobs[newJobs.Length - 1] = job;
            job = nouJob;
            prevJobs = newJobs;
        }
        else
        {
            fjob[] newPrevJobs = new fjob[1];
            newPrevJobs[0] = job;
            job = nouJob;
            prevJobs = newPrevJobs;
        }
        toMan = null;

        // Column 5 of rows 0 to 4 of the job array supplies the vitality, strength, defense, speed
        // and range bonuses, in that order.
        int[,] bonuses = fgm.GetJobArray(nouJob);
        vitality += bonuses[0, 5];
        strength += bonuses[1, 5];
        defense += bonuses[2, 5];
        speed += bonuses[3, 5];
        range += bonuses[4, 5];
        Debug.Log(prevJobs.Length + " WW");
    }
}
