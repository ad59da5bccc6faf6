/*
 * On start, this renderer and every child renderer are shown only if the map location at
 * locationIndex is discovered and its status is not Objective.
 */
using UnityEngine;

public class showIfComplete : MonoBehaviour 
{
	public int locationIndex;
	void Start () 
	{
		GetComponent<Renderer>().enabled = (currentMap.inst.states[locationIndex].discovered && !( currentMap.inst.states[locationIndex].currentStatus == locationState.locationStatus.Objective));
		foreach( Renderer r in GetComponentsInChildren<Renderer>() )
		{
			r.enabled = GetComponent<Renderer>().enabled;
		}
	}
}
