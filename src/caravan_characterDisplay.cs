/*
 * Builds a row of figures for the saved caravan's party and tracks which member is selected. Each
 * frame it moves the selector to selectedMan, fills the character card and highlights the figure
 * under the mouse. A left click selects the hovered figure and flashes the screen when the
 * selection changes. Right-clicking a weapon, accessory or consumable slot on the card moves that
 * item back to the caravan inventory and empties the slot. caravanMenu reads selectedMan and calls
 * RefreshCard after equipping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class caravan_characterDisplay : MonoBehaviour {

	public characterCard selected;
	Vector3 start = new Vector3(-140, -138, 0);
	Vector3 displace = new Vector3(24, 0, 0);
	public caravanMenu parent;
	public GameObject mandrawprefab;
	public SpriteRenderer selector;
	public SpriteRenderer highlighter;
	public SpriteRenderer flashScreen;
	public int selectedMan;
	manDrawer[] md;

	caravan c;
	void Start()
	{
		selectedMan = 0;
		if (fgm.inst != null) {
			c = fgm.inst.currentSave.saveCaravan;
			md = new manDrawer[c.party.Length];
			for (int i = 0; i < c.party.Length; i++) {
				md [i] = Instantiate (mandrawprefab).GetComponent<manDrawer> ();
				md [i].drawWeapon = true;
				md [i].transform.parent = this.transform;
				// Figures are laid out 24 units apart to the right of start. For example, member 2
				// sits at (-92, -138, 0).
				md [i].originalPos = start + displace * i;
				// Each figure draws a newly built man using the member's character with
				// GenerateRandom set, and KickStart is called before it is given to the drawer.
				man mn = new man ();
				mn.currentCharacter = c.party [i].character;
				mn.GenerateRandom = true;
				mn.KickStart ();
				md [i].SetMan (mn);
			}
		}
	}

	/// <summary>
	/// Shows the flash overlay for about 0.15 seconds of frame time, then hides it.
	/// </summary>
	IEnumerator FlashScreen(){
		flashScreen.enabled = true;
		float t = 0.15f;
		while (t > 0) {
			t -= Time.deltaTime;
			yield return true;
		}
		flashScreen.enabled = false;
	}
	void Update ()
	{
		// The highlighter is turned off each frame and is turned on only while some figure is
		// under the mouse. The hovered figure gets currentState 2, and all others get 0.
		highlighter.enabled = false;
		selector.transform.localPosition = md [selectedMan].transform.localPosition + new Vector3 (0, 0, -1);
		selected.SetPartyMember (c.party [selectedMan]);
		for (int i = 0; i < md.Length; i++) {
			if (md[i].GetComponent<BoxCollider2D>().OverlapPoint(parent.caravanCam.ScreenToWorldPoint(FInput.mousePosition))) {
				md [i].currentState = 2;
				highlighter.transform.localPosition = md [i].transform.localPosition + new Vector3 (0, 0, -1);
				highlighter.enabled = true;
				if (FInput.GetMouseButtonDown (0)) {
					if (i != selectedMan) {
						StartCoroutine (FlashScreen());
					}
					selectedMan = i;
				}
			} else {
				md [i].currentState = 0;
			}
		}
		if (selected.weaponDisplay.RightClick ()) {
			// The equipped item is added to the inventory before the slot is cleared, and then the
			// figure is redrawn.
			c.AddItem (c.party [selectedMan].currentWeapon);
			c.party [selectedMan].currentWeapon = null;
			RefreshCard ();
		}
		if (selected.accessoryDisplay.RightClick ()) {
			c.AddItem (c.party [selectedMan].currentAccessory);
			c.party [selectedMan].currentAccessory = null;
			RefreshCard ();
		}
		if (selected.consumableDisplay.RightClick ()) {
			c.AddItem (c.party [selectedMan].currentConsumable);
			c.party [selectedMan].currentConsumable = null;
			RefreshCard ();
		}
	}
	public void RefreshCard(){
		md [selectedMan].Refresh ();
	}
}
