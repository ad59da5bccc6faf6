/*
 * Sword that adds 1 damage on a coin flip: Random.Range(0, 2) gives 0 or 1, and only 1 adds the
 * bonus, so a 5-damage hit deals 5 or 6. Refresh restores the same text and category.
 */
using UnityEngine;

[System.Serializable]
public class longsword : battleWeapon
{
    public longsword()
    {
        name = "Longsword";
        description = "Deals extra damage occasionally.";
        longDescription = "User has a chance to deal extra damage.";
        wepType = weaponType.sword;
    }
    public override void Refresh()
    {
        name = "Longsword";
        description = "Deals extra damage occasionally.";
        longDescription = "User has a chance to deal extra damage.";
        wepType = weaponType.sword;
    }

    public override int DealingDamage(int dmg, unit owner, unit defender)
    {
        int i = Random.Range(0, 2);
        if (i != 1)
            return dmg;
        return dmg + 1;
    }

    public override int ReceivingDamage(int dmg, unit owner, unit attacker)
    {
        return dmg;
    }
}
