/*
 * Accessory base type for battle equipment. The XmlInclude list lets XmlSerializer write and read
 * each listed accessory subclass through a base-typed reference.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
[Serializable]
[XmlInclude(typeof(flowercrest))]
[XmlInclude(typeof(stonependant))]
[XmlInclude(typeof(woodshield))]
[XmlInclude(typeof(crumbler))]
[XmlInclude(typeof(firecloak))]
[XmlInclude(typeof(cavalierboots))]
[XmlInclude(typeof(loversamulet))]
[XmlInclude(typeof(dancingshoes))]
[XmlInclude(typeof(torch))]
public class battleAccessory : battleEquipable
{
    public battleAccessory() : base()
    {
    }
}
