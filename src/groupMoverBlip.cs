/*
 * Sets the blip's three trail times from its speed: time is deltaTime divided by (distance moved ÷
 * dist), so with dist 5 a 10-unit move gives deltaTime/2.
 */
using UnityEngine;

public class groupMoverBlip : MonoBehaviour
{
    spawnerBlipEffect eff;
    void Awake()
    {
        eff = GetComponent<spawnerBlipEffect>();
    }

    Vector2 prevPos;
    Vector2 prevParentPos;
    public float dist = 5f;

    void LateUpdate()
    {
        float travelledDist = Vector2.Distance(transform.position, prevPos);
        float pow = travelledDist / dist;
        float time = Time.deltaTime / pow;

        prevPos = transform.position;
        prevParentPos = transform.parent.transform.position;

        eff.trail1.time = time;
        eff.trail2.time = time;
        eff.trail3.time = time;
    }
}
