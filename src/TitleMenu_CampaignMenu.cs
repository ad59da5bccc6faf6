/*
 * Each frame, shows the load button or its unavailable marker by save availability, and sets the
 * title menu's screen index on clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleMenu_CampaignMenu : MonoBehaviour
{
	public menuButton newGameButton;
	public menuButton loadGameButton;
	public GameObject loadGameUnavailable;
	public menuButton devButton;

	private void Update()
	{
		loadGameUnavailable.SetActive(!TitleMenu_LoadGameMenu.SavesAvailable());

		loadGameButton.gameObject.SetActive(TitleMenu_LoadGameMenu.SavesAvailable());

		if(newGameButton.ClickOff())
		{
			TitleMenu.inst.current = 3;
		}
		else if(loadGameButton.ClickOff())
		{
			TitleMenu.inst.current = 4;
		}
		// Checked outside the else-if chain, so a dev click overrides a new or load click in the
		// same frame.
		if(devButton.ClickOff())
		{
			TitleMenu.inst.current = 6;
		}
	}
}
