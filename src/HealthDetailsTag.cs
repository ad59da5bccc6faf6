/*
 * Fades in a tag showing an enemy unit's health and defense. It shows while the manager state is
 * 0, the selected unit is aiming a power, and the enemy is visible to the player's team. Update
 * decides visibility and fills in the text and layout each time the tag starts showing. LateUpdate
 * then fades the main sprite toward full or zero alpha.
 */
using UnityEngine;

public class HealthDetailsTag : MonoBehaviour
{
    private healthBar hb;
    private unit self;
    public SpriteRenderer main;
    public TextMesh healthTex;
    public TextMesh defTex;
    public GameObject hp;
    public GameObject def;
    public GameObject barLeft;
    public GameObject barRight;
    private bool showing;
    private void Awake()
    {
        gameObject.SetActive(true);
        tools.SetAlpha(main, 0);
    }
    void Start()
    {
        // Expects to sit under an object with a healthBar; the unit is taken from that bar's
        // parent field.
        hb = transform.parent.GetComponent<healthBar>();

        self = hb.parent;
        tools.SetAlpha(main, 0);
    }

    void Update()
    {
        bool targetable = false;
        if (manager.GetCurrentState() == 0 && self.team != player.Team() && self.VisibleToTeam(player.Team()))
        {
            if (player.inst.selected != null && player.inst.selected.aimingPower != null)
            {
                ability power = player.inst.selected.aimingPower;
                targetable = true;
            }
        }

        if (targetable)
        {
            // Text and layout are refreshed only on the change to showing, so health changes while
            // the tag stays shown are not redrawn.
            if (!showing)
            {
                showing = true;
                healthTex.text = self.health.ToString();
                defTex.text = self.repMan.defense.ToString();
                // With zero or negative defense, the defense icon is hidden and the health icon
                // and bar ends shift to close the gap.
                if (self.repMan.defense <= 0)
                {
                    def.gameObject.SetActive(false);
                    hp.transform.localPosition = new Vector3(-7, 2, -0.2f);
                    barLeft.transform.localPosition = new Vector3(5, 0, 0);
                    barRight.transform.localPosition = new Vector3(-19, 0, 0);
                }
                else
                {
                    def.gameObject.SetActive(true);
                    hp.transform.localPosition = new Vector3(-12, 2, -0.2f);
                    barLeft.transform.localPosition = new Vector3(0, 0, 0);
                    barRight.transform.localPosition = new Vector3(-14, 0, 0);
                }

            }
            showing = true;
        }
        else
        {
            showing = false;
        }
    }
    private void LateUpdate()
    {
        if (showing)
        {
            // Fades in faster, at rate 8, than it fades out, at 5.5.
            tools.MoveAlphaTo(main, 1, Time.deltaTime * 8);
        }
        else
        {
            tools.MoveAlphaTo(main, 0, Time.deltaTime * 5.5f);
        }
    }
}
