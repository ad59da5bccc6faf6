/*
 * Shows one item in a UI slot: its name, description, sprite, type label and icon, weapon-type
 * sprite and an optional silver price. SetItem fills every display field from an item, or clears
 * them when given null. Refresh re-applies the held item. Update types out a long description one
 * character per frame and wraps it when it grows too wide, while fading a background in or out
 * depending on whether a name is shown. MouseOver and RightClick test this object's collider
 * against the mouse through the caravan menu camera.
 */
using UnityEngine;

public class itemDisplay : MonoBehaviour
{
    public item holding;
    private string name = string.Empty;
    private Sprite image;
    private string imageFilename = string.Empty;
    private string description = string.Empty;

    public TextMesh nameMesh;
    public TextMesh descMesh;
    public SpriteRenderer imageRend;
    public SpriteRenderer boxRend;
    public characterCard belongTo;

    public SpriteRenderer highlight;

    public manDrawer currentEquipper;

    public bool longDescriptorBox;
    /// <summary>
    /// Update inserts a line break once the description renderer's bounds grow wider than this.
    /// </summary>
    float width = 100;

    public SpriteRenderer typeIcon;
    public Sprite wepSprite;
    public Sprite accSprite;
    public Sprite conSprite;


    public float maxBGAlpha = 1;
    public SpriteRenderer bigDescriptorBG;

    public TextMesh silver;
    public GameObject silverIcon;

    /// <summary>
    /// This is the last long description whose reveal was started. Comparing against it means
    /// calling SetItem again with the same item does not blank text that is still being typed.
    /// </summary>
    string prevDesc = string.Empty;

    public TextMesh typeText;

    public SpriteRenderer weaponTypeSprite;

    void Start()
    {
        Refresh();
        descMesh.text = string.Empty;
    }

    /// <summary>
    /// A cost of -1, the default, leaves the silver text empty, and any cost of 0 or more is
    /// printed. owner is never read here. A null item clears every field and hides the box.
    /// </summary>
    public void SetItem(item i, partyMember owner = null, int cost = -1)
    {
        if (i == null)
        {
            holding = null;
            name = string.Empty;
            imageFilename = string.Empty;
            description = string.Empty;
            descMesh.text = string.Empty;
            image = null;

            boxRend.enabled = false;

            if (weaponTypeSprite != null)
            {
                weaponTypeSprite.sprite = null;
            }

            // Resetting the index to 0 means Update has nothing left to reveal from the now empty
            // description.
            k = 0;

            if (typeText != null)
            {
                typeText.text = string.Empty;
            }

            if (typeIcon != null)
            {
                typeIcon.enabled = false;
            }

            if (silverIcon != null) { silverIcon.SetActive(false); }
            if (silver != null) { silver.text = string.Empty; }
        }
        else
        {

            holding = i;
            name = i.name;
            imageFilename = i.spriteFilename;
            description = i.description;

            if (i is battleWeapon)
            {
                battleWeapon i2 = (battleWeapon)i;
                // The path ends in wep_ followed by the weapon type's enum name in lower case.
                Sprite s = Resources.Load<Sprite>("abilityArt/weapons/wep_" + i2.wepType.ToString().ToLower());
                if (weaponTypeSprite != null)
                {
                    weaponTypeSprite.sprite = s;
                }
            }
            else
            {
                if (weaponTypeSprite != null)
                {
                    weaponTypeSprite.sprite = null;
                }
            }

            if (longDescriptorBox)
            {
                // In long mode the long description replaces the short one. Update types it out,
                // and the final lines of this method leave descMesh alone.
                description = i.longDescription;

                if (description != prevDesc)
                {
                    k = 0;
                    descMesh.text = string.Empty;
                    prevDesc = description;
                }
            }

            boxRend.enabled = true;

            if (typeText != null)
            {
                if(holding is battleWeapon)
                {
                    typeText.text = "Weapon (" + ((battleWeapon)holding).wepType + ")";
                }
                else if(holding is battleAccessory)
                {
                    typeText.text = "Accessory";
                }
                else if(holding is battleConsumable)
                {
                    typeText.text = "Consumable";
                }
                else if(holding is keyItem)
                {
                    typeText.text = "Key Item";
                }
                else
                {
                    typeText.text = string.Empty;
                }
            }

            if (typeIcon != null)
            {
                typeIcon.enabled = true;

                // These checks compare exact runtime types. An item of any subclass of weapon,
                // accessory or consumable matches none of them, so the icon keeps whatever sprite
                // it already had.
                if (holding.GetType() == typeof(weapon)) { typeIcon.sprite = wepSprite; }
                if (holding.GetType() == typeof(accessory)) { typeIcon.sprite = accSprite; }
                if (holding.GetType() == typeof(consumable)) { typeIcon.sprite = conSprite; }

            }

            if (silverIcon != null) { silverIcon.SetActive(true); }
            if (silver != null)
            {
                silver.text = string.Empty;
                if (cost > -1) { silver.text = (cost).ToString(); }

            }
        }

        // This runs after both branches, so a null item also blanks the name and, outside long
        // mode, the description.
        nameMesh.text = name;
        if (!longDescriptorBox) { descMesh.text = description; }

        image = Resources.Load<Sprite>("items/" + imageFilename);
        imageRend.sprite = image;
    }

    /// <summary>
    /// With a held item this defers to SetItem. Without one it clears the meshes and image, then
    /// rewrites them from the stored name, description and filename.
    /// </summary>
    public void Refresh()
    {
        if (holding != null)
        {
            SetItem(holding);
        }
        else
        {
            nameMesh.text = string.Empty;
            descMesh.text = string.Empty;
            image = null;
            imageRend.sprite = null;

            if (typeIcon != null)
            {
                typeIcon.enabled = false;
            }
        }

        nameMesh.text = name;
        if (!longDescriptorBox) { descMesh.text = description; }

        image = Resources.Load<Sprite>("items/" + imageFilename);
        imageRend.sprite = image;
    }

    /// <summary>
    /// k is the index of the next description character Update appends in long mode, and setting it
    /// to 0 restarts the reveal. ldba is the current background alpha.
    /// </summary>
    int k;
    float ldba;

    void Update()
    {
        // The frame box is visible only while an image sprite is set and its renderer is enabled.
        boxRend.enabled = (imageRend.sprite != null && imageRend.enabled == true);

        if (longDescriptorBox)
        {

            if (k < description.Length)
            {
                // One character is added per frame, so a 120-character description takes 120
                // frames to finish.
                descMesh.text = descMesh.text + description.ToCharArray()[k];
                k++;

                // Once the width overflows, the last space typed so far becomes a newline, moving
                // the word in progress to the next line. If there is no space yet, nothing wraps
                // and the check runs again on the next frame.
                if (descMesh.GetComponent<Renderer>().bounds.size.x > width)
                {
                    for (int i = descMesh.text.Length - 1; i >= 0; i--)
                    {
                        if (descMesh.text.ToCharArray()[i] == ' ')
                        {
                            descMesh.text = descMesh.text.Substring(0, i) + "\n" + descMesh.text.Substring(i + 1, descMesh.text.Length - i - 1);
                            break;
                        }
                    }
                }
            }
        }

        if (longDescriptorBox && bigDescriptorBG != null)
        {
            // The alpha changes by 4 per second, so a fade from 0 to a maxBGAlpha of 1 takes a
            // quarter second. An empty name, meaning no item, fades the background out.
            if (name == string.Empty) { ldba -= Time.deltaTime * 4; }
            else { ldba += Time.deltaTime * 4; }

            // This clamps the alpha to the range 0 to maxBGAlpha.
            if (ldba < 0) { ldba = 0; }
            if (ldba > maxBGAlpha) { ldba = maxBGAlpha; }

            tools.SetAlpha(bigDescriptorBG, ldba);
        }
    }

    public bool MouseOver()
    {
        // An empty slot always reports false, wherever the mouse is.
        if (holding != null && GetComponent<Collider2D>().OverlapPoint(caravanMenu.inst.caravanCam.ScreenToWorldPoint(FInput.mousePosition)))
        {
            return true;
        }
        return false;
    }

    public bool RightClick()
    {
        // This is true for a right-button press, or a double click as reported by fgm.DoubleClick,
        // over a filled slot.
        return (MouseOver() && (FInput.GetMouseButtonDown(1) || fgm.DoubleClick() ));
    }
}
