using UnityEngine;

/// <summary>
/// Draws a shadowed arrow from an order blip to a target point for a unit. During execution, while
/// the unit's currentPoint is blipId + 1, the tail follows the unit's position. The arrow destroys
/// itself once currentPoint moves past that, the unit stops moving, or the unit is reset.
/// </summary>
public class BlipToBlip : MonoBehaviour
{
    public LineRenderer line, lineShadow;
    public SpriteRenderer arrow, arrowShadow;
    unit parent;
    orderBlip origin;
    public void Set(unit u, orderBlip originBlip, Vector2 to)
    {
        origin = originBlip;
        parent = u;
        SetPositions(originBlip.transform.position, to);
        toPosition = to;
    }
    Vector2 toPosition;
    private void Update()
    {
        if (parent.reset > 0)
        {
            Destroy(gameObject);
            return;
        }
        if (manager.GetCurrentState() == 1)
        {
            if (parent.currentPoint == (origin.blipId + 1))
            {
                SetPositions(parent.transform.position, toPosition);
            }
            else
            {
                if (parent.currentPoint > (origin.blipId + 1) || !parent.StillMoving())
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    private void SetPositions(Vector2 start, Vector2 stop)
    {
        // Under 5 units there is no room for the line and head, so the arrow is removed; this can
        // already happen inside Set.
        if ((start - stop).magnitude < 5)
        {
            Destroy(gameObject);
            return;
        }
        // Both ends are raised 2 units. The line is trimmed 4 from the start and 8 from the end,
        // and the head sits 4 short of the end so it covers the line's tip.
        start += new Vector2(0, 2);
        stop += new Vector2(0, 2);

        Vector2 diffVec = stop - start;
        Vector3 l_arrow = tools.DoVector(stop - diffVec.normalized * 4, 25);
        Vector3 l_stop = tools.DoVector(stop - diffVec.normalized * 8, 25);
        Vector3 l_start = tools.DoVector(start + diffVec.normalized * 4, 25);

        line.SetPositions(new Vector3[] { l_start, l_stop });
        // Shadows sit 2 units lower and 1 further along z than the line and head.
        lineShadow.SetPositions(new Vector3[] { l_start + new Vector3(0, -2, 1), l_stop + new Vector3(0, -2, 1) });
        arrow.transform.position = l_arrow;
        arrow.transform.right = diffVec.normalized;
        arrowShadow.transform.position = l_arrow + new Vector3(0, -2, 1);
        arrowShadow.transform.right = diffVec.normalized;
    }
}
