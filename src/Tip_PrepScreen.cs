/*
 * Once per save, after 2 seconds on the preparation screen, it records Helped_Preparations, shows
 * two tooltips and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tip_PrepScreen : MonoBehaviour {

	float timer = 2;

	void Start () {
		
	}
	
	void Update () {
		if (preparationsMenu.preparing && !fgm.CurrentSave().HasFact("Helped_Preparations")) {
			// The timer runs only while preparing and is never reset, so the 2 seconds can be
			// spread over several visits.
			timer -= Time.deltaTime;
			if (timer < 0) {
				fgm.CurrentSave().AddFact("Helped_Preparations");

				List<Tooltip.Tip> tips = new List<Tooltip.Tip>();
				tips.Add(new Tooltip.Tip("Preparations","Welcome to the preparation screen. Here, you can change the starting positions of your units."));
				tips.Add(new Tooltip.Tip("Preparations","You can also click the party menu button to choose which units to draft in/out, and equip/unequip items."));
				Tooltip.MenuTipSet(tips,true);
			
				Destroy(gameObject);
			}
		}
	}
}
