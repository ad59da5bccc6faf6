/*
 * A status that hangs a particle effect above the unit and adds 4 to each hit the unit deals, with
 * a rumble, sound, parry flash and short pause; it removes itself at the next planning phase.
 */
using UnityEngine;

public class SurgeEffect : statusCondition {

	ParticleSystem ps;

	public override void Start() {
		
		ps = tools.CreateFromResources("surgeEffectParticles").GetComponent<ParticleSystem>();
		ps.transform.parent = self.drawer.transform;
		ps.transform.localPosition = new Vector3(0,7,0.4f);

	}

	public override void StartPlanningPhase() {

		// Detached before emission stops, so the particles already emitted no longer follow the
		// unit's drawer.
		ps.transform.parent = null;
		ps.Stop(true,ParticleSystemStopBehavior.StopEmitting);

		self.RemoveStatus(this);

	}

	public override int DealingDamage(int dmg,unit owner,unit defender) {
		Debug.Log("Surge damage!");

		if (camScript.inst != null) {
			camScript.inst.StartRumble(5,0.4f,20);
		}

		soundPlayer.PlaySound(21);
		GameObject parry = GameObject.Instantiate(abilityPrefabs.inst.parrySweet);
		parry.transform.position = tools.RoundVector(defender.truePos/2 + new Vector2(0,7),-50);
		manager.Pause(0.2f);

		return dmg + 4;
	}

}
