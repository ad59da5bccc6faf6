/*
 * The first time state 0 is reached in a save without the Helped_VisionCircles fact, it records
 * that fact, shows the vision tooltip and destroys itself.
 */
using UnityEngine;

public class Tip_Nochwood_VisionCircles : MonoBehaviour {
	
	void Update () {
		if (manager.GetCurrentState() == 0 && !fgm.CurrentSave().HasFact("Helped_VisionCircles")) {
			fgm.CurrentSave().AddFact("Helped_VisionCircles");
			Tooltip.Set("Vision","To check an enemy's vision/movement ranges, click on them. Click again to toggle between the two.",true);
		
			Destroy(gameObject);
	
		}
	}
}
