/*
 * Moves a panel of ability slots on screen when the game is in state 0 and the player has nothing
 * selected or highlighted, and off screen otherwise. Refresh gives each slot the lower-cased name
 * of the equipped totem at the same index in TotemMenu, or an empty power if there is none. It
 * then has each slot reload itself.
 */
using System;
using UnityEngine;

public class AbbolAbilities : MonoBehaviour
{
	private Vector3 home;

	private Vector3 hide;

	private bool available;

	public static AbbolAbilities inst;

	public AbbolAbility[] abilities;

	private void Awake()
	{
		AbbolAbilities.inst = this;
		this.home = base.transform.localPosition;
		// The hidden spot is 200 units right of the scene position, and Awake starts the panel
		// there so it slides in on its first available frame.
		this.hide = base.transform.localPosition + new Vector3(200f, 0f, 0f);
		base.transform.localPosition = this.hide;
	}

	private void Start()
	{
		this.Refresh();
	}

	public void Refresh()
	{
		for (int i = 0; i < this.abilities.Length; i++)
		{
			// Slot i is cleared if the menu is missing, has fewer equipped entries than slots, or
			// its entry is null or inactive.
			if (TotemMenu.inst == null || TotemMenu.inst.equipped == null || TotemMenu.inst.equipped.Length <= i || TotemMenu.inst.equipped[i] == null || !TotemMenu.inst.equipped[i].gameObject.activeSelf)
			{
				this.abilities[i].power = string.Empty;
			}
			else
			{
				this.abilities[i].power = TotemMenu.inst.equipped[i].name.ToLower();
			}
			this.abilities[i].Refresh();
		}
	}

	private void Update()
	{
		if (manager.GetCurrentState() == 0 && player.inst.selected == null && player.inst.highlighting == null)
		{
			this.available = true;
		}
		else
		{
			this.available = false;
		}
		if (this.available)
		{
			// Lerp with deltaTime*12 eases a fraction of the remaining distance each frame instead
			// of moving over a fixed time.
			base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, this.home, Time.deltaTime * 12f);
		}
		else
		{
			base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, this.hide, Time.deltaTime * 12f);
		}
	}
}
