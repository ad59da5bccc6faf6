/*
 * Lets a unit hide by placing a dark brush prop below it. While aiming, a ring reticle follows the
 * unit and turns red if obstacles already lie within 16 units; clicking then plays a deny sound
 * and aiming goes on. Otherwise a click finishes aiming. The obstacle test runs once per aiming
 * session, guarded by checkedForOverlap, and Reset and CancelAim clear both flags so the next
 * session tests again.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class hideout : ability
{
    SpriteRenderer sr;

    float radius = 16;

    bool checkedForOverlap = false;
    bool overlapping = false;

    public hideout()
    {
        name = "Hideout";
        description = "Conceal yourself in some foliage.";
    }

    public override void Reset()
    {
        overlapping = false;
        checkedForOverlap = false;
    }

    public override void CancelAim()
    {
        if (sr != null)
        {
            sr.GetComponent<Renderer>().enabled = false;
        }
        // Clearing both flags forces a fresh obstacle test when aiming starts again.
        checkedForOverlap = false;
        overlapping = false;
    }

    public override void AimUpdate()
    {
        parent = parent;
        if (sr == null)
        {
            // The reticle is created once; each aim places it around the unit where it stands now.
            sr = GameObject.Instantiate<GameObject>(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
            sr.GetComponent<radialReticle>().radius = 14;
        }
        sr.transform.position = parent.transform.position + new Vector3(0, 8);
        sr.GetComponent<Renderer>().enabled = true;
        // Tested only on the first aiming frame, so the colour and the verdict reflect where the
        // unit stood when aiming began.
        if (!checkedForOverlap)
        {
            checkedForOverlap = true;
            Color colorActive = new Color(0.7f, 0.2f, 0.2f);
            Color colorPassive = Color.white;
            if (Physics2D.OverlapCircle(parent.truePos, 16, abilityPrefabs.inst.fullObstMask) != null)
            {
                overlapping = true;
                sr.GetComponent<radialReticle>().SetColor(colorActive);
            }
            else
            {
                overlapping = false;
                sr.GetComponent<radialReticle>().SetColor(colorPassive);
            }
        }
        if (unit.mouseClick)
        {
            // A refused click leaves aiming active, so the player can cancel or keep aiming.
            if (overlapping)
            {
                soundPlayer.PlayFromResources("sounds/deny");
            }
            else
            {
                checkedForOverlap = false;
                overlapping = false;
                FinishAiming();
                sr.GetComponent<Renderer>().enabled = false;
            }
        }
    }

    public override void StartAbility()
    {
        GameObject fount = ((GameObject)Object.Instantiate(Resources.Load("flora/darkbrush")));
        fount.transform.position = parent.transform.position + new Vector3(0, -11);
        soundPlayer.PlaySound(19);
        soundPlayer.PlayFromResources("sounds/bloom");
        Transform sprt = fount.transform.Find("spr");
        if (sprt != null)
        {
            SpriteRenderer sr = sprt.GetComponent<SpriteRenderer>();
            if(sr != null)
            {
                if(mapInfo.inst != null)
                {
                    // The brush takes the map's foliage colour only when that colour is nearly
                    // opaque, with alpha above 0.9; otherwise the prefab's colour stays.
                    if(mapInfo.inst.foliageColor.a > 0.9f)
                    {
                        sr.color = mapInfo.inst.foliageColor;
                    }
                }
            }
        }
        parent.FinishActAbility(true);
    }
}
