/*
 * On start, sets the comrade AI to follow the interact spot's justUsed.
 */
using UnityEngine;

public class ira_encounter_enable : MonoBehaviour {

	public enablerDisabler interactSpot;
	public comradeAI iraAI;

	void Start () {
		iraAI.following = true;
		iraAI.toFollow = interactSpot.justUsed;
	}
}
