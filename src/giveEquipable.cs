/*
 * Awards an item in the peaceful scene, then yields each frame until the returned object compares
 * equal to null, as destroyed Unity objects do.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class giveEquipable : doRoutine {
    public string toGive;
    private GameObject g = null;
    public override IEnumerator Do()
    {
        g = itemStuff.AwardItemInPeace(toGive);
        while (g != null)
        {
            yield return 1;
        }
    }
}
