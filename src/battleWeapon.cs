/*
 * Weapon base type that adds a weapon category, defaulting to sword, and registers weapon
 * subclasses for XML. The copy constructor carries over only the category.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
[Serializable]
[XmlInclude(typeof(longsword))]
[XmlInclude(typeof(earthshaker))]
[XmlInclude(typeof(longbow))]
[XmlInclude(typeof(trappersbow))]
[XmlInclude(typeof(forestbow))]
[XmlInclude(typeof(propellos))]
[XmlInclude(typeof(donut))]
[XmlInclude(typeof(unwieldypike))]
public class battleWeapon : battleEquipable
{
    public weaponType wepType = weaponType.sword;
    public battleWeapon() : base()
    {
        wepType = weaponType.sword;
    }
    public battleWeapon(battleWeapon be)
    {
        wepType = be.wepType;
    }
}
