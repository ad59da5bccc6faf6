/*
 * Shows the party and totem buttons only while preparationsMenu.preparing is set. It keeps the two
 * menus mutually exclusive: opening one closes the other. Each click toggles its menu, flickers
 * the button and plays a sound, and the labels follow menu state every frame.
 */
using UnityEngine;

public class PreparationMenuButtons : MonoBehaviour
{
	public menuButton partyButton;
	public menuButton totemButton;

	public TextMesh partyButtonText;
	public TextMesh totemButtonText;

	void Start()
	{

	}
	void Update()
	{
		if(!preparationsMenu.preparing)
		{
			partyButton.gameObject.SetActive(false);
			totemButton.gameObject.SetActive(false);
			return;
		}
		// Only the party button's state is checked; both buttons are reactivated together.
		if(!partyButton.gameObject.activeSelf)
		{
			partyButton.gameObject.SetActive(true);
			totemButton.gameObject.SetActive(true);
		}
		// Because of the else-if, only one button is handled per frame, and the party button wins.
		if(partyButton.ClickOn())
		{
			partyMenu.enabled = !partyMenu.enabled;
			StartCoroutine(tools.FlickerButton(partyButton));
			soundPlayer.PlayFromResources("sounds/equipAccessory",1f,1);
			if(TotemMenu.active)
			{
				TotemMenu.active = false;
			}
		}
		else if(totemButton.ClickOn())
		{
			TotemMenu.active = !TotemMenu.active;
			StartCoroutine(tools.FlickerButton(totemButton));
			soundPlayer.PlayFromResources("sounds/equipAccessory",1f,1);
			if(partyMenu.enabled)
			{
				partyMenu.enabled = false;
			}
		}
		if(partyMenu.enabled)
		{
			partyButtonText.text = ("Close Party Menu");
		}
		else
		{
			partyButtonText.text = ("Open Party Menu");
		}
		if(TotemMenu.active)
		{
			totemButtonText.text = "close";
		}
		else
		{
			totemButtonText.text = ("totem menu");
		}
	}
}
