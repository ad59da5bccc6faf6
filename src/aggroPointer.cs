/*
 * Shows a unit's planned intent in three ways: a trail of four fading dots that marches from the
 * unit toward its attack target, investigation point or path; a radialReticle spinner for guard or
 * heal abilities; and a line to the aggro target while the unit is highlighted or selected. Start
 * builds the dots under a child holder. Each frame Update runs DoUpdate, which outside state 1
 * reads the AI plan, sets the ability flags and lays out the dots. In state 1 it hands off to
 * JustVisualUpdate, which uses the flags left from the last planning frame. LateUpdate drives the
 * line on its own. Once the parent is gone, the dots and this object are destroyed.
 */
using UnityEngine;

public class aggroPointer : MonoBehaviour
{
    public unit parent;

    Sprite[] angles;

    public Color dotColor;
    /// <summary>
    /// The starting dotColor, which the attack pulse blends back toward.
    /// </summary>
    Color originalColor;

    public Color roamColor1;
    public Color roamColor2;

    Transform[] dots;
    public GameObject dotObject;

    /// <summary>
    /// Set to zero in Start and added to the end point of the dot trail.
    /// </summary>
    Vector2 parentDisp;

    /// <summary>
    /// The offset from the unit's home to what it points at. It is kept between frames, so branches
    /// that don't set it reuse the last value.
    /// </summary>
    Vector2 dir = Vector2.one;

    GameObject dotHolder;

    public radialReticle spinner;

    public Color investigateColor = Color.yellow;

    /// <summary>
    /// Multiplies dir, which is a raw offset rather than a unit vector, to get the end of the
    /// trail.
    /// </summary>
    private float range = 16;

    private int numDots = 4;

    /// <summary>
    /// Distance of the first dot from home. It cycles through 0–4 so the dots seem to march.
    /// </summary>
    private float t;

    /// <summary>
    /// Pulse clock that counts down and wraps by 0.65. Below 0.325 the color blends toward the
    /// alternate color, otherwise toward the main one.
    /// </summary>
    private float ct = 1;

    private LineRenderer lr;

    private bool planned;

    private bool parentHasAttack;
    private bool parentHasGuard;
    private bool parentHasHeal;

    /// <summary>
    /// The ability found last frame. When it changes, planned is cleared before being set again.
    /// </summary>
    private ability usingThis;

    /// <summary>
    /// Walks the order queue from the start and returns the power of the first order that has one.
    /// It stops at the first null slot, so abilities after a gap are never found. It returns null
    /// when nothing matches.
    /// </summary>
    public ability ParentHasAbility()
    {
        for (int i = 0; i < parent.queue.Length; i = i + 1)
        {
            order o = parent.queue[i];

            if (o == null)
            {
                return null;

            }
            else if (o.power != null)
            {
                return o.power;
            }
        }

        return null;
    }

    void Start()
    {
        lr = GetComponentInChildren<LineRenderer>();

        originalColor = dotColor;

        angles = Resources.LoadAll<Sprite>("aggroPointer");

        if (parent == null)
        {
            // Destroy takes effect at the end of the frame, so the rest of Start still runs and
            // builds the dots.
            Destroy(gameObject);
        }

        spinner.deactivateDotHolderOnStart = true;

        parentDisp = Vector2.zero;

        dotHolder = new GameObject("dotHolder");
        dotHolder.transform.parent = transform;
        dotHolder.transform.localPosition = Vector3.zero;

        dots = new Transform[numDots];

        // The holder stays hidden until DoUpdate finds something to point at.
        dotHolder.SetActive(false);

        for (int i = 0; i < numDots; i = i + 1)
        {
            // Dots are created at the world origin and get their real positions during layout.
            dots[i] = Instantiate<GameObject>(dotObject).transform;

            dots[i].transform.position = Vector3.zero;

            dots[i].transform.parent = dotHolder.transform;
        }
    }

    /// <summary>
    /// On the first DoUpdate the pointer only hides the spinner's dot holder, if it exists yet, and
    /// returns without any layout.
    /// </summary>
    bool firstUpdate = true;

    void Update()
    {
        if (parent != null)
        {
            DoUpdate();
        }
        else
        {
            EraseDots();
        }
    }

    void LateUpdate()
    {
        if (parent == null)
        {
            return;
        }

        // The line is hidden in state 1 or while the unit is concealed. It is shown only for units
        // not on team 0 that the player is highlighting, has selected or has enemy-selected. It
        // runs from home to the aggro target, with alpha going from 0.7 to 0.1.
        if (manager.GetCurrentState() == 1 || parent.Concealed())
        {
            lr.enabled = false;
            dotHolder.SetActive(false);
        }
        else if (parent.team != 0 && (player.inst.highlighting == parent || player.inst.selected == parent || player.inst.enemySelected == parent))
        {
            lr.enabled = true;

            if (parent.aggroTarget != null)
            {
                lr.SetPositions(new Vector3[] { parent.GetHome(), parent.aggroTarget.transform.position });
            }
            else
            {
                lr.enabled = false;
                return;
            }

            Color c = new Color(dotColor.r, dotColor.g, dotColor.b, 0.7f);

            lr.startColor = c;

            lr.endColor = new Color(c.r, c.g, c.b, 0.1f);
        }
        else
        {
            lr.enabled = false;
        }
    }

    void EraseDots()
    {
        for (int i = 0; i < dots.Length; i = i + 1)
        {
            Destroy(dots[i].gameObject);
        }

        Destroy(gameObject);
    }

    void JustVisualUpdate()
    {
        // In state 1 the whole pointer is scaled to zero and the line is hidden, so the return
        // below ends the call.
        if (manager.GetCurrentState() == 1)
        {
            transform.localScale = Vector3.zero;
            lr.enabled = false;

            return;
        }
        else
        {
            transform.localScale = Vector3.one;
        }

        // With no attack, no target and no upcoming move there is nothing to draw, and the current
        // scale is kept.
        if (!parentHasAttack && parent.aggroTarget == null && !parent.MovingNextTurn())
        {
            return;
        }

        // The pointer is hidden when the player commands the unit, when the player's team can't
        // see it, or when its AI does not disclose actions.
        if (parent.PlayerIsCommander() || !parent.VisibleToTeam(player.Team()))
        {
            transform.localScale = Vector3.zero;
            return;
        }
        else if (parent.currentAI != null && !parent.currentAI.discloseActions)
        {
            transform.localScale = Vector3.zero;
            return;
        }
        else if (parentHasAttack)
        {
            // ct falls at twice the rate of unit time, so a full attack pulse lasts 0.325 s and
            // alternates between investigateColor and originalColor.
            ct -= unit.dt() * 2f;

            if (ct < 0.325f)
            {
                dotColor = Color.Lerp(dotColor, investigateColor, Time.deltaTime * 8f);
            }
            else
            {
                dotColor = Color.Lerp(dotColor, originalColor, Time.deltaTime * 8f);
            }

            if (ct < 0)
            {
                ct += 0.65f;
            }
        }
        else if (parent.MovingNextTurn())
        {
            // The roaming pulse runs at normal rate, giving a 0.65 s cycle between the two roam
            // colors.
            ct -= unit.dt();

            if (ct < 0.325f)
            {
                dotColor = Color.Lerp(dotColor, roamColor1, Time.deltaTime * 5f);
            }
            else
            {
                dotColor = Color.Lerp(dotColor, roamColor2, Time.deltaTime * 5f);
            }

            if (ct < 0)
            {
                ct += 0.65f;
            }
        }
        else if (!parentHasGuard && !parentHasHeal)
        {
            transform.localScale = Vector3.zero;
        }

        // t advances 15 per second of unit time and wraps at the 4-unit dot spacing, so the trail
        // slides forward and jumps back one spacing about every 0.27 s.
        t += unit.dt() * 15;

        float increment = 4f;

        float intMax = increment;

        if (t > intMax)
        {
            t -= intMax;
        }

        int dotIndex = 0;

        float opacity = 1;

        // An attack points at the aggro target. With no aggro target it points at the
        // investigation point, or at the queue point two ahead when more than three remain. For
        // example, currentPoint 1 with 6 queuePoints uses queue[3]; otherwise it uses the last
        // queue point.
        if (parent.aggroTarget != null || parent.MovingNextTurn())
        {
            if (parentHasAttack)
            {
                if (parent.aggroTarget == null)
                {
                    if (parent.Investigating())
                    {
                        dir = parent.investigationTarget - parent.GetHome();
                    }
                    else
                    {
                        if (parent.queuePoints > parent.currentPoint + 3)
                        {
                            dir = (parent.queue[parent.currentPoint + 2].position - parent.GetHome());
                        }
                        else
                        {
                            dir = (parent.LastQueuePoint().position - parent.GetHome());
                        }
                    }
                }
                else
                {
                    dir = (Vector2)parent.aggroTarget.transform.position - parent.GetHome();
                }
            }
            else if (parentHasGuard || parentHasHeal)
            {
                // For guard or heal the spinner replaces the dots, and dir keeps its previous
                // value.
                dotHolder.SetActive(false);
                spinner.dotHolder.SetActive(true);
            }
            else if (manager.GetCurrentState() == 0 || parent.moving)
            {
                if (parent.Investigating())
                {
                    dir = parent.investigationTarget - parent.GetHome();
                }
                else
                {
                    if (parent.queuePoints > parent.currentPoint + 3)
                    {
                        dir = (parent.queue[parent.currentPoint + 2].position - parent.GetHome());
                    }
                    else
                    {
                        dir = (parent.LastQueuePoint().position - parent.GetHome());
                    }
                }
            }
            else
            {
                dotHolder.SetActive(false);
            }

            // The dots sit at t, t+4, t+8 and t+12 along the line, capped at end. For example,
            // t=1.5 puts them at 1.5, 5.5, 9.5 and 13.5 from home, with opacities 1, 0.75, 0.5 and
            // 0.25.
            Vector2 end = parent.GetHome() + parentDisp + dir * range;

            Vector2 pos = Vector2.MoveTowards(parent.GetHome(), end, t);

            while (dotIndex < dots.Length)
            {
                // The position is rounded and placed at z 10.
                dots[dotIndex].transform.position = tools.RoundVector(pos, 10);

                dots[dotIndex].GetComponent<SpriteRenderer>().GetComponent<Renderer>().enabled = true;

                dots[dotIndex].GetComponent<SpriteRenderer>().color = new Color(dotColor.r, dotColor.g, dotColor.b, opacity);

                dotIndex = dotIndex + 1;

                opacity = 1f - ((float)dotIndex / (float)numDots);

                pos = Vector2.MoveTowards(pos, end, increment);
            }
        }
        else if (parentHasAttack)
        {
            // With no target and no move, attack dots head straight for the ability's clickPos,
            // and range is not applied.
            Vector2 end = ParentHasAbility().clickPos;

            Vector2 pos = Vector2.MoveTowards(parent.GetHome(), end, t);

            while (dotIndex < dots.Length)
            {
                dots[dotIndex].transform.position = tools.RoundVector(pos, 10);

                dots[dotIndex].GetComponent<SpriteRenderer>().GetComponent<Renderer>().enabled = true;

                dots[dotIndex].GetComponent<SpriteRenderer>().color = new Color(dotColor.r, dotColor.g, dotColor.b, opacity);

                dotIndex = dotIndex + 1;

                opacity = 1f - ((float)dotIndex / (float)numDots);

                pos = Vector2.MoveTowards(pos, end, increment);
            }
        }
    }

    void DoUpdate()
    {
        if (firstUpdate)
        {
            if (spinner.dotHolder != null)
            {
                spinner.dotHolder.SetActive(false);
            }

            firstUpdate = false;

            return;
        }

        // In state 1 the ability flags are not recomputed, and the values from the last planning
        // frame are used.
        if (manager.GetCurrentState() == 1)
        {
            planned = false;
            JustVisualUpdate();

            return;
        }

        // Without a finished AI plan everything is hidden. Only the attack flag is cleared here.
        if (parent.currentAI == null || !parent.currentAI.planned)
        {
            planned = false;
            transform.localScale = Vector3.zero;
            dotHolder.SetActive(false);
            spinner.dotHolder.SetActive(false);
            parentHasAttack = false;
        }
        else
        {
            if (usingThis != ParentHasAbility())
            {
                planned = false;
            }

            usingThis = ParentHasAbility();

            // An attack is any ability that is neither guard nor heal. An ability marked both
            // guard and heal sets both of those flags.
            parentHasAttack = usingThis != null && !usingThis.guard && !usingThis.isHeal;
            parentHasGuard = usingThis != null && usingThis.guard;
            parentHasHeal = usingThis != null && usingThis.isHeal;

            planned = true;

            transform.localScale = Vector3.one;

            if (parent.PlayerIsCommander())
            {
                // The pointer is hidden for the commander, but the dots are still laid out below.
                transform.localScale = Vector3.zero;
            }
            else if (parentHasAttack)
            {
                dotHolder.SetActive(true);
                spinner.dotHolder.SetActive(false);
                ct -= unit.dt() * 2f;

                if (ct < 0.325f)
                {
                    dotColor = Color.Lerp(dotColor, investigateColor, Time.deltaTime * 8f);
                }
                else
                {
                    dotColor = Color.Lerp(dotColor, originalColor, Time.deltaTime * 8f);
                }

                if (ct < 0)
                {
                    ct += 0.65f;
                }
            }
            else if (parentHasGuard || parentHasHeal)
            {
                dotHolder.SetActive(false);
                spinner.dotHolder.SetActive(true);
            }
            else if (parent.aggroTarget != null || parent.MovingNextTurn())
            {
                dotHolder.SetActive(true);

                // Planned movement snaps to roamColor1 here. The two-color pulse happens only in
                // JustVisualUpdate.
                dotColor = roamColor1;

                spinner.dotHolder.SetActive(false);
            }
            else
            {
                transform.localScale = Vector3.zero;
                dotHolder.SetActive(false);
                spinner.dotHolder.SetActive(false);
            }

            t += unit.dt() * 15;

            float increment = 4f;

            float intMax = increment;

            if (t > intMax)
            {
                t -= intMax;
            }

            int dotIndex = 0;

            float opacity = 1;

            // This uses the same target choice and dot layout as JustVisualUpdate, including the
            // queue look-ahead and the dir * range end point.
            if (parent.aggroTarget != null || parent.MovingNextTurn())
            {
                if (parentHasAttack)
                {
                    if (parent.aggroTarget == null)
                    {
                        if (parent.Investigating())
                        {
                            dir = parent.investigationTarget - parent.GetHome();
                        }
                        else
                        {
                            if (parent.queuePoints > parent.currentPoint + 3)
                            {
                                dir = (parent.queue[parent.currentPoint + 2].position - parent.GetHome());
                            }
                            else
                            {
                                dir = (parent.LastQueuePoint().position - parent.GetHome());
                            }
                        }
                    }
                    else
                    {
                        dir = (Vector2)parent.aggroTarget.transform.position - parent.GetHome();
                    }
                }
                else if (parentHasGuard || parentHasHeal)
                {
                    dotHolder.SetActive(false);
                    spinner.dotHolder.SetActive(true);
                }
                else if (manager.GetCurrentState() == 0 || parent.moving)
                {
                    if (parent.Investigating())
                    {
                        dir = parent.investigationTarget - parent.GetHome();
                    }
                    else
                    {
                        if (parent.queuePoints > parent.currentPoint + 3)
                        {
                            dir = (parent.queue[parent.currentPoint + 2].position - parent.GetHome());
                        }
                        else
                        {
                            dir = (parent.LastQueuePoint().position - parent.GetHome());
                        }
                    }
                }
                else
                {
                    dotHolder.SetActive(false);
                }

                Vector2 end = parent.GetHome() + parentDisp + dir * range;

                Vector2 pos = Vector2.MoveTowards(parent.GetHome(), end, t);

                while (dotIndex < dots.Length)
                {
                    dots[dotIndex].transform.position = tools.RoundVector(pos, 10);

                    dots[dotIndex].GetComponent<SpriteRenderer>().GetComponent<Renderer>().enabled = true;

                    dots[dotIndex].GetComponent<SpriteRenderer>().color = new Color(dotColor.r, dotColor.g, dotColor.b, opacity);

                    dotIndex = dotIndex + 1;

                    opacity = 1f - ((float)dotIndex / (float)numDots);

                    pos = Vector2.MoveTowards(pos, end, increment);
                }
            }
        }
    }
}
