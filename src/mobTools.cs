using UnityEngine;

public class mobTools {

	/// <summary>
	/// Turns a unit into the mob that ms describes. A unit with no man yet gets a new one, so
	/// callers must read repMan again afterwards; the man's mobName is what makes unitDrawer swap
	/// in the mob body, and the object takes the mob's name.
	/// </summary>
	public static void SetMob(unit u, mobStat ms) {
		u.mob = true;
		u.mobStats = ms;
		if (u.repMan == null) {
			u.repMan = new man();
		}
		u.repMan.mobName = ms.name;
		u.gameObject.name = ms.name;
	}
}
