using UnityEngine;

public class StunParticles : MonoBehaviour {

	public unit parent;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Stops emitting but lets live particles fade, so the stun effect ends softly once the
		// unit is gone, dead or no longer stunned.
		if (parent == null || parent.Dead() || !parent.Stunned()) {
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) {
				p.Stop(true,ParticleSystemStopBehavior.StopEmitting);
			}
		}
	}


}
