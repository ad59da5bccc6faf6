/*
 * Shows a unit's health and total health as image fills that ease toward the unit's values each
 * frame. The bar floats above the unit's body height and fades with the unit's visibility to the
 * player's team. Fills are fractions of a 26-pixel image, and Portion maps health into the band
 * between 2 and 7 pixels.
 */
using UnityEngine;
using UnityEngine.UI;

public class healthBar : MonoBehaviour
{
    [HideInInspector]
    public unit parent;

    public HealthDetailsTag details;
    [HideInInspector]
    public int totalHealth;
    [HideInInspector]
    public int health;

    static readonly float PIXEL_HEIGHT = 26f;
    float maxPortion;
    float minPortion = 2f / PIXEL_HEIGHT;

    [HideInInspector]
    public Color col;
    public Image healthImg;
    public Image totalHealthImg;
    public Image border;

    Vector3 home;

    float baseHeight;

    void Awake()
    {
        details.gameObject.SetActive(true);
    }

    void Start()
    {
        // The full bar is 7 of 26 pixels; the border is one pixel taller.
        maxPortion = Mathf.Floor(7f) / PIXEL_HEIGHT;
        healthImg.color = col;
        border.fillAmount = maxPortion + 1f / PIXEL_HEIGHT;
        totalHealthImg.fillAmount = maxPortion;
        healthImg.fillAmount = maxPortion;
        baseHeight = transform.localPosition.y;
        home = transform.localPosition + new Vector3(0f, -7f, 0f);
    }

    void Update()
    {
        health = parent.health;
        totalHealth = parent.totalHealth;
        healthImg.fillAmount = Mathf.Lerp(healthImg.fillAmount, Portion(health), Time.deltaTime * 4f);
        totalHealthImg.fillAmount = Mathf.Lerp(totalHealthImg.fillAmount, Portion(totalHealth), Time.deltaTime * 4f);
        border.fillAmount = Mathf.Lerp(border.fillAmount, Portion(totalHealth) + 1f / PIXEL_HEIGHT, Time.deltaTime * 4f);

        // home is 7 below the starting local position; the current body height is added on top.
        transform.localPosition = home + new Vector3(0f, parent.drawer.drawBodyHeight, 0f);

        CanvasGroup cg = GetComponent<CanvasGroup>();

        if (parent.VisibleToTeam(player.Team()))
        {
            cg.alpha = tools.MoveFloatTowards(cg.alpha, 1f, Time.deltaTime * 2f);
        }
        else
        {
            cg.alpha = tools.MoveFloatTowards(cg.alpha, 0f, Time.deltaTime * 2f);
        }
    }

    bool ShouldHop()
    {
        return (parent.PlayerIsCommander() && parent.spendingLeft > 0) ||
        (manager.GetCurrentState() == 1 && parent.StillMoving()) ||
        parent.MovingNextTurn();
    }

    float Portion(int hp)
    {
        // Example: hp 5 of vitality 10 gives 2/26 + 5/26 × 0.5 = 4.5/26; hp 0 still leaves the
        // 2-pixel minimum.
        return minPortion + (maxPortion - minPortion) * ((float)hp / (float)parent.repMan.vitality);
    }

    public void Bleed()
    {

    }


    /// <summary>
    /// Update copies parent.health every frame, so this value lasts until the next Update.
    /// </summary>
    public void UpdateHealth(int health)
    {
        this.health = health;
    }
}
