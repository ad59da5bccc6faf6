/*
 * Colours a health tag from its team at start: it takes a team colour when team is set, then
 * derives a light fill, a dark border and a half-brightness opaque underside (for example, red 1
 * becomes .5).
 */
using UnityEngine;

public class peaceHealthTag : MonoBehaviour
{
    public bool commandable;
    public bool potentialAlly;
    public SpriteRenderer sr;
    public SpriteRenderer border;
    public SpriteRenderer underside;
    Color srC;
    Color bC;
    Color uC;

    public Color col = Color.white;
    public int team = -1;

    void Start()
    {
        if (team != -1)
        {
            col = manager.GetTeamColor(team, commandable,potentialAlly);
        }

        srC = tools.ColorPow(col, .8f);
        bC = tools.ColorPow(col, .15f);
        uC = new Color(col.r / 2, col.g / 2, col.b / 2, 1);
        sr.color = srC;
        border.color = bC;
        underside.color = uC;
    }
}
