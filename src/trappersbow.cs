/*
 * Bow whose hit stuns the defender half the time: Random.Range(0, 2) returns 0 or 1, and only 1
 * triggers Stun. Damage passes through unchanged, and Refresh rewrites the constructor's text and
 * category.
 */
using UnityEngine;

[System.Serializable]
public class trappersbow : battleWeapon
{
    public trappersbow()
    {
        name = "Trapper's Bow";
        description = "Stuns enemies occasionally.";
        longDescription = "User has a 1/2 chance to stun enemies.";
        wepType = weaponType.bow;
    }
    public override void Refresh()
    {
        name = "Trapper's Bow";
        description = "Stuns enemies occasionally.";
        longDescription = "User has a 1/2 chance to stun enemies.";
        wepType = weaponType.bow;
    }

    public override int DealingDamage(int dmg, unit owner, unit defender)
    {
        int i = Random.Range(0, 2);
        if (i != 1)
            return dmg;
        defender.Stun(owner);
        return dmg;
    }

    public override int ReceivingDamage(int dmg, unit owner, unit attacker)
    {
        return dmg;
    }
}
