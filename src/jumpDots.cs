/*
 * Draws a dotted line from a unit to this object, with the dots drifting along it. Start creates a
 * pool of numDots dot objects, parks them far away and parents them here. Each Update advances a
 * phase, places dots every dotDist units from the unit's position toward this object until one
 * lands within 15 units of it, and parks the rest. With no parent unit, every dot is parked.
 */
using UnityEngine;

public class jumpDots : MonoBehaviour
{
    /// <summary>
    /// Parking spot for dots that are not in use.
    /// </summary>
    Vector2 def = new Vector2(-10000, 0);
    public int numDots = 50;
    public float dotDist = 10;
    float dotScale = 1;
    public GameObject dotObject;
    private GameObject[] dots;

    float upScale = 0.5f;

    public Vector2 parentDisp;

    public float initialVerticalVelocity, verticalAcceleration, initialForwardVelocity;

    void Start()
    {
        parentDisp = Vector2.zero;


        dots = new GameObject[(int)numDots];
        for (int i = 0; i < numDots; i++)
        {
            dots[i] = (GameObject)Instantiate(dotObject);
            dots[i].transform.position = def;
            dots[i].transform.parent = transform;
            dots[i].transform.localScale = new Vector3(dotScale, dotScale, dotScale);
        }
    }

    public unit parent;
    float t;

    void Update()
    {
        // The phase advances 50 units per unit.dt() and wraps at dotDist. With a dt of 0.02 and a
        // dotDist of 10, each dot slides to the next dot's spot in 10 frames.
        t += unit.dt() * 50;
        if (t > dotDist) { t -= dotDist; }



        if (parent != null)
        {
            // Forward speed is the distance divided by the flight time, where -2*v0/a is how long
            // a body launched upward at v0 under acceleration a takes to return to its starting
            // height. For example, v0 = 10 and a = -20 give 1 s, so the speed equals the distance.
            initialForwardVelocity = Vector2.Distance(transform.position, parent.truePos) / (-initialVerticalVelocity * 2 / verticalAcceleration);

            Vector2 temp = Vector2.MoveTowards(parent.truePos + parentDisp, transform.position, t);

            int i = 0;
            float t2 = t;

            // The loop is also capped by the pool size, so a long line shows at most numDots dots.
            while((temp - (Vector2)transform.position).magnitude > 15 && i < dots.Length)
            { 
                t2 += dotDist;
                temp = Vector2.MoveTowards(parent.truePos + parentDisp, transform.position, t2);
                dots[i].transform.position = tools.RoundVector(temp, -75);

                i += 1;
            }
            for (int j = i; j < numDots; j++)
            {
                dots[j].transform.position = def;
            }
        }
        else
        {
            for (int i = 0; i < numDots; i++)
            {
                dots[i].transform.position = def;
            }
        }
    }
}
