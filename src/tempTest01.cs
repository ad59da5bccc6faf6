/*
 * Builds a party member with placeholder weapon, accessory and consumable entries, each showing a
 * named sprite, and hands it to the assigned character card, giving it sample data to display.
 */
using UnityEngine;

public class tempTest01 : MonoBehaviour {
    public characterCard cc;
	// Use this for initialization
	void Start () {
        partyMember member = new partyMember();
        member.character = flamChar.Hyacinth;
        member.currentWeapon = new battleWeapon();
        member.currentWeapon.name = "fuckit";
        member.currentWeapon.description = "fuckit";
        member.currentWeapon.spriteFilename = "huntingBow";
        member.currentAccessory = new battleAccessory();
        member.currentAccessory.name = "fuckit";
        member.currentAccessory.description = "fuckit";
        member.currentAccessory.spriteFilename = "hospitalPatch";
        member.currentConsumable = new battleConsumable();
        member.currentConsumable.name = "fuckit";
        member.currentConsumable.description = "fuckit";
        member.currentConsumable.spriteFilename = "dualShivs";
        cc.SetPartyMember(member);
    }
}
