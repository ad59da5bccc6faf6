/*
 * Each frame, shows one-time totem tips, each gated by its own save fact so it appears once per
 * save. These are an intro on the world map once a totem is available, a notice when a second slot
 * opens in the peaceful scene, a menu tip when the totem menu is active, and a battle tip in state
 * 0 once a totem is equipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class Help_Totems : MonoBehaviour
{
    public List<Tooltip.Tip> tips_totems;
    public List<Tooltip.Tip> tips_menu;
    public List<Tooltip.Tip> tips_inbattle;
	// Update is called once per frame
	void Update()
    {
        Check();
	}

    private void Check()
    {
        if (!fgm.CurrentSave().HasFact("Helped_Totem"))
        {
            CheckTotem();
        } else if (!fgm.CurrentSave().HasFact("Helped_Totem2") && TotemMenu.NumTotemsAvailable() > 1 && peacefulAvatar.inst != null)
        {
            Tooltip.Set("Totem Powers", "Another totem power slot is now available.");
            fgm.CurrentSave().AddFact("Helped_Totem2");
        }

        if (!fgm.CurrentSave().HasFact("Helped_TotemMenu"))
        {
            CheckMenu();
        }

        if (!fgm.CurrentSave().HasFact("Helped_TotemInBattle"))
        {
            CheckInBattle();

        }
    }

    private void CheckTotem()
    {
        if (worldMapAvatar.inst != null && !loadingScreen.isLoading && TotemMenu.NumTotemsAvailable() > 0)
        {
            Tooltip.Set(tips_totems);
            fgm.CurrentSave().AddFact("Helped_Totem");
        }
    }
    private void CheckMenu()
    {
        if (TotemMenu.active)
        {
            Debug.Log("AA");
            Tooltip.MenuTipSet(tips_menu);
            if (TotemMenu.NumTotemsAvailable() > 1)
            {
                // Overwrites the second menu tip's serialized text after the list has been passed
                // to MenuTipSet, so tips_menu must hold at least two entries.
                tips_menu[1].text = "You have a limited number of slots for equipped totem powers. Use them wisely.";
            }
            fgm.CurrentSave().AddFact("Helped_TotemMenu");
        }
    }
    private void CheckInBattle()
    {
        if (manager.inst != null && manager.GetCurrentState() == 0 && TotemMenu.NumTotemsEquipped() > 0)
        {
            Tooltip.Set(tips_inbattle);
            fgm.CurrentSave().AddFact("Helped_TotemInBattle");
        }
    }
}
