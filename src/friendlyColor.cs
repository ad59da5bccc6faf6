/*
 * Every frame tints whichever of a TextMesh and a SpriteRenderer this object has with manager's
 * team color for player.inst.team.
 */
using UnityEngine;

public class friendlyColor : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		if(GetComponent<TextMesh>()!=null){
			GetComponent<TextMesh>().color = manager.GetTeamColor(player.inst.team,true);
		}
		if(GetComponent<SpriteRenderer>()!=null){
			GetComponent<SpriteRenderer>().color = manager.GetTeamColor(player.inst.team,true);
		}

	}
}
