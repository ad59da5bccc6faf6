/*
 * Sword whose hit knocks the defender back and up, shakes the camera and attaches particles to the
 * defender, leaving damage unchanged.
 */
using UnityEngine;

[System.Serializable]
public class propellos : battleWeapon
{
    public propellos()
    {
        name = "Propellos";
        description = "Knocks enemies back.";
        longDescription = "On damaging an enemy, target will be knocked backwards.";
        wepType = weaponType.sword;
    }
    public override void Refresh()
    {

    }

    public override int DealingDamage(int dmg, unit owner, unit defender)
    {
        // n points from the defender toward the owner, so -n * 90 pushes the defender directly
        // away from the attacker, with 45 upward.
        Vector2 n = (owner.truePos - defender.truePos).normalized;
        defender.status.AddKnockBackVelocity(-n * 90);
        defender.status.AddKnockUpVelocity(45);
        camScript.inst.StartRumble(7f, .5f, 30);

        GameObject g = Object.Instantiate(Resources.Load("blockadeParticles")) as GameObject;
        g.transform.parent = defender.drawer.drawBody;
        g.transform.localPosition = new Vector3(0, 0, .3f);
        return dmg;
    }

    public override int ReceivingDamage(int dmg, unit owner, unit attacker)
    {
        return dmg;
    }
}
