/*
 * When the totem power fires, it plays sounds and a camera rumble. It then gives each unit the
 * circle query returns, around this object within the sibling TotemPower's radius for the player's
 * team, a SurgeEffect and a buff visual.
 */
using UnityEngine;
using System.Collections.Generic;

public class Surge : MonoBehaviour,TotemPowerEffect {

	public void DoEffect() {
		
		TotemPower p = GetComponent<TotemPower>();

		float radius = p.radius;
		
		soundPlayer.PlayFromResources("sounds/power02");
		soundPlayer.PlayFromResources("sounds/VisionSounds/twinkle0");

		if (camScript.inst != null) {
			camScript.inst.StartRumble(9,0.6f,20);
		}

		List<unit> us = ability.UnitsInCircle(transform.position,radius,false,player.Team());

		for (int i = 0; i < us.Count; i++) {
			us[i].AddStatus(new SurgeEffect());
			us[i].BuffEffect();
		}

	}
	
}
