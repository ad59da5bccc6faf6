/*
 * Moves this object upward in stages as the player's units advance. Update only checks the current
 * phase's trigger, and only while manager state is 0. When a living player-team unit's home point
 * falls inside that trigger, MoveVisionCloud slides the object to the phase's y, drives sound and
 * camera rumble from the move speed, and rebuilds the Gridmap at the end.
 */
using UnityEngine;
using System.Collections;

public class levelBlocker : MonoBehaviour {
	[System.Serializable]
	public class phase{
		public Collider2D trigger;
		public float toHere;
	}
	public phase[] phases;
	public int currentPhase = 0;
	void Update(){
		// Once every phase has run, the component stays idle.
		if (currentPhase >= phases.Length)
			return;

		if (manager.GetCurrentState() == 0)
		{
			if (UnitOnTrigger(phases[currentPhase].trigger))
			{
				StartCoroutine(MoveVisionCloud(gameObject,phases[currentPhase].toHere));
				// The phase advances as soon as the move starts, so one trigger fires only once.
				currentPhase++;
			}
		}

	}
	/// <summary>
	/// Returns true at the first unit that is non-null, alive, on the player's team and has its
	/// home point inside the collider.
	/// </summary>
	public bool UnitOnTrigger(Collider2D trigger){
		for (int i = 0;i<manager.allUnits.Length;i++){
			unit u = manager.allUnits[i];
			if (u == null)
				continue;
			if (u.Dead())
				continue;
			if (u.team != player.Team())
				continue;
			if (trigger.OverlapPoint(u.GetHome()))
				return true;
		}
		return false;
	}
	public IEnumerator MoveVisionCloud(GameObject cloud, float toHere){
		tools.speedReturn spRet = new tools.speedReturn();
		Vector3 v = cloud.transform.position;
		// SmoothMove writes its current speed into spRet. The loop below polls spRet each frame
		// until that speed drops to zero.
		StartCoroutine(tools.SmoothMove(cloud,cloud.transform.position,new Vector3(v.x,toHere,v.z),150f,10f,false,spRet));
		GetComponent<AudioSource>().volume = 0f;
		GetComponent<AudioSource>().Play();
		while (spRet.speed > 0f){
			// Volume is speed/50 and rumble strength is speed/80. For example, speed 25 gives
			// volume 0.5 and rumble 0.3125.
			GetComponent<AudioSource>().volume = spRet.speed / 50f;
			camScript.inst.StartRumble(spRet.speed*1f/80f,0.3f,30f);
				
			yield return true;
		}
		GetComponent<AudioSource>().volume = 0f;
		GetComponent<AudioSource>().Stop();
		// The grid is rebuilt only after the object has stopped, so it reflects the final collider
		// layout.
		Gridmap.StaticCreateFromColliderTest();
	}
}
