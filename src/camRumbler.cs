/*
 * Sends one rumble to whichever of the shared camScript and camSnapper instances exist, passing
 * frequency only to camScript, and sends it on every enable when onStart is set.
 */
using UnityEngine;

public class camRumbler : MonoBehaviour {
    public bool onStart = false;
    public float maxMag = 4;
    public float dur = 0.25f;
    public float freq = 30;

    public void Rumble()
    {
        if (camScript.inst != null)
        {
            camScript.inst.StartRumble(maxMag, dur, freq);
        }
        if(camSnapper.inst != null)
        {
            camSnapper.inst.doRumble(maxMag, dur);
        }
    }
    private void OnEnable()
    {
        if (onStart)
        {
            Rumble();
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
