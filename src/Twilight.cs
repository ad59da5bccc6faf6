/*
 * Spawns a TwilightFog instance at the world origin when the effect fires.
 */
using UnityEngine;

public class Twilight : MonoBehaviour, TotemPowerEffect {

    public void DoEffect() {
        GameObject fog = Resources.Load<GameObject>("Totem Powers/TwilightFog");

        GameObject.Instantiate(fog, Vector3.zero, Quaternion.identity);


    }

}
