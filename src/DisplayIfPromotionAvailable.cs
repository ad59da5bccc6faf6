/*
 * Each frame, shows g if any party member can upgrade. On the title menu, or with neither
 * peacefulAvatar nor manager present, g keeps its previous state.
 */
using UnityEngine;

public class DisplayIfPromotionAvailable : MonoBehaviour
{
	public GameObject g;

	void Update()
	{
		bool show = false;

		if(peacefulAvatar.inst == null && manager.inst == null)
		{
			return;
		}

		if(TitleMenu.inst != null)
		{
			return;
		}

		if(fgm.inst != null)
		{
			for(int j = 0; j < fgm.GetParty().Length; j++)
			{
				if(fgm.GetParty()[j].CanUpgrade())
				{
					show = true;
				}
			}
		}

		g.SetActive(show);
	}
}
