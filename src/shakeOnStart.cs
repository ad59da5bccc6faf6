/*
 * Each time the object is enabled, a camera rumble starts with the configured magnitude, duration
 * and frequency.
 */
using UnityEngine;

public class shakeOnStart : MonoBehaviour
{
    public float maxMag;
    public float duration;
    public float frequency;

    void OnEnable ()
    {
        camScript.inst.StartRumble(maxMag, duration, frequency);
    }
}
