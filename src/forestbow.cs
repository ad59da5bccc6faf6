/*
 * Bow whose hit pushes both fighters apart, shakes the camera and attaches particles, leaving
 * damage unchanged.
 */
using UnityEngine;

[System.Serializable]
public class forestbow : battleWeapon
{
    public forestbow()
    {
        name = "ForestBow";
        description = "Stealthy bow.";
        longDescription = "Allows ally to shoot arrows without breaking stealth.";
        wepType = weaponType.bow;
    }
    public override void Refresh()
    {
        
    }

    public override int DealingDamage(int dmg, unit owner, unit defender)
    {
        // movement points from the defender toward the owner. Adding it pushes the owner away, and
        // subtracting it pushes the defender away harder (120 against 70). Both also get 55 upward
        // velocity, and particles are attached to each body slightly in front of it.
        Vector2 movement = (owner.truePos - defender.truePos).normalized;

        owner.status.AddKnockBackVelocity(movement * 70);
        owner.status.AddKnockUpVelocity(55);
        defender.status.AddKnockBackVelocity(-movement * 120);
        defender.status.AddKnockUpVelocity(55);
        camScript.inst.StartRumble(7f, .5f, 30);
        GameObject g = Object.Instantiate(Resources.Load("blockadeParticles")) as GameObject;
        g.transform.parent = owner.drawer.drawBody;
        g.transform.localPosition = new Vector3(0, 0, .1f);

        g = Object.Instantiate(Resources.Load("blockadeParticles")) as GameObject;
        g.transform.parent = defender.drawer.drawBody;
        g.transform.localPosition = new Vector3(0, 0, .1f);

        Debug.Log("PROPELLOS IS IN EFFECT");
        return dmg;
    }

    public override int ReceivingDamage(int dmg, unit owner, unit attacker)
    {
        return dmg;
    }
}
