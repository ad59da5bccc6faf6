/*
 * Keeps the last unit spawned by petra crouched and not bleeding while it lives, and activates
 * enableThis once, on the first frame its health rises above 1 from exactly 1.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
public class PetraEncounter : MonoBehaviour {
	public newSpawner petra;
	public GameObject enableThis;
	bool done;
	int prevhealth;
	void Update(){
		if(done || petra == null ||
			petra.LastSpawned() == null ||
			petra.LastSpawned().dead){
			return;
		}
		if(petra.LastSpawned().health > 1 && prevhealth == 1){
			enableThis.SetActive(true);
			done = true;
		}
		petra.LastSpawned().drawer.crouched = true;
		petra.LastSpawned().SetBleed(false);
		prevhealth = petra.LastSpawned().health;
	}
}
