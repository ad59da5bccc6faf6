/*
 * Plain item categories used outside battle. equipable is the shared parent, keyItem builds named
 * quest items, and weapon, accessory and consumable have copy constructors that duplicate text,
 * flags and sprite filename from another instance.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class equipable : item
{
    public equipable() : base()
    {
    }
}

[Serializable]
public class keyItem : item
{
    public keyItem() : base()
    {

    }
    /// <summary>
    /// Matches the exact, case-sensitive string. Only boat is known, and any other input returns
    /// null.
    /// </summary>
    public static keyItem GetKeyItem(string s)
    {
        keyItem k = new keyItem();
        switch (s)
        {
            case "boat":
                k.name = "Boat";
                k.longDescription = "That boatt! Right thereee! Surely it could be offff useee?";
                return k;
        }
        return null;
    }
}

[Serializable]
public class weapon : equipable
{
    public weaponType wepType;
    public int type;
    
    public Color primaryColor = Color.white;

    /// <summary>
    /// A new weapon defaults to the sword category.
    /// </summary>
    public weapon()
    {
        wepType = weaponType.sword;
    }
    public weapon(int typ, bool grt, int str, int crt)
    {

    }
    /// <summary>
    /// Copies the weapon category and color along with the shared item text, flags and sprite
    /// filename.
    /// </summary>
    public weapon(weapon i)
    {
        wepType = i.wepType;
        primaryColor = i.primaryColor;
        name = i.name;
        name = i.name;
        description = i.description;
        longDescription = i.longDescription;
        useableInBattle = i.useableInBattle;
        consumedOnUse = i.consumedOnUse;
        spriteFilename = i.spriteFilename;
        
    }


}

[Serializable]
public class accessory : equipable
{
    public accessory() : base()
    {
        name = string.Empty;
        description = string.Empty;
        longDescription = string.Empty;
    }
    public accessory(accessory i)
    {
        name = i.name;
        description = i.description;
        longDescription = i.longDescription;
        useableInBattle = i.useableInBattle;
        consumedOnUse = i.consumedOnUse;
        spriteFilename = i.spriteFilename;
    }
}
[Serializable]
public class consumable : equipable
{
    public consumable() : base()
    {
        name = string.Empty;
        description = string.Empty;
        longDescription = string.Empty;
    }
    /// <summary>
    /// Builds a consumable from an accessory's item fields rather than from another consumable.
    /// </summary>
    public consumable(accessory i)
    {
        name = i.name;
        description = i.description;
        longDescription = i.longDescription;
        useableInBattle = i.useableInBattle;
        consumedOnUse = i.consumedOnUse;
        spriteFilename = i.spriteFilename;
    }
}
