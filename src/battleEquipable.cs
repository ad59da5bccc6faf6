/*
 * Shared base for every in-battle weapon, accessory and consumable. Subclasses override the
 * damage, phase and aiming hooks; here those hooks do nothing or pass damage through unchanged.
 * MakeUse wraps the item in a useItem action for a unit, and AimUpdate stores that action as user
 * before handing off to AimUpdateChild. The justAdded flag and the represented count hold
 * inventory bookkeeping that caravan reads and resets.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlInclude(typeof(battleWeapon))]
[XmlInclude(typeof(battleAccessory))]
[XmlInclude(typeof(battleConsumable))]
public class battleEquipable : equipable
{

    public bool usable;  //Can this equipable be used in battle
    public bool canUseAbilityAfterward;

    int currentCooldown;
    /// <summary>
    /// Runtime references are excluded from XML, so a saved item keeps only its own settings.
    /// </summary>
    [XmlIgnore]
    public useItem user; //If this can be used, this is the "context" (i.e. for abilities) that this item can be used in.
    public bool expendsMove = true;
    public bool noMoveAfterCast = true;
    public bool noMoveDuringCast = true;
    public bool moveAfterUse = false;
    [XmlIgnore]
    public unit self;

    bool justAdded;
    /// <summary>
    /// How many inventory entries this object stands for; it starts at 1.
    /// </summary>
    int numberRepresentingInInventory = 1;

    public battleEquipable() : base()
    {
    }
    public int Cooldown()
    {
        return currentCooldown;
    }
    /// <summary>
    /// By default outgoing damage passes through, so 3 in gives 3 out. Weapons override this to
    /// change the number or add effects.
    /// </summary>
    public virtual int DealingDamage(int dmg, unit owner, unit defender)
    {
        return dmg;
    }
    public virtual int ReceivingDamage(int dmg, unit owner, unit attacker)
    {
        return dmg;
    }
    public virtual void Refresh()
    {

    }
    public virtual void Initialize(unit owner)
    {

    }
    public virtual void PlanningPhase()
    {

    }
    public virtual void ActingPhase()
    {

    }
    public void SetJustAdded(bool b)
    {
        justAdded = b;
    }
    public bool WasJustAdded()
    {
        return justAdded;
    }
    public int GetNumberRepresenting()
    {
        return numberRepresentingInInventory;
    }
    public void SetNumberRepresenting(int num)
    {
        numberRepresentingInInventory = num;
    }
    public virtual void OnUnstealth()
    {

    }
    public virtual void Use()
    {
        
    }
    public virtual void CancelAim()
    {

    }
    public virtual void AimUpdate(useItem parentUse)
    {
        user = parentUse;
        AimUpdateChild();
    }
    public virtual void AimUpdateChild()
    {

    }
    public virtual void ActUpdate()
    {

    }

    /// <summary>
    /// Builds the action used to wield this item, taking its sprite path from spriteFilename under
    /// items/. DoReset runs before toUse is assigned and before AdjustUseParameters, so subclass
    /// adjustments are applied after the reset.
    /// </summary>
    public useItem MakeUse(unit parent)
    {
        useItem ui = new useItem();
        ui.parent = parent;
        ui.overrideSpriteFilePath = "items/" + spriteFilename;
        ui.DoReset();
        ui.toUse = this;
        AdjustUseParameters(ui);
        return ui;
    }

    protected virtual void AdjustUseParameters(useItem ui)
    {

    }
}
