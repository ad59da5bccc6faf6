using UnityEngine;

/// <summary>
/// A list of waypoints walked in order; numPoints can be smaller than points.Length after Optimize,
/// and end is always returned once the list runs out.
/// </summary>
public class path2D
{
    public Vector2[] points;
    public int numPoints;
    public Vector2 start, end;
    int currentPoint;
    LayerMask obstmask = 131072;
    public bool isNull;

    /// <summary>
    /// Is there another point in this path that has not been looked at yet?
    /// </summary>
    public bool HasNextPoint()
    {

        if (currentPoint >=numPoints)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Gets the NEXT vector in the path, setting the point entry to next.
    /// </summary>
    public Vector2 NextPoint()
    {
        // Returns the current point and then advances, so the first call yields points[0]; the
        // last stored point is never returned, end is given instead.
        if (currentPoint + 1 >= numPoints)
        {
            currentPoint = numPoints;
            return end;
        }
        currentPoint++;
        return points[currentPoint-1];
    }

    /// <summary>
    /// Gets a viewable vector down the road. Does NOT iterate next.
    /// </summary>
    public Vector2 SeeNextPoint()
    {
        if (currentPoint + 1 >= numPoints)
        {
            return end;
        }
        return points[currentPoint];
    }

    /// <summary>
    /// Add a bunch of repeated points at the end.
    /// </summary>
    /// <param name="v"></param>
    /// <param name="num"></param>
    public void AddPoints(Vector2 v, int num)
    {
        // Grows the array by num copies of v; numPoints rises by num as the copies are added.
        Vector2[] v2 = new Vector2[numPoints + num];
        for (int i=0; i<numPoints; i++)
        {
            v2[i] = points[i];
        }
        for (int i=numPoints; i<v2.Length; i++)
        {
            v2[i] = v;
            numPoints++;
        }
        points = v2;
    }


    /// <summary>
    /// Optimize removes unneeded points from this path in place. Can save up to serious movement calculation.
    /// </summary>
    public void Optimize(float radius=6f)
    {
        // Keeps a point only where a straight circle sweep from the last kept point would hit an
        // obstacle, collapsing straight runs into single segments.
        obstmask = abilityPrefabs.inst.fullObstMask;
        Vector2 start = points[0];
        if (numPoints <= 2)
        {
            return;
        }
        int iter = 1;
        Vector2 prev = points[0];
        for (int i=1; i<numPoints; i++)
        {
            Vector2 cur = points[i];
            if (Physics2D.CircleCast(start, radius, cur - start, (cur - start).magnitude, obstmask).collider!=null ||
                Physics2D.OverlapCircle(start, 5f, obstmask)!=null)
            {
                points[iter] = prev;
                iter++;
                start = prev;
            }
            prev = cur;
        }
        // One slot is added for the final point, which is then overwritten with end.
        iter++;
        numPoints = iter;
        for (int i=1; i<numPoints; i++)
        {
            if (i>=points.Length)
            {
                break;
            }
            Vector3 v = new Vector3(points[i - 1].x, points[i - 1].y, -50);
            Vector3 v2 = new Vector3(points[i].x, points[i].y, -50);
            Debug.DrawLine(v, v2, Color.yellow, 5f);
        }
        if (numPoints>0)
        {
            // Clamped because the extra slot can exceed the array when every point was kept.
            if (numPoints>points.Length)
            {
                numPoints = points.Length;
            }
            points[numPoints-1] = end;
        }
        else
        {
            isNull = true;
        }
    }
}
