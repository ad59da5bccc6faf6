/*
 * Shows the four ability icons of the party member displayed by mainChar and darkens those a held
 * weapon cannot use. Update rebuilds the icons whenever the shown member or that member's job
 * changes. It also publishes the hovered ability to UI_AbilityCastInfo and toggles the per-button
 * "Overlay" shadows. Refresh fills exactly four slots, so abilityBtns needs at least four entries.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
public class PartyMenuMainCharAbilities : MonoBehaviour {
	public partyMenuMainCharDisplay mainChar;
	partyMember current;
	public menuButton[] abilityBtns;
	ability[] abilities;
	SpriteRenderer[] shadows;
	public itemDisplay partyMenuItemDisplay;
	fjob lastJob;
	void Awake(){
		shadows = new SpriteRenderer[abilityBtns.Length];
		for(int i = 0; i < abilityBtns.Length; i++){
			shadows[i] = abilityBtns[i].transform.Find("Overlay").GetComponent<SpriteRenderer>();
			shadows[i].enabled = false;
		}
	}
	void Update(){
		// On the first frame current is still null, so a shown member forces Refresh and abilities
		// is filled before the loops below read it.
		if(current != mainChar.currentPM || lastJob != mainChar.currentPM.job){
			lastJob = mainChar.currentPM.job;
			Refresh();
		}

		ability hovering = null;
		for(int i = 0; i < abilityBtns.Length; i++){
			if(abilityBtns[i].gameObject.activeSelf && abilities[i] != null &&
				abilityBtns[i] == menuButton.CurrentMouseOver()){
				hovering = abilities[i];
			}
		}
		UI_AbilityCastInfo.hovering_in_partyMenu = hovering;

		item held = partyMenuItemDisplay.holding;
		if(held != null && held is battleWeapon){
			battleWeapon weapon = (battleWeapon)held;
			// A held weapon darkens each ability whose weapons list lacks its type; empty slots
			// are skipped.
			for(int i = 0; i < abilities.Length; i++){
				if(abilities[i] == null){
					continue;
				}
				if(abilities[i].weapons.Contains(weapon.wepType)){
					shadows[i].enabled = false;
				}else{
					shadows[i].enabled = true;
				}
			}
		}else{
			for(int i = 0; i < abilities.Length; i++){
				shadows[i].enabled = false;
			}
		}
	}
	void Refresh(){
		current = mainChar.currentPM;
		abilities = new ability[4];
		man m = current.ToMan();
		for(int i = 0; i < 4; i++){
			Sprite sprite = null;
			if(i < m.powers.Length){
				abilities[i] = m.powers[i];
			}
			if(abilities[i] != null){
				abilities[i].SetStats(m);
				abilities[i].SetWeapons();
				sprite = abilities[i].GetSprite();
			}
			abilityBtns[i].GetComponent<SpriteRenderer>().sprite = sprite;
			// Slots without a sprite, including those past the member's powers, are hidden, which
			// also keeps them out of the hover check in Update.
			if(sprite == null){
				abilityBtns[i].gameObject.SetActive(false);
			}else{
				abilityBtns[i].gameObject.SetActive(true);
			}
		}
	}
}
