/*
 * Shows one equipment slot (weapon, accessory or consumable) of the info card it is parented
 * under. Each frame it reads the card's unit, takes the matching item and loads its sprite by
 * name. Hovering highlights the slot, and a click or the Item button plans the item's use. A
 * right-click cancels an item aim. The slot counts as aiming while the unit's UseItem power
 * targets this slot's item.
 */
using UnityEngine;

public class itemButton : MonoBehaviour {

	public enum itemType {
		weapon,
		accessory,
		consumable,
		none
	};

	public itemType type;
	public battleEquipable be;
	public SpriteRenderer art;
	public TextMesh text;
	public Sprite highlight;
	private Sprite reg;
	private anim2D anim;
	private infoCard parent;
	private SpriteRenderer border;
	private unit prevUnit;
	private bool aiming;
	private BoxCollider2D col;


	void Start () {
		border = GetComponent<SpriteRenderer> ();
		// The infoCard must be on the parent transform; Update and UpdateVisuals read parent.u
		// every frame.
		parent = transform.parent.GetComponent<infoCard>();
		text.gameObject.SetActive (false);
		anim = GetComponent<anim2D> ();
		reg = border.sprite;
		col = GetComponent<BoxCollider2D> ();
	}
	

	void Update () {
		if (parent == null || parent.u == null || parent.u.aimingPower == null) {
			aiming = false;
		} else {
			aiming = parent.u.aimingPower.name == "UseItem" && ((useItem)parent.u.aimingPower).toUse == be;
		}
		// Visuals refresh when the card's unit changes and on every frame a unit is shown, to
		// follow item changes (a consumable used up, items stolen).
		if (parent.u != prevUnit || parent.u!=null) {
			prevUnit = parent.u;
			UpdateVisuals ();
		}

		// anim2D runs only while this slot's item is being aimed.
		if (aiming) {
			anim.enabled = true;
		}
		else {
			anim.enabled = false;
		}

		// Every slot that holds an item reacts to the same Item press.
		if (Input.GetButtonDown ("Item") && !aiming && be!=null) {
			UseThis ();
		}
			

		if (be != null && col.OverlapPoint ((Vector2)uiCam.UICam().ScreenToWorldPoint (FInput.mousePosition))) {
			// While aiming, the border sprite isn't changed here.
			if (!aiming) {
				border.sprite = highlight;
			}
			parent.smo.itemMouseOver = this;
			if (FInput.GetMouseButtonDown (0) && !aiming) {
				UseThis ();
			}
		}
		else {
			if (!aiming) {
				border.sprite = null;
			}
		}

		if (parent.u != null)
		if (FInput.GetMouseButtonDown (1)) {
			if (parent.u.aimingPower != null) {
				if (parent.u.aimingPower is useItem) {
					parent.u.CancelAim ();
					parent.u.aimingPower = null;
				}
			}
		}
	}

	private void UpdateVisuals () {
		if (parent.u == null) {
			be = null;
		} else
		switch(type) {
		case itemType.weapon:
			be = parent.u.currentWeapon;
			break;
		case itemType.accessory:
			be = parent.u.currentAccessory;
			break;
		case itemType.consumable:
			be = parent.u.currentConsumable;
			break;
		}
		if (be != null) {
			string s = be.name;
			s = s.ToLower ();
			// For example, "Iron Sword" becomes "ironsword" before the sprite lookup.
			s = s.Replace (" ", string.Empty);
			art.sprite = item.FindItemSprite (s);
			border.enabled = true;
		} else {
			art.sprite = null;
			border.enabled = false;
		}

	}

	public void UseThis () {
		// An item that isn't usable is never passed on to be planned.
		if (!be.usable)
			return;

		player.inst.PlanUseItem (be);
	}
}
