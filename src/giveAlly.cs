/*
 * Adds a generated toAdd character, leveled to level, to the caravan, waits out the join
 * notification, then rebuilds the party menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class giveAlly : doRoutine {

	public bool doOnStart;
	public flamChar toAdd;
	public int level;
	// Use this for initialization
	void Start () {
		if(doOnStart){
			StartCoroutine(Do());
		}
	}
	
	public override IEnumerator Do(){
		man newMan = new man();
		newMan.level = 1;
		newMan.currentCharacter = toAdd;
		newMan.GenerateRandom = true;
		newMan.KickStart();
		newMan.InstaLevelTo(level);
		
		partyMember p = fgm.GetCaravan().AddPartyMember(newMan);
		
		// Flagged newly acquired only when a manager exists and no world-map avatar does.
		if(manager.inst != null && worldMapAvatar.inst == null){
			p.newlyAcquired = true;
		}
		
		allyGetNotifier n = allyGetNotifier.AllyJoin(p);
		
		yield return 1;
		
		while(allyGetNotifier.CurrentlyActive()){
			yield return 1;
		}
		
		fgm.inst.RecreatePartyMenu();
	}
}
