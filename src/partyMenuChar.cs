/*
 * Fills one party slot in the menu: portrait, level, name and three item indicators. The drawing
 * is rebuilt only when the member, job or level changes. The item indicators are refreshed on
 * every call, and the pin follows drafted each frame.
 */
using UnityEngine;


public class partyMenuChar : MonoBehaviour
{
    public TextMesh level;
    public TextMesh name;
    public SpriteRenderer[] items;
    public manDrawer drawer;
    public SpriteRenderer mobDraw;
    public SpriteRenderer front;
    public SpriteRenderer back;
    public Collider2D col;
    public partyMember current;
    public ParticleSystem draftParticles;
    public SpriteRenderer pin, selected;
    public GameObject drawerParent;
    Sprite[] ss;
    /// <summary>
    /// Starts at -1 so the first comparison with any real level counts as a change.
    /// </summary>
    int prevLevel=-1;
    public bool drafted;
    fjob lastJob;

    public void SetPartyMember(partyMember pm)
    {
        // Skips rebuilding the portrait when the same member is shown again with the same job and
        // level.
        if (current != pm || lastJob!=pm.job || prevLevel!=pm.level)
        {
            lastJob = pm.job;
            man man = pm.ToMan();
            // A mobName longer than one character shows the first sprite under mobs/ with that
            // name. The character drawer is hidden by scaling it to zero.
            if (man.mobName.Length > 1)
            {
                drawerParent.transform.localScale = Vector3.zero;
                mobDraw.sprite = Resources.LoadAll<Sprite>("mobs/" + man.mobName)[0];
            }
            else
            {
                drawerParent.transform.localScale = Vector3.one;
                mobDraw.sprite = null;
            }
            drawer.SetMan(man);
            level.text = pm.level.ToString();
            name.text = pm.character.ToString();
            prevLevel = pm.level;
        }
        current = pm;

        // Loaded on first use and then reused. Index 0 is the empty box, and 1 to 3 mark a weapon,
        // an accessory and a consumable.
        if (ss == null)
        {
            ss = Resources.LoadAll<Sprite>("itemBoxSimplified");
        }

        items[0].sprite = ss[0];
        items[1].sprite = ss[0];
        items[2].sprite = ss[0];

        if (pm.currentWeapon != null)
        {
            items[0].sprite = ss[1];
        }
        if (pm.currentAccessory != null)
        {
            items[1].sprite = ss[2];
        }
        if (pm.currentConsumable != null)
        {
            items[2].sprite = ss[3];
        }
    }

    private void LateUpdate()
    {
        // Runs after Update, so the pin shows the drafted value as of the end of the frame.
        if (pin != null)
        {
            pin.enabled = drafted;
        }
        
    }
}
