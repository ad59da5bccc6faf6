/*
 * Copies the static menu and cutscene flags from fgm and the menu classes into public fields every
 * frame, so their live values can be watched in the Inspector while the game runs.
 */
using UnityEngine;

public class fgmDiagnostic : MonoBehaviour
{
	[Header("Menu and Cutscene Bools")]
	public bool fgm_menuIsOpen;
	public bool systemMenu_active;
	public bool partyMenu_enabled;
	public bool totemMenu_active;
	public bool optionsMenu_active;
	public bool feedbackMenu_active;
	public bool dreamMenu_active;
	public bool allyGetNotifier_currentlyActive;
	public bool fgm_cutscene;
	public bool fgm_cutsceneOrMenu;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The fields are overwritten every frame, so editing them in the Inspector has no effect
		// on the game.
		fgm_menuIsOpen = fgm.MenuIsOpen();
		systemMenu_active = systemMenu.active;
		partyMenu_enabled = partyMenu.enabled;
		totemMenu_active = TotemMenu.active;
		optionsMenu_active = OptionsMenu.active;
		feedbackMenu_active = FeedbackMenu.active;
		dreamMenu_active = DreamMenu.active;
		allyGetNotifier_currentlyActive = allyGetNotifier.CurrentlyActive();
		fgm_cutscene = fgm.cutscene;
		fgm_cutsceneOrMenu = fgm.CutsceneOrMenu();
	}
}
