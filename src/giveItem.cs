/*
 * Awards toGive and keeps the coroutine alive until the returned object is destroyed, which
 * Unity's null comparison detects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class giveItem : doRoutine {

	public keyItem toGive;
	GameObject g;

	public override IEnumerator Do() {
		g = itemStuff.AwardKeyInPeace(toGive);
		while(g != null){
			yield return 1;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
