/*
 * Displays one item in the party menu, with its sprite, name, description, a count, the character
 * who equips it, and a background colour by item kind. SetItem fills everything, and RefreshItem
 * redraws the sprite and labels when current no longer matches previous. Awake creates the count
 * label that SetItem writes.
 */
using UnityEngine;

public class partyMenuItem : MonoBehaviour
{
    public SpriteRenderer itemSprite;
    public SpriteRenderer fore;
    public SpriteRenderer back;
    public TextMesh name;
    public TextMesh smallDesc;
    public manDrawer currentEquipper;
    public Color wepCol, accCol, conCol;
    public Collider2D col;
    public item current;
    public partyMember currentOwner;
    public int refToInventory;
    public item previous;
    TextMesh numberDisplay;

    void Awake()
    {
        // Creates an outlined text object from resources, parented to this item, to show the stack
        // count.
        numberDisplay = GameObject.Instantiate(Resources.Load<GameObject>("basicOutlinedText")).GetComponent<TextMesh>();
        numberDisplay.transform.parent = transform;
        numberDisplay.transform.localPosition = new Vector3(-2f, 2f, -3);
        numberDisplay.text = "";
    }

    private void Start()
    {
        // Buttons on this item use the party menu's camera.
        if (GetComponent<menuButton>() != null)
        {
            GetComponent<menuButton>().SetCamera(partyMenu.inst.cam);
        }
    }

    public void RefreshItem()
    {
        // Nothing changes while current is the same object as previous.
        if (previous == current)
        {
            return;
        }
        itemSprite.sprite = current.FindSprite();
        name.text = current.name;
        smallDesc.text = "";
        if (current.GetType() == typeof(weapon))
        {
            // For weapons the short text shows the weapon type in upper case, where SetItem uses
            // the description.
            smallDesc.text = (current as weapon).wepType.ToString().ToUpper();
        }
    }
    

    public void SetItem(item i, partyMember owner, int inventoryRef=-1, int numberRepresenting=1)
    {
        // A count of 1 shows no number, so only stacks show one, for example "3".
        if (numberRepresenting == 1)
        {
            numberDisplay.text = "";
        }
        else
        {
            numberDisplay.text = numberRepresenting.ToString();
        }
        refToInventory = inventoryRef;
        // Count and inventory slot are updated even for the same item, but for the same item with the
        // same owner, sprite, text, colors and equipper are kept to avoid redundant redraws.
        if (current == i && currentOwner == owner)
        {
            current = i;
            previous = current;
            return;
        }
        currentOwner = owner;
        current = i;
        previous = current;
        itemSprite.sprite = i.FindSprite();
        name.text = i.name;
        smallDesc.text = "";

        // Overwrites the empty string just set, so the description is shown.
        smallDesc.text = current.description;

        // With an owner, the equipper portrait shows and its hover text names the owner. Without
        // one, the portrait is torn down and its hover is disabled.
        if (owner != null)
        {
            currentEquipper.GetComponent<menuMouseOver>().enabled = true;
            currentEquipper.SetMan(owner.ToMan());
            currentEquipper.GetComponent<menuMouseOver>().defaultText = "Equipped by\n" + owner.character.ToString();
        }
        else
        {
            currentEquipper.Destruct();
            currentEquipper.GetComponent<menuMouseOver>().enabled = false;
        }
        // Matches the exact runtime type, so a subclass of weapon, accessory or consumable falls
        // through to black.
        if (i.GetType() == typeof(weapon))
        {
            back.color = wepCol;
        }
        else if (i.GetType() == typeof(accessory))
        {
            back.color = accCol;
        }
        else if (i.GetType() == typeof(consumable))
        {
            back.color = conCol;
        }
        else
        {
            back.color = Color.black;
        }
    }
}
