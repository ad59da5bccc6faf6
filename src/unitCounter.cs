/*
 * Shows a row of fifteen ally icons and fifteen enemy icons near the bottom-left of the UI camera
 * view. It lights as many icons in each row as there are units counted for that team. Counts are
 * refreshed in Start, once more on the first Update, and on each death reported through
 * ReportDead.
 */
using UnityEngine;

public class unitCounter : notifyMe
{
    SpriteRenderer[] allies;
    SpriteRenderer[] enemies;

    public GameObject dude;
    /// <summary>
    /// Guards the single extra recount done in the first Update.
    /// </summary>
    bool b;

    // Start is called before the first frame update
    void Start()
    {
        Vector2 corner = uiCam.UICam().ScreenToWorldPoint(new Vector3(0, 0, 0));
        corner += new Vector2(2, 6);
        allies = new SpriteRenderer[15];
        enemies = new SpriteRenderer[15];

        for (int i = 0; i < 15; ++i)
        {
            allies[i] = Instantiate(dude).GetComponent<SpriteRenderer>();
            Color c = manager.inst.teamColors[0];
            allies[i].color = new Color(c.r, c.g, c.b, 1);
            // Ally icons sit 12 units above the enemy row, and icon i is shifted i*10 right, so
            // icon 14 starts 140 units from the corner.
            allies[i].transform.position = corner + new Vector2(i * 10, 12);
            allies[i].transform.parent = transform;

            enemies[i] = Instantiate(dude).GetComponent<SpriteRenderer>();
            c = manager.inst.teamColors[1];
            enemies[i].color = new Color(c.r, c.g, c.b, 1);
            enemies[i].transform.position = corner + new Vector2(i * 10, 0);
            enemies[i].transform.parent = transform;
        }
        UpdateBelligerents();
    }

    // Update is called once per frame
    void Update()
    {
        if (!b)
        {
            b = true;
            UpdateBelligerents();
        }
    }

    public override void ReportDead(unit victim, unit killer)
    {
        UpdateBelligerents();
    }

    void UpdateBelligerents()
    {
        GameObject[] l = GameObject.FindGameObjectsWithTag("unit");
        int ac = 0;
        int ec = 0;

        for (int i = 0; i < l.Length; ++i)
        {
            unit u = l[i].GetComponent<unit>();
            if (u != null && l[i].activeSelf)
            {
                // Team 0 counts as allies, and any other team value counts as enemies.
                if (u.team == 0)
                {
                    ++ac;
                } else
                {
                    ++ec;
                }
            }
        }

        for (int i = 0; i < allies.Length; ++i)
        {
            // Both arrays have length 15, so one loop covers them. With ac = 3, allies 0–2 show,
            // and counts above 15 just light every icon.
            allies[i].GetComponent<Renderer>().enabled = i < ac;
            enemies[i].GetComponent<Renderer>().enabled = i < ec;
        }
    }
}
