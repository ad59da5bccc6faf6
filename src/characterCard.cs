using System . Collections;
using System . Collections . Generic;
using UnityEngine;

/*
	for the visual readout of the character in the boat scene,
	shows the character, their level, stats, equipment, and anything else
*/
public class characterCard : MonoBehaviour {
    /// <summary>
    /// Shows one party member's name, level, job, portrait and equipment in the boat scene.
    /// </summary>
    public partyMember current;

    public TextMesh name;
    public TextMesh level;
    public TextMesh job;
    public SpriteRenderer characterRenderer;

    public itemDisplay weaponDisplay;
    public itemDisplay accessoryDisplay;
    public itemDisplay consumableDisplay;

    public void Refresh () {
        name.text = current.character.ToString ();
        level.text = "lv. " + current.level;
        job.text = current.JobAbbrv ().ToUpper ();

        // Portraits load by the lower-case character name, and the sheet needs at least one
        // sprite.
        Sprite[] ss = Resources.LoadAll<Sprite> ("dialogue/chars/eyes_" + current.character.ToString ().ToLower ());
        characterRenderer.sprite = ss[0];

        weaponDisplay.SetItem (current.currentWeapon);
        accessoryDisplay.SetItem (current.currentAccessory);
        consumableDisplay.SetItem (current.currentConsumable);
    }

    public void SetPartyMember (partyMember pm) {
        current = pm;
        // For null the text fields and portrait are cleared and the lines below are skipped.
        if (pm == null) {
            name.text = string.Empty;
            level.text = string.Empty;
            job.text = string.Empty;
            characterRenderer.sprite = null;
            return;
        } else {
            name.text = current.character.ToString ();
            level.text = "lv. " + current.level;
            job.text = current.JobAbbrv ().ToUpper ();
        }


        Sprite[] ss = Resources.LoadAll<Sprite> ("dialogue/chars/eyes_" + current.character.ToString ().ToLower ());
        characterRenderer.sprite = ss[0];

        weaponDisplay.SetItem (current.currentWeapon);
        accessoryDisplay.SetItem (current.currentAccessory);
        consumableDisplay.SetItem (current.currentConsumable);
    }
}
