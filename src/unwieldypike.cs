/*
 * Spear that always adds 1 damage to its hit and hurts its wielder.
 */
using UnityEngine;

[System.Serializable]
public class unwieldypike : battleWeapon
{
    public unwieldypike()
    {
        name = "Unwieldy Pike";
        description = "Deals extra damage to target; often hurts user.";
        longDescription = "User will deal 1 extra damage, but often will be hurt in the process.";
        wepType = weaponType.spear;
    }
    public override void Refresh()
    {
        name = "Unwieldy Pike";
        description = "Deals extra damage to target; often hurts user.";
        longDescription = "User will deal 1 extra damage, but often will be hurt in the process.";
        wepType = weaponType.spear;
    }

    public override int DealingDamage(int dmg, unit owner, unit defender)
    {
        // With int arguments, Random.Range excludes its upper bound, so Range(0, 1) always returns
        // 0. The owner therefore takes 1 damage on every hit, and a 3-damage hit deals 4.
        int i = Random.Range(0, 1);
        if (i != 1)
        {
            owner.Damage(1);
        }
        return dmg + 1;
    }

    public override int ReceivingDamage(int dmg, unit owner, unit attacker)
    {
        return dmg;
    }
}
