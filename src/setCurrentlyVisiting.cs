/*
 * On start, toVisit is stored both as the live visiting location and as the current save's last
 * location.
 */
using UnityEngine;

public class setCurrentlyVisiting : MonoBehaviour
{
	public string toVisit = string.Empty;
	void Start()
	{
		fgm.currentlyVisiting = toVisit;
		fgm.CurrentSave().lastLoc = toVisit;
	}
}
