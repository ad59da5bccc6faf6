using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shakes the camera by a random offset that is removed and redrawn each frame, so the position
/// never drifts. rumble calls fade the strength down, while passiveRumble sets a floor.
/// </summary>
public class CamCanRumble : MonoBehaviour
{
    private float rumbleMag = 0;
    public bool snap;

    Vector3 rumbleVec;

    public float passiveRumble;

	// Update is called once per frame
	void Update ()
    {
        transform.position -= rumbleVec;
        rumbleVec = (Vector3)Random.insideUnitCircle * rumbleMag;
        if (rumbleMag < passiveRumble)
        {
            rumbleMag = passiveRumble;
        }

        if (snap)
        {
            rumbleVec =tools.RoundVector(rumbleVec);
        }
        transform.position += rumbleVec;
    }

    public void doRumble(float mag, float length)
    {
        StartCoroutine(rumble(mag, length));
    }

    public IEnumerator rumble(float mag, float length)
    {
        rumbleMag = mag;
        float t = length;
        float total = length;
        while (t > 0)
        {
            yield return 1;
            // The fade is linear: mag 4 over 1 second gives 2 halfway. The floor in Update lifts
            // it back to passiveRumble afterwards.
            rumbleMag = mag * (t / total);
            t -= Time.deltaTime;
        }
        rumbleMag = 0;
    }
}
