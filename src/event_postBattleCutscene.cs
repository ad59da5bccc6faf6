/*
 * After victory, waits 0.5 s, then runs postScene to the end.
 */
using UnityEngine;
using System.Collections;

public class event_postBattleCutscene : postVictory {
	
	public cutsceneActionReader postScene;
	
	public override IEnumerator RunRoutine () {
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(postScene.RunAll());
	}
}
