/*
 * Base data for every item: names, descriptions, flags and a sprite filename, with helpers that
 * load the sprite and fill in a missing description.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class item
{
    public string name;
    public string description;
    public string longDescription;
    public bool useableInBattle;
    public bool consumedOnUse;
    public bool descriptionAssigned;     //Has it wasted resources to go find its description yet?
    public string spriteFilename = string.Empty;
    public item()
    {
        name = string.Empty;
        description = string.Empty;
        longDescription = string.Empty;
        descriptionAssigned = false;
    }
    public item(item i)
    {
        name = i.name;
        description = i.description;
        longDescription = i.longDescription;
        useableInBattle = i.useableInBattle;
        consumedOnUse = i.consumedOnUse;
        spriteFilename = i.spriteFilename;
    }
    /// <summary>
    /// Uses the item name when spriteFilename has at most one character and saves it back, then
    /// loads the sprite from Resources under items/.
    /// </summary>
    public Sprite FindSprite()
    {
        if (spriteFilename.Length <= 1)
            spriteFilename = name;
        return Resources.Load<Sprite>("items/" + spriteFilename);
    }
    public static Sprite FindItemSprite(string itemName)
    {
        return Resources.Load<Sprite>("items/" + itemName);
    }
    /// <summary>
    /// Fills the description only when it has two characters or fewer, and only when the looked-up
    /// text is longer than two. An item whose exact type is weapon also copies the weapon category
    /// from the matching battle weapon.
    /// </summary>
    public void GetDescriptionFromScript()
    {
        if (description.Length > 2)
            return;
        string d = getBattleEquipable.GetDescription(name);
        if (d.Length > 2)
        {
            description = d;
            longDescription = d;
            descriptionAssigned = true;
            if (this.GetType() == typeof(weapon))
            {
                Debug.Log("CHECK");
                ((weapon)this).wepType = ((battleWeapon)getBattleEquipable.GetBattleEquipable(name)).wepType;
                Debug.Log(((battleWeapon)getBattleEquipable.GetBattleEquipable(name)).wepType);
            }
        }
    }
}
