/*
 * Defines a queued order (a target position, an optional ability and an estimated duration) and
 * the on-screen blip that marks one step of a unit's queue. Each frame a blip fades its alpha
 * toward a target that depends on selection, on the acting phase and on the owner's progress. It
 * destroys itself once it has faded out after a kill or reset. LateUpdate then shows or hides the
 * ability icons and the number label, and hides blips of other teams.
 */
using UnityEngine;

/// <summary>
/// Plain data holder for one queued step. ToVector2 returns only the position.
/// </summary>
public class order
{
    public Vector2 position;
    public ability power;
    public float estimatedSeconds;

    public order()
    {
    }

    public order(Vector2 pos, ability pow, float seconds)
    {
        position = pos;
        power = pow;
        estimatedSeconds = seconds;
    }

    public Vector2 ToVector2()
    {
        return position;
    }
}


public class orderBlip : MonoBehaviour {

    public unit owner;
    /// <summary>
    /// Compared with owner.currentPoint. Once the owner's progress reaches this id during state 1,
    /// the blip counts as completed.
    /// </summary>
    public int blipId;
    /// <summary>
    /// Set by KillBlips and cleared by Allow. Update checks manager.killBlips, not this field.
    /// </summary>
    public static bool die;

    public GameObject restOfStuff;

    /// <summary>
    /// Alpha targets: faded is the resting alpha for unselected owners and unfaded the alpha while
    /// the owner is selected. al holds the current alpha.
    /// </summary>
    private float faded = .01f;
    private float unfaded = .7f;
    float al = .5f;

    bool selfDie;

    public bool attackOrder;

    public unit a;
    public unit b;
    public float d;

    bool attackFirstFrame;

    SpriteRenderer sr;

    Vector2 end;
    public GameObject flash;

    public bool startFaded;

    public TextMesh num;

    public SpriteRenderer abilitySprite;
    public SpriteRenderer abilityFaded;

    bool abilityPresent;
    Color c;

    /// <summary>
    /// Loads the icon from Resources under a lowercased name; an ability named "Parry" loads
    /// "abilityArt/16/parry". Both renderers share that sprite. abilityPresent lets LateUpdate
    /// start toggling them.
    /// </summary>
    public void SetAbility(ability ab)
    {                                           
        Sprite s = Resources.Load<Sprite>("abilityArt/16/" + ab.name.ToLower());
        abilitySprite.sprite = s;
        abilityFaded.sprite = s;
        abilityPresent = true;
    }

    void Awake()
    {
        if (num != null)
            num.text = string.Empty;
        attackFirstFrame = false;
        sr = GetComponent<SpriteRenderer>();
        if (abilitySprite != null)
        {
            // The icons start hidden, and LateUpdate decides each frame whether to show them.
            abilitySprite.gameObject.SetActive(false);
            abilityFaded.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // The base color is captured once here. A blipColorOverride instance, if present, replaces
        // it for this blip's whole life.
        c = sr.color;
        if (blipColorOverride.inst != null)
            c = blipColorOverride.inst.overrideColor;
        if (startFaded)
        {
            // A blip that starts faded begins fully transparent and fades in through the
            // startFaded branch in Update.
            al = 0;
            sr.color = new Color(c.r, c.g, c.b, al);
        }
    }
	
	bool completed;
    // Update is called once per frame
    void Update()
    {
        // The alpha computed in the previous frame is applied first, so changes made below show on
        // the next frame.
        sr.color = new Color(c.r,c.g,c.b,al);

        restOfStuff.SetActive(true);
        // Once the owner has reached this blip during state 1, alpha drops at 14 per second, so
        // 0.7 takes 0.05 s to reach zero. No lower clamp is applied here.
        if (manager.GetCurrentState() == 1 && owner.currentPoint >= blipId)
        {
            al -= unit.dt()*14;
            completed = true;
            restOfStuff.SetActive(false);
        }
        else if (manager.GetCurrentState() == 1)
        {
            completed = false;
            al = tools.FloatMoveTo(al, faded, unit.dt() * 1f);
        }

        // A kill or reset fades the blip at 7 per second and destroys it at zero; from 0.7 that
        // takes 0.1 s.
        if (manager.killBlips || selfDie)
        {
            al -= unit.dt() * 7;
            if (al <= 0)
                Destroy(gameObject);
        }

        // A positive owner reset marks the blip to fade out and be destroyed.
        if (owner.reset > 0)
        {
            selfDie = true; 
        }

        // While still alive: a selected owner rises toward unfaded at 3 per second. A blip that
        // started faded creeps toward faded at 1 per second until it reaches it exactly. All
        // others sink toward faded at 3 per second.
        if (!selfDie && !completed && !manager.killBlips)
        {

            if (owner == player.inst.selected)
            {
                al = tools.FloatMoveTo(al, unfaded, unit.dt() * 3f);
                startFaded = false;
            }
            else if (startFaded)
            {
                al = tools.FloatMoveTo(al, faded, unit.dt() * 1f);
                if (al == faded)
                    startFaded = false;

            }
            else
                al = tools.FloatMoveTo(al, faded, unit.dt() * 3f);
        }
    }

    void LateUpdate()
    {
        if (abilitySprite != null && abilityPresent)
        {
            // The full icon shows only for the selected unit of the player's team while this step
            // isn't completed. Any own-team blip keeps the faded icon, and other teams show
            // neither.
            if (owner.team == player.Team() && owner == player.inst.selected && completed == false)
            {
                abilityFaded.gameObject.SetActive(true);
                abilitySprite.gameObject.SetActive(true);
            }
            else
            {
                if (owner.team == player.Team())
                    abilityFaded.gameObject.SetActive(true);
                else
                    abilityFaded.gameObject.SetActive(false);
                abilitySprite.gameObject.SetActive(false);
            }
        }


        if (num != null)
        {
            // The label copies the blip's current color, alpha included, so it fades with the
            // blip.
            num.color = GetComponent<SpriteRenderer>().color;
            num.gameObject.SetActive(player.inst.selected == owner && uiTimeline.inst.enabled);
        }
        // Blips of other teams are kept running but scaled to zero, so they are invisible.
        if (owner.team != player.inst.team)
            this.transform.localScale = Vector3.zero;
        else
            this.transform.localScale = Vector3.one;
    }

    public static void KillBlips(bool kill)
    {
        die = kill;
    }

    public static void Allow()
    {
        die = false;
    }

    /// <summary>
    /// Starts the same fade-and-destroy path as a kill or an owner reset.
    /// </summary>
    public void Kill()
    {
        selfDie = true;
    }
}
