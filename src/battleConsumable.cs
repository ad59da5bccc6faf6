/*
 * Consumable base type for battle equipment that registers its subclasses for XML serialization.
 * destroyOnUse starts true, and Drop is an empty hook for subclasses.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
[Serializable]
[XmlInclude(typeof(cherrybomb))]
[XmlInclude(typeof(vulnerary))]
[XmlInclude(typeof(redflora))]
[XmlInclude(typeof(flaros))]
[XmlInclude(typeof(woolsprout))]
[XmlInclude(typeof(donut))]
public class battleConsumable : battleEquipable
{

    public bool destroyOnUse = true;
    public bool used;

    public battleConsumable()
    {

    }
    public virtual void Drop()
    {

    }
}
