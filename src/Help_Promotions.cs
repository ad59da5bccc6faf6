/*
 * Once per save, shows the promotion menu tips when any party member can upgrade, while a battle
 * manager or peaceful avatar exists and no title menu does. Recording the fact stops further
 * checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class Help_Promotions : helpfulTip
{
    public List<Tooltip.Tip> tips_promotions;
	// Update is called once per frame
	void Update()
    {
        if (!fgm.CurrentSave().HasFact("Helped_Promotions"))
        {
            Check();
        }
	}

    private void Check()
    {
        if ((peacefulAvatar.inst == null && manager.inst == null)) {
            return;
        }
        if (TitleMenu.inst != null)
        {
            return;
        }
        // The loop does not stop at the first match, so each upgradable member calls MenuTipSet
        // again in the same frame.
        for (int i = 0; i < fgm.GetParty().Length; i++)
        {
            if (fgm.GetParty()[i].CanUpgrade())
            {
                Tooltip.MenuTipSet(tips_promotions);
                fgm.CurrentSave().AddFact("Helped_Promotions");
            }
        }
    }
}
