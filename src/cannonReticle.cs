/*
 * Draws a dotted line from the parent object, offset by parentDisp, toward this object, using a
 * fixed pool of numDots dots created in Start and parked far away at def when unused. Each frame t
 * advances by 50 per unit of unit.dt() and wraps at dotDist, so the dots appear to march along the
 * line.
 */
using UnityEngine;

public class cannonReticle : MonoBehaviour {
    public GameObject dotObject;

    GameObject[] dots;

    public int numDots = 50;
    public float dotDist = 10;
    public float dotScale = 1;
    public Vector2 parentDisp;
    public GameObject parent;

    Vector2 def = new Vector2(-10000, 0);
    float t =0;
    // Use this for initialization
    void Start () {
        parentDisp = Vector2.zero;
        dots = new GameObject[numDots];
		for(int i =0;  i< numDots; i++)
        {
            dots[i] = Instantiate(dotObject);
            dots[i].transform.position = def;
            dots[i].transform.parent = transform;
            dots[i].transform.localScale = new Vector3(dotScale, dotScale, dotScale);
        }

    }
	
	// Update is called once per frame
	void Update () {
        if (parent != null && parent.gameObject.activeSelf)
        {
            DoUpdate();
        }
        else {//make sure all are off.
            EraseDots();
        }
	}

    void DoUpdate()
    {

        t += unit.dt() * 50;
        if (t > dotDist)
        {
            t -= dotDist;
        }
        if (parent != null)
        {

            Vector2 cp = Vector2.MoveTowards((Vector2)(parent.transform.position) + parentDisp, transform.position, t);
            int i = 0;
            // Dots are placed every dotDist while more than 15 units remain and the pool lasts;
            // with dotDist 10 and t 4 they sit 14, 24, 34 and so on units from the start.
            while ((cp - (Vector2)transform.position).magnitude > 15 && i < dots.Length)
            {
                cp = Vector2.MoveTowards(cp, transform.position, dotDist);
                dots[i].transform.position = tools.RoundVector(cp, -75);
                i++;
            }
            for (int j = i; j < numDots; j++)
            {
                dots[j].transform.position = def;
            }
        }
        else
        {
            for (int j = 0; j < numDots; j++)
            {
                dots[j].transform.position = def;
            }
        }
    }
    void EraseDots()
    {
        for (int i = 0; i < numDots; i++)
        {
            dots[i].transform.position = def;
        }
    }
}
