/*
 * Jitters the object around its starting local position, and the jitter size shrinks by magFallOff
 * per second until it reaches zero.
 */
using UnityEngine;

public class Shaker : MonoBehaviour
{
    public float mag;
    Vector3 home;
    public float magFallOff = 0.5f;
    float t;

    void Awake()
    {
        home = transform.localPosition;
    }

    void Update()
    {
        mag -= Time.deltaTime * magFallOff;
        t -= Time.deltaTime;
        if (mag < 0)
            mag = 0;

        // A new random offset is due every 0.03 seconds. After a long frame the loop catches up,
        // but only the last offset it picks is shown.
        while (t < 0)
        {
            t += 0.03f;
            transform.localPosition = home + (Vector3)Random.insideUnitCircle * mag;
        }
    }
}
