/*
 * Draws a player-team unit's queued order positions with a LineRenderer. LateUpdate2 fades alpha
 * toward maxAlpha for player.inst.select and toward minAlpha otherwise.
 */
using UnityEngine;

public class queueLine : MonoBehaviour
{
    public unit parent;
    Transform orderHolder;
    LineRenderer lr;
    Color c;

    public float maxAlpha = 0.75f, minAlpha = 0.15f;

    float a;

    int prevNum;

    void Awake()
    {
        lr = GetComponent<LineRenderer>();
        orderHolder = new GameObject("orderHolder").transform;
        orderHolder.parent = transform;

        

        c = lr.startColor;
        lr.useWorldSpace = true;
    }

    void LateUpdate()
    {
        
    }

    void LateUpdate2()
    {
        // Units off the player's team hide the line at once and reset alpha.
        if (parent == null || parent.team != player.Team())
        {
            lr.enabled = false;
            orderHolder.gameObject.SetActive(false);
            a = 0;
            return;
        }

        // With an empty queue the line fades out instead of hiding.
        if (parent.queuePoints <= 0)
        {
            lr.enabled = true;
            a = tools.FloatMoveTo(a, 0, unit.dt() * 10);

            c = new Color(c.r, c.g, c.b, a);
            lr.startColor = c;
            lr.endColor = c;
            return;
        }

        SetPoints();

        lr.enabled = true;

        // orderHolder follows player.inst.selected, while alpha follows player.inst.select.
        orderHolder.gameObject.SetActive(player.inst.selected == parent);

        if (player.inst.select == parent)
            a = tools.FloatMoveTo(a, maxAlpha, unit.dt() * 10);
        else
            a = tools.FloatMoveTo(a, minAlpha, unit.dt() * 10);

        c = new Color(c.r, c.g, c.b, a);
        lr.startColor = c;
        lr.endColor = c;
    }

    void SetPoints()
    {
        order[] q = parent.queue;
        // Positions are rebuilt only when the count changes. Each gets z = 0.01 × y + 1, so y 200
        // gives z 3.
        if (prevNum != parent.queuePoints)
        {
            prevNum = parent.queuePoints;

            Vector3[] p = new Vector3[prevNum];

            lr.positionCount = prevNum;
            for (int i = 0; i < prevNum; i++)
            {
                p[i] = (Vector3)q[i].position + new Vector3(0, 0, (q[i].position.y * 0.01f) + 1);
            }
            lr.SetPositions(p);
        }
    }
}
