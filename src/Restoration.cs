/*
 * When the totem power triggers, it plays a sound, shakes the camera if present and spawns the
 * restoration effect at the totem. Every unit in radius on the player's team is then fully
 * restored.
 */
using UnityEngine;
using System.Collections.Generic;

public class Restoration : MonoBehaviour, TotemPowerEffect {
	
    public void DoEffect() {
        TotemPower totemp = GetComponent<TotemPower>();
        float radius = totemp.radius;
        soundPlayer.PlayFromResources("sounds/power02", 1, 1);
        if (camScript.inst != null) {
            camScript.inst.StartRumble(9f, 0.6f, 20f);
        }
        tools.CreateFromResources("RestorationEffect").transform.position = transform.position;
        List<unit> unitsInRadius = ability.UnitsInCircle(transform.position, radius, false, player.Team());
        for (int i = 0; i < unitsInRadius.Count; i++) {
            // Total health is reset first, so the heal below uses the reset maximum and tops the
            // unit up to it.
            unitsInRadius[i].ResetTotalHealth();
            unitsInRadius[i].Heal(unitsInRadius[i].totalHealth);
        }
    }
}
