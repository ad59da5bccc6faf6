/*
 * After victory, records whether Olin's last spawn died in the save variable "sidechar_olin". If
 * he died it stores "dead" and ends; otherwise it stores "saved" and plays postScene after 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class event_olin : postVictory {
	
	public cutsceneActionReader postScene;
	public newSpawner olin;
	public override IEnumerator RunRoutine () {
		if(olin.LastSpawned().Dead())
		{
			fgm.CurrentSave().variables.Add("sidechar_olin", "dead");
			Debug.Log(fgm.CurrentSave().variables.Get("sidechar_olin"));
			yield break;
		}
		fgm.CurrentSave().variables.Add("sidechar_olin", "saved");
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(postScene.RunAll());
	}
}
