/*
 * Holds the player's party, item inventory, key items and currencies, and edits them by rebuilding
 * arrays one element larger or smaller. Inventory changes go through AddItem and RemoveItemNum,
 * which keep items sorted by name, and CleanUpItems drops entries whose names are under two
 * characters. Victory keeps members and items that carry just-added flags by clearing those flags,
 * while Defeat removes them. SetParent must be called before PerformFixes or AddPartyMember(man),
 * because both record facts on the parent save.
 */
using UnityEngine;

public class caravan
{
    public partyMember[] party;
    public battleEquipable[] inventory;
    public keyItem[] keys;
    public static caravan inst;

    gameSave parent;
    public int silver;
    public int blood;
    public int light;
    public int shadow;

    public caravan()
    {
        party = new partyMember[0];
        inventory = new battleEquipable[0];
        keys = new keyItem[0];
    }

    public void SetParent(gameSave parent)
    {
        this.parent = parent;
    }
    public bool HasPartyMember(string name)
    {
        // Compares against the lowercased enum name of each member's character, so the match
        // ignores case.
        name = name.ToLower();
        for (int i = 0; i < party.Length; i++)
        {
            if (party[i].character.ToString().ToLower() == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true as soon as any member reaches its level threshold for promotion.
    /// </summary>
    public bool PromotionAvailable()
    {
        for(int i=0; i<party.Length; i++)
        {
            if (party[i].CanUpgrade())
                return true;
        }
        return false;
    }
    public bool HasPartyMember(flamChar fc)
    {
        for(int i=0; i<party.Length; i++)
        {
            if(party[i].character == fc)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first member with that character, or null when none matches.
    /// </summary>
    public partyMember CallPartyMember(flamChar fc)
    {
        for (int i = 0; i < party.Length; i++)
        {
            if (party[i].character == fc)
            {
                return party[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Removes items whose name is shorter than two characters, stepping i back because each
    /// removal shifts the next item into the same slot. Each party member then clears its equipped
    /// items by the same rule.
    /// </summary>
    public void CleanUpItems()
    {
        for(int i=0; i<inventory.Length; i++)
        {
            if (inventory[i].name.Length < 2)
            {
                RemoveItemNum(i);
                i--;
            }
        }
        for(int i=0; i<party.Length; i++)
        {
            party[i].CleanUpItems();
        }
    }
    /// <summary>
    /// Records the lowercased character name plus _in_party as a fact for each current member.
    /// </summary>
    public void PerformFixes()
    {
        for(int i=0; i<party.Length; i++)
        {
            parent.AddFact(party[i].character.ToString().ToLower() + "_in_party");
        }
    }
    /// <summary>
    /// Copies level, experience and stats from the man onto the member with the same character and
    /// stops at the first match. Equipment slots are copied from the unit only when one is given. A
    /// man with no character, or with no matching member, changes nothing.
    /// </summary>
    public void IncorporateAllyStats(man m, unit u = null)
    {
        if (m.currentCharacter == flamChar.None)
            return;
        for(int i=0; i<party.Length; i++)
        {
            if(party[i].character == m.currentCharacter)
            {
                party[i].level = m.level;
                party[i].experience = m.experience;
                party[i].vitality = m.vitality;
                party[i].strength = m.strength;
                party[i].defense = m.defense;
                party[i].speed = m.speed;
                party[i].range = m.range;
                if (u != null)
                {
                    party[i].currentWeapon = u.currentWeapon;
                    party[i].currentAccessory = u.currentAccessory;
                    party[i].currentConsumable = u.currentConsumable;
                }
                return;
            }
        }
    }


    /// <summary>
    /// Copies the same stats directly into the given member, without searching and without touching
    /// equipment.
    /// </summary>
    public void IncorporateAllyStats(man m, partyMember pm)
    {
        pm.level = m.level;
        pm.experience = m.experience;
        pm.vitality = m.vitality;
        pm.strength = m.strength;
        pm.defense = m.defense;
        pm.speed = m.speed;
        pm.range = m.range; 
    }
    /// <summary>
    /// Undoes a lost level: removes members and items still flagged as just added, then removes
    /// every newly acquired member.
    /// </summary>
    public void Defeat()
    {
        //Remove any just added members, any items
        for(int i=0; i<party.Length; i++)
        {
            if (party[i].justAddedThisLevel)
            {
                RemovePartyNum(i);
                i--;
            }
        }
        for(int i=0; i<inventory.Length; i++)
        {
            if (inventory[i].WasJustAdded())
            {
                RemoveItemNum(i);
                i--;
            }
        }
        // Each pass removes one newly acquired member and restarts the scan from index 0. The loop
        // ends on the first pass that finds none.
        while (true)
        {
            bool d = false;
            for (int i = 0; i < party.Length; i++)
            {
                if (party[i] != null && party[i].newlyAcquired)
                {
                    RemovePartyNum(i);
                    d = true;
                    break;
                }
            }
            if (d)
                continue;
            else
                break;
        }
    }

    /// <summary>
    /// Clears the just-added flags so a later Defeat no longer removes these members and items.
    /// </summary>
    public void Victory()
    {
        for (int i = 0; i < party.Length; i++)
        {
            party[i].justAddedThisLevel = false;
        }

        for (int i = 0; i < inventory.Length; i++)
        {
            inventory[i].SetJustAdded(false);
        }
    }
    /// <summary>
    /// Copies every member except index i into an array one shorter, keeping their order. An index
    /// at or past the end is logged and nothing changes.
    /// </summary>
    public void RemovePartyNum(int i)
    {
        Debug.Log("DELETING");
        if (i >= party.Length)
        {
            Debug.Log("inventory index outside of inventory");
            return;
        }
        partyMember[] newParty = new partyMember[party.Length - 1];
        int p = 0;
        for (int o = 0; o < party.Length; o++)
        {
            if (o != i)
            {
                newParty[p] = party[o];
                p++;
            }
        }
        party = newParty;
    }

    /// <summary>
    /// Records the in-party fact on the parent save, appends a fresh member for the man's
    /// character, and fills its level, experience and stats from the man.
    /// </summary>
    public partyMember AddPartyMember(man m)
    {
        parent.AddFact(m.currentCharacter.ToString().ToLower() + "_in_party");
        partyMember[] newParty = new partyMember[party.Length + 1];
        for (int i = 0; i < party.Length; i++)
        {
            newParty[i] = party[i];
        }
        newParty[party.Length] = new partyMember();
        newParty[party.Length].character = m.currentCharacter;
        party = newParty;
        IncorporateAllyStats(m, newParty[party.Length-1]);
        return party[party.Length - 1];
    }
    /// <summary>
    /// Appends the given member unchanged and returns it. No fact is recorded and duplicates are
    /// not checked.
    /// </summary>
    public partyMember AddPartyMember(partyMember pm)
    {
        partyMember[] newParty = new partyMember[party.Length + 1];
        for (int i = 0; i < party.Length; i++)
        {
            newParty[i] = party[i];
        }
        newParty[party.Length] = pm;
        party = newParty;
        return pm;
    }

    /// <summary>
    /// Spends silver only when enough is held. With 10 silver, Pay(15) returns false and leaves 10,
    /// while Pay(4) leaves 6.
    /// </summary>
    public bool Pay(int amt)
    {
        if (silver < amt)
            return false;
        silver -= amt;
        return true;
    }

    /// <summary>
    /// Always succeeds.
    /// </summary>
    public bool Earn(int amt)
    {
        silver += amt;
        return true;
    }
    /// <summary>
    /// Appends the item, sorts the inventory by name, then strips entries with too-short names. The
    /// new item can therefore end up at any index or be removed.
    /// </summary>
    public void AddItem(battleEquipable e)
    {
        battleEquipable[] newInv = new battleEquipable[inventory.Length + 1];
        for(int i=0; i<inventory.Length; i++)
        {
            newInv[i] = inventory[i];
        }
        newInv[inventory.Length] = new battleEquipable();
        newInv[inventory.Length] = e;
        inventory = newInv;
        AlphabetizeItems();
        CleanUpItems();
    }

    /// <summary>
    /// Skips the key when one with the same name, ignoring case, is already held.
    /// </summary>
    public void AddKey(keyItem key)
    {
        Debug.Log("Adding key item: " + key.name);
        if (HasKey(key.name))
        {
            return;
        }
        keys = tools.AddToArray(keys, key);
    }
    /// <summary>
    /// Builds a key item whose short and long descriptions are the same text. An empty filename
    /// makes the sprite filename the key's name.
    /// </summary>
    public void AddKey(string name, string description, string filename="")
    {
        keyItem ki = new keyItem();
        ki.name = name;
        ki.description =description;
        ki.longDescription = description;
        ki.spriteFilename = filename;
        if (filename == string.Empty)
        {
            ki.spriteFilename = name;
        }
        AddKey(ki);
    }

    public bool HasKey(string keyname)
    {
        for(int i=0; i<keys.Length; i++)
        {
            if (keys[i].name.ToLower() == keyname.ToLower())
                return true;
        }
        return false;
    }

    /// <summary>
    /// Removes only the first key whose name matches ignoring case, and reports whether one was
    /// found.
    /// </summary>
    public bool RemoveKey(string keyname)
    {
        for(int i=0; i<keys.Length; i++)
        {
            Debug.Log("Comparing... " + keys[i].name + " and " + keyname);
            if (keys[i].name.ToLower().Equals(keyname.ToLower()))
            {
                Debug.Log("Removing key: " + keyname);
                keys = tools.RemoveFromArray<keyItem>(keys, i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same one-shorter rebuild as RemovePartyNum, followed by a re-sort by name.
    /// </summary>
    public void RemoveItemNum(int i)
    {
        Debug.Log("DELETING");
        if(i >= inventory.Length)
        {
            Debug.Log("inventory index outside of inventory");
            return;
        }
        battleEquipable[] newInv = new battleEquipable[inventory.Length - 1];
        int p = 0;
        for (int o = 0; o < inventory.Length; o++)
        {
            if(o != i)
            {
                newInv[p] = inventory[o];
                p++;
            }
        }
        inventory = newInv;
        AlphabetizeItems();
    }
    /// <summary>
    /// Bubble sort by name using string.Compare. The done flag records whether a pass swapped
    /// anything, and passes repeat until one makes no swap. For Torch, Donut the first pass swaps
    /// them to Donut, Torch, and the second pass ends the loop.
    /// </summary>
    void AlphabetizeItems()
    {
        //Using bubblesort
        bool done = true;
        if (inventory.Length <= 1)
            return;
        while (done)
        {
            done = false;
            for (int i = 1; i < inventory.Length; i++)
            {
                if (string.Compare(inventory[i-1].name, inventory[i].name) > 0)
                {
                    //Swap
                    battleEquipable t = inventory[i];
                    inventory[i] = inventory[i - 1];
                    inventory[i - 1] = t;
                    done = true;
                }
            }
        }
    }

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Compacts the inventory by dropping null slots while keeping order, so a, null, b becomes a,
    /// b.
    /// </summary>
    public void FixInventory()
    {
        int c = 0;
        for (int i = 0; i < inventory.Length; i++)
        {
            if (inventory[i] != null)
                c++;
        }
        battleEquipable[] news = new battleEquipable[c];

        int p = 0;
        for (int i = 0; i < inventory.Length; i++)
        {
            if (inventory[i] != null)
            {
                news[p] = inventory[i];
                p++;
            }
        }


        inventory = news;
    }
    /// <summary>
    /// Resets every item's represented count to 1.
    /// </summary>
    public void AbridgeInventory()
    {
        for(int i=0; i<inventory.Length; i++)
        {
            inventory[i].SetNumberRepresenting(1);
            continue;
        }
    }
    /// <summary>
    /// Also resets every item's represented count to 1.
    /// </summary>
    public void UnabridgeInventory()
    {
        for(int i=0; i<inventory.Length; i++)
        {
            inventory[i].SetNumberRepresenting(1);
        }
    }
}
