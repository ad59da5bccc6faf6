/*
 * Draws a moving dotted line along the polyline in points, using numDots copies of dotObject. The
 * dots are spaced evenly: the total length divided by numDots. tt cycles from 0 to 1 at speed per
 * second, so every dot slides forward one spacing per cycle and the pattern crawls along the path.
 * Dot positions are recomputed and rounded every frame; erased dots sit far off at (-10000, 0).
 */
using UnityEngine;

public class dottedLine : MonoBehaviour
{
    public GameObject dotObject;
    public int numDots = 50;
    private GameObject[] dots;
    public float dotScale = 1;
    public Vector2[] points;
    private Vector2 def = new Vector2(-10000, 0);
    public float speed = 3;
    private float tt;
    public Color color = Color.white;
    /// <summary>
    /// -1 means no stored length; SetPoints resets it to -1 when the path changes.
    /// </summary>
    private float totalDist = -1;

    void Start()
    {
        dots = new GameObject[numDots];
        for (int i = 0; i < numDots; i++)
        {
            dots[i] = Instantiate(dotObject);
            dots[i].transform.position = def;
            dots[i].transform.parent = transform;
            dots[i].transform.localScale = new Vector3(dotScale, dotScale, dotScale);
            dots[i].GetComponent<SpriteRenderer>().color = color;
        }
    }


    void Update()
    {
        DoUpdate();
    }

    float TotalDistance()
    {
        // Returns totalDist when it holds a value; otherwise the segment lengths are summed, and
        // fewer than two points give zero.
        if (totalDist != -1)
        {
            return totalDist;
        }
        if (points.Length < 2)
        {
            return 0;
        }
        float dist = 0;
        for (int i = 0; i < points.Length - 1; i++)
        {
            dist += Vector2.Distance(points[i], points[i + 1]);
        }
        return dist;
    }
    float DistBetweenDots()
    {
        return TotalDistance() / numDots;
    }

    Vector2 GetDotPos(int index, float t)
    {
        // A dot sits (index + t) spacings along the path: with a 100-unit path and 50 dots the
        // spacing is 2, so dot 3 at t = 0.5 is 7 units in.
        float distToGo = DistBetweenDots() * t + DistBetweenDots() * index;
        Vector2 current = points[0];
        int point = 0;
        // Whole segments shorter than the remaining distance are consumed, and the dot then stops
        // partway along the next one; past the last point it stays on the final point.
        while (distToGo > 0)
        {
            if (point < points.Length - 1)
            {
                if (Vector2.Distance(current, points[point + 1]) < distToGo)
                {
                    distToGo -= Vector2.Distance(current, points[point + 1]);
                    current = points[point + 1];
                    point++;
                }
                else
                {
                    current = Vector2.MoveTowards(current, points[point + 1], distToGo);
                    distToGo = 0;
                }
            }
            else
            {
                distToGo = 0;
            }

        }
        return current;
    }

    void DoUpdate()
    {
        // With fewer than two points, the dots keep their previous positions.
        if (points.Length < 2)
        {
            return;
        }
        tt += Time.deltaTime * speed;
        if (tt >= 1)
        {
            // Subtracting one keeps tt in [0, 1) for steps under one cycle, so the pattern wraps
            // without a jump.
            tt--;
        }
        for (int i = 0; i < dots.Length; i++)
        {

            dots[i].transform.position = tools.RoundVector(GetDotPos(i, tt), transform.position.z);
        }
    }

    void EraseDots()
    {
        for (int i = 0; i < numDots; i++)
        {
            dots[i].transform.position = def;
        }
    }

    public void SetPoints(Vector2[] p)
    {
        points = p;
        totalDist = -1;
    }
    public void SetColor(Color c)
    {
        // Before Start has created the dots, there is nothing to recolour.
        if (dots == null)
        {
            return;
        }
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].GetComponent<SpriteRenderer>().color = c;
        }
    }
}
