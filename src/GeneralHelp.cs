/*
 * Starts a delay-second timer to Help once the battle is in state 0, or on the first frame if
 * there is no manager or afterPreparationIfAny is off. With showOnceEver, a per-save fact built
 * from key stops the tips from showing again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralHelp : MonoBehaviour
{
	public List<Tooltip.Tip> tips;
	private bool invoked;
	public string key = string.Empty;
	public float delay = 1;
	public bool showOnceEver = true;
	public bool canClickOut = true;
	public bool afterPreparationIfAny = true;

	void Update ()
	{
		if(!invoked)
		{
			if(!afterPreparationIfAny || manager.inst == null || manager.GetCurrentState() == 0)
			{
				invoked = true;
				Invoke("Help", delay);
			}
		}
	}

	public void Help()
	{
		if(showOnceEver)
		{
			if(fgm.CurrentSave().HasFact("Helped_" + key))
				return;
			fgm.CurrentSave().AddFact("Helped_" + key);
		}
		Tooltip.Set(tips, canClickOut);
	}
}
