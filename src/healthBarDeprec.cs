/*
 * Runs a sprite health tag above a unit. UpdateHealth picks one of four sprites from the health
 * fraction; Update tints and positions the tag each frame. Player-team tags darken when concealed
 * with no enemy in view, and in state 0 their alpha follows spending left. Other tags fade when
 * unseen by the player's team, glow while aggroed or investigating, and bob while they have queue
 * points. The glow and bob timers are static, shared by all tags, and advance once per frame.
 */
using UnityEngine;

public class healthBarDeprec : MonoBehaviour
{
    public Color col;
    public SpriteRenderer border;
    public SpriteRenderer underside;
    public SpriteRenderer atk;
    public SpriteRenderer def;
    public SpriteRenderer hea;
    public SpriteRenderer inter;
    SpriteRenderer sr;
    public Sprite[] tex;

    int currentCooldown;

    public unit parent;

    public int health;
    public int totalHealth;

    Color srC;
    Color bC;
    Color uC;

    public SpriteRenderer glow;

    Color blk = Color.black;

    Sprite borderSprite;

    public HealthDetailsTag details;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        borderSprite = border.sprite;
        details.gameObject.SetActive(true);
    }

    public void Bleed()
    {

    }

    public void RefreshColor()
    {
        // Cached derived colors are the targets Update lerps back to; rerun after changing col.
        srC = tools.ColorPow(col, 0.8f);
        bC = tools.ColorPow(col, 0.15f);
        uC = new Color(col.r / 2f, col.g / 2f, col.b / 2f, 1f);
        sr.color = srC;
        border.color = bC;
        underside.color = uC;
    }

    void Start()
    {
        RefreshColor();
    }

    public void UpdateHealth(int newHealth)
    {
        health = newHealth;
        if (health == totalHealth)
        {
            sr.sprite = tex[0];
        }
        else
        {
            // Examples: health 9 of 10 gives ceil(2.7) = 3 → tex[1], 5 of 10 gives tex[2], 1 of 10
            // gives tex[3], 0 gives no sprite.
            int i = Mathf.CeilToInt((float)health / (float)totalHealth * 3f);
            if (i == 0)
            {
                sr.sprite = null;
            }
            else
            {
                sr.sprite = tex[4 - i];
            }
        }
    }

    float displace;

    static float bobTimer = 0;
    static float glowTimer;
    static float prevTimer;

    bool statUpdate;

    void Update()
    {
        glow.enabled = false;
        if (parent.team == player.Team())
        {
            displace = 0f;
            if (manager.GetCurrentState() == 0)
            {
                Color c = srC;
                if (parent.Concealed() && !parent.EnemyInVisionRange())
                {
                    c = Color.Lerp(sr.color, blk, Time.deltaTime * 8f);
                }
                else
                {
                    c = Color.Lerp(sr.color, srC, Time.deltaTime * 8f);
                }
                
                float spendingPortion = parent.spendingLeft / parent.TotalSpending();
                if (parent.Immobilized())
                {
                    spendingPortion = 1f;
                }
                
                // Alpha is 0.15 + 0.85 × portion: 0.15 with no spending left, 1 with all;
                // Immobilized units show 1.
                sr.color = new Color(c.r, c.g, c.b, 0.15f + spendingPortion * 0.85f);
                border.color = new Color(bC.r, bC.g, bC.b, 0.15f + spendingPortion * 0.85f);
                underside.color = new Color(uC.r, uC.g, uC.b, 0.15f + spendingPortion * 0.85f);
            }
            else
            {
                Color c = srC;
                if (parent.Concealed() && !parent.EnemyInVisionRange())
                {
                    c = Color.Lerp(sr.color, blk, Time.deltaTime * 8f);
                }
                else
                {
                    c = Color.Lerp(sr.color, srC, Time.deltaTime * 8f);
                }
                sr.color = c;
                border.color = bC;
                underside.color = uC;
            }
        }
        else
        {
            Color c = srC;
            if (!parent.VisibleToTeam(player.Team()))
            {
                c = Color.Lerp(sr.color, Color.clear, Time.deltaTime * 8f);
            }
            else
            {
                c = Color.Lerp(sr.color, srC, Time.deltaTime * 8f);
            }
            sr.color = c;
            border.color = new Color(bC.r, bC.g, bC.b, c.a);
            underside.color = new Color(uC.r, uC.g, uC.b, c.a);

            if (parent.VisibleToTeam(player.Team()))
            {
                // The first visible enemy tag each frame finds the timers equal and advances them,
                // so the other tags skip; LateUpdate sets them equal again. The timers pause while
                // no enemy tag is visible.
                if (prevTimer == glowTimer)
                {
                    glowTimer += unit.dt() * 15f;
                    bobTimer -= unit.dt();
                    if (bobTimer < 0)
                    {
                        // bobTimer loops over 0.8 s.
                        bobTimer += 0.8f;
                    }
                    statUpdate = true;
                }



                if (parent.aggroTarget != null || parent.investigationTarget != Vector2.zero)
                {
                    glow.enabled = true;
                }
                else
                {
                    glow.enabled = false;
                }
                // Halving the sine and adding 0.25 keeps portion between -0.25 and 0.75.
                float portion = Mathf.Sin((glowTimer + 1f) / 2f);
                portion = (portion / 2 + .25f);
                tools.SetAlpha(glow, portion);
                if (parent.queuePoints > 0)
                {
                    // Counting down from 0.8 in 0.2 s bands gives offsets 2, 1, 0, 1.
                    if (bobTimer > 0.6f)
                    {
                        displace = 2f;
                    }
                    else if (bobTimer > 0.4f)
                    {
                        displace = 1f;
                    }
                    else if (bobTimer > 0.2f)
                    {
                        displace = 0f;
                    }
                    else
                    {
                        displace = 1f;
                    }
                }
                else
                {
                    displace = 0f;
                }
            }
            else
            {
                displace = 0f;
                glow.enabled = false;
            }
        }

        atk.enabled = false;
        def.enabled = false;
        hea.enabled = false;
        inter.enabled = false;
        if (parent.drawer != null && parent.drawer.drawBody != null)
        {
            // Height is 11 + body y + extraHtagHeight + bob offset.
            transform.localPosition = new Vector3(0f, 11f + parent.drawer.drawBody.localPosition.y + parent.extraHtagHeight + displace, 0f);
        }
        if (parent.team != player.inst.team)
        {
            atk.enabled = false;
            def.enabled = false;
            hea.enabled = false;
        }
    }

    public void ResetBorderSprite()
    {
        border.sprite = borderSprite;
    }

    void LateUpdate()
    {
        prevTimer = glowTimer;
    }
}
