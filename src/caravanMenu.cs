/*
 * Shows five inventory slots for the saved caravan and lets a right-click equip an item on the
 * party member selected in charDisplay. Update watches c.inventory for a new array and refreshes
 * the slots when one appears. It also mirrors the static highlightItem into selectedDisplay. On a
 * right-click it equips the item, removes it from the inventory and puts back any item the equip
 * displaced.
 */
using UnityEngine;

public class caravanMenu : MonoBehaviour {

	public static item highlightItem = null;
	public itemDisplay selectedDisplay;
	public TextMesh inventoryPageNum;
	public GameObject firstItemMarker;
	itemDisplay[] invDisplays;

	public GameObject list;

	public static caravanMenu inst;

	public Camera caravanCam;

	public caravan_characterDisplay charDisplay;

	caravan c;

	int page;
	battleEquipable[] oldEq;

	void Awake(){
		inst = this;
	}
	void Start(){
		if (fgm.inst != null) {
			c = fgm.inst.currentSave.saveCaravan;
			oldEq = c.inventory;
		}
		invDisplays = new itemDisplay[5];
		for (int i = 0; i < 5; i++) {
			invDisplays [i] = ((GameObject)Instantiate (Resources.Load ("caravan/item"))).GetComponent<itemDisplay> ();
			invDisplays [i].transform.parent = list.transform;
			// Slots are stacked 25 units apart going downward from the marker.
			invDisplays [i].transform.localPosition = firstItemMarker.transform.localPosition + new Vector3 (0, -25 * i, 0);
			if (oldEq.Length > i) {
				invDisplays [i].SetItem (oldEq [page * 5 + i], null, -1);
			}
		}
	}

	void Update ()
	{
		// The check compares references, so only a newly assigned inventory array triggers a
		// refresh; edits made in place to the same array go unnoticed.
		if (c.inventory != oldEq) {
			oldEq = c.inventory;
			RefreshInventory ();
		}
		if (highlightItem == null) {
			selectedDisplay.gameObject.SetActive (false);
		} else {
			selectedDisplay.gameObject.SetActive (true);
			selectedDisplay.SetItem (highlightItem, null, -1);
		}
		for (int i = 0; i < invDisplays.Length; i++) {
			if (invDisplays [i].gameObject.activeSelf && invDisplays [i].RightClick ()) {
				// AddItem returns the equipable it replaced, or null. The slot's item is removed
				// by index first, and then any replaced item is added back to the inventory.
				battleEquipable replace = c.party [charDisplay.selectedMan].AddItem (invDisplays [i].holding as battleEquipable);
				charDisplay.RefreshCard ();
				c.RemoveItemNum (i);
				if (replace != null) {
					c.AddItem (replace);
				}
			}
		}
	}
	public void RefreshInventory(){
		for (int i = 0; i < 5; i++) {
			// A slot is shown only if the inventory is longer than its index: with 3 items, slots
			// 0 to 2 show and 3 to 4 are hidden.
			invDisplays [i].gameObject.SetActive (oldEq.Length > i);
			if (oldEq.Length > i) {
				invDisplays [i].SetItem (oldEq [page * 5 + i], null, -1);
			}
		}
	}
}
