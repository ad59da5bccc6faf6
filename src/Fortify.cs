/*
 * When the totem power triggers, it plays a sound and shakes the camera if one exists. Each unit
 * that UnitsInCircle returns within the totem's radius for the player's team then gets a new
 * FortifyEffect status and a buff visual.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fortify : MonoBehaviour, TotemPowerEffect {
	
    public void DoEffect() {
        TotemPower totemp = GetComponent<TotemPower>();
        float radius = totemp.radius;
        soundPlayer.PlayFromResources("sounds/power02", 1, 1);
        if (camScript.inst != null) {
            camScript.inst.StartRumble(9f, 0.6f, 20f);
        }
        List<unit> unitsInRadius = ability.UnitsInCircle(transform.position, radius, false, player.Team());
        for (int i = 0; i < unitsInRadius.Count; i++) {
            unitsInRadius[i].AddStatus(new FortifyEffect());
            unitsInRadius[i].BuffEffect();
        }
    }
}
