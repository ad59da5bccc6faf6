/*
 * Exposes inspector-assigned prefab references through static getters on the instance registered
 * in Awake; a getter called before that Awake dereferences a null inst.
 */
using UnityEngine;
using UnityEngine.UI;

public class gpo : MonoBehaviour {

	public static gpo inst;
	
	public GameObject battleTrigger;
	public GameObject battleParticles;
	public GameObject arrow;
	public GameObject visionCircle;
	public GameObject unitSelector;

	void Awake () {
		inst = this;
	}
	
	public static GameObject GetBattleTrigger(){
		return inst.battleTrigger;
	}
	
	public static GameObject GetBattleParticles(){
		return inst.battleParticles;
	}
	
	public static GameObject GetArrowObject(){
		return inst.arrow;
	}
	
	public static GameObject VisionCircle(){
		return inst.visionCircle;
	}
	
	public static GameObject UnitSelector(){
		return inst.unitSelector;
	}
	
}
