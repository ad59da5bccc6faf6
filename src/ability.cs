/*
 * Base class for unit abilities: it holds the shared tuning fields, target searches, reticle
 * handling, firing-mode rules and hit-casting helpers, and subclasses build on it by overriding
 * its empty virtual hooks. StartUp binds the owning unit, zeroes the cooldown and runs DoReset,
 * which applies SetStats, SetWeapons and Reset in that order. While aiming, AimUpdateParent steps
 * the AimRtn enumerator and calls AimUpdate until FinishAiming hands control back to the parent
 * unit. While acting, ActUpdateParent does the same with ActRtn and ActUpdate until FinishActing.
 * The static casts and UnitsInCircle need no instance, but the target searches read parent, range,
 * clickPos and fMode.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// XmlSerializer can only write and read a subclass through an ability-typed field or list when
/// that subclass is declared here.
/// </summary>
[XmlInclude(typeof(charge))]
[XmlInclude(typeof(shoot))]
[XmlInclude(typeof(piercer))]
[XmlInclude(typeof(block))]
[XmlInclude(typeof(carry))]
[XmlInclude(typeof(chainblade))]
[XmlInclude(typeof(haymaker))]
[XmlInclude(typeof(leap))]
[XmlInclude(typeof(lunge))]
[XmlInclude(typeof(overwatch))]
[XmlInclude(typeof(parry))]
[XmlInclude(typeof(punt))]
[XmlInclude(typeof(cyclone))]
[XmlInclude(typeof(dodge))]
[XmlInclude(typeof(disarm))]
[XmlInclude(typeof(evade))]
[XmlInclude(typeof(cure))]
[XmlInclude(typeof(stab))]
[XmlInclude(typeof(sneak))]
[XmlInclude(typeof(blitz))]
[XmlInclude(typeof(interact))]
[XmlInclude(typeof(blockade))]
[XmlInclude(typeof(blink))]
[XmlInclude(typeof(assassinate))]
[XmlInclude(typeof(deployCannon))]
[XmlInclude(typeof(fireCannon))]
[XmlInclude(typeof(rejuvenate))]
[XmlInclude(typeof(rapidShot))]
[XmlInclude(typeof(interceptor))]
[XmlInclude(typeof(blast))]
[XmlInclude(typeof(fleetfoot))]
[XmlInclude(typeof(rapidBlast))]
[XmlInclude(typeof(pulverize))]
[XmlInclude(typeof(volley))]

public class ability{

    // Power slots the joystick directions aim: X and Y give left and up, with RT held right and down.
    public const int LEFT = 0, UP = 1, RIGHT = 2, DOWN = 3;

    /// <summary>
    /// GetSprite builds the icon path from this string and SetWeapons matches it against its case
    /// labels, so it must be spelled exactly as those labels, such as "Rapid Blast".
    /// </summary>
    public string name;

    /// <summary>
    /// These runtime references are left out of XML. StartUp sets parent, and most members below
    /// dereference it without a null check.
    /// </summary>
    [XmlIgnore]
    public unit parent;
    [XmlIgnore]
    public GameObject reticle;
    /// <summary>
    /// GetParentMan returns this only while parent is null.
    /// </summary>
    [XmlIgnore]
    public man overrideParentMan;

	/// <summary>
	/// ApplyCooldown copies totalCooldown onto the unit's own coolDown. StartUp zeroes
	/// cooldownLeft.
	/// </summary>
	public int totalCooldown, 
        cooldownLeft;

    /// <summary>
    /// firesOver makes the line reticle ignore obstacles and makes FindForAutoMode test line of
    /// sight against justObstMask. guard makes StartAbilityParent crouch the drawer.
    /// ignoreForContinue stops IsActing from raising mob.mobActing.
    /// </summary>
    public bool active,
        firesOver,
        guard,
        isHeal,
        ignoreForContinue,
        ignore2,
        overrideNoMove,
        canUseAbilityAfterward;

    /// <summary>
    /// When enabled is false, AIEvaluate returns before calling AIEvaluateChild.
    /// </summary>
    public bool enabled = true,
        noMoveAfterCast = true,
        noMoveDuringCast = true,
        stopMovingForAuto = true,
        expendsMove = true,
        unstealths = true;

    /// <summary>
    /// FinishAiming clears this message.
    /// </summary>
    public string aimingMessage = "Aim the ability, then click to set.";

    public int code = 1;
    /// <summary>
    /// FindForAutoMode searches within range of the caster, and FindInAutoCircle uses 0.75 of range
    /// as its near/far threshold.
    /// </summary>
    public float
        range = 5000f;
    public int numHits = 1;
    public int damage;
    public int healAmount;
    public string dmg_formulae = string.Empty,
        rng_formulae = string.Empty,
        adj_formulae = string.Empty,
        cd_formulae = string.Empty,
        heal_formulae = string.Empty;

    /// <summary>
    /// Radius of the circle around clickPos that FindInAutoCircle searches.
    /// </summary>
    public float autoRadius;
    public string[] other_formulae;

    public string description = "N/A";

    public bool useAutoTrack = true;

    public bool canUseAdjusted = true,
        canUseAuto = true,
        canUseManual = true;

    public bool toggled;
    /// <summary>
    /// A clickPos of Vector2.zero counts as unset, and FindInAutoCircle then returns null.
    /// </summary>
    public Vector2 clickPos;
    /// <summary>
    /// StartAbilityParent sets this to true; nothing in the base class clears it.
    /// </summary>
    public bool currentlyPreventingMove;

    /// <summary>
    /// SetWeapons replaces this list each time DoReset runs.
    /// </summary>
    public List<weaponType> weapons = new List<weaponType>();

    public FiringMode fMode;

    public bool overrideCharDirection, ignoreColliders;

    public bool queued, noExtraDamage;

    public bool movesUnit;
    public float moveTime;
    public float bufferTilNextAbility = 0.5f;
    public Vector2 movePosition = Vector2.zero;
    /// <summary>
    /// Set when the left button goes down outside the GUI and cleared once it is released, so
    /// FullClick only reports clicks that began outside the GUI.
    /// </summary>
    private bool pressing;

    public string overrideSpriteFilePath;

    /// <summary>
    /// 0 is the dotted line reticle with abilityReticle, 1 the radial leap reticle with
    /// radialReticle, and 2 the volley prefab with abilityReticle.
    /// </summary>
    private int reticleType;

    /// <summary>
    /// These enumerators are stepped by hand, one MoveNext per call, and are recreated from AimRtn
    /// or ActRtn whenever they are null.
    /// </summary>
    private IEnumerator aimRtn, actRtn;

    public bool noReticle;

    public enum FiringMode
    {
        Adjusted, Auto, Manual
    }

    public ability()
    {
        name = "n/a";
        description = "n/a";
    }

    /// <summary>
    /// The override path is used only when it is longer than one character. Otherwise the name
    /// picks the icon, so "Charge" loads "abilityArt/16/Charge".
    /// </summary>
    public Sprite GetSprite()
    {
        if (overrideSpriteFilePath != null && overrideSpriteFilePath.Length > 1)
        {
            return Resources.Load<Sprite>(overrideSpriteFilePath);
        }
        return Resources.Load<Sprite>("abilityArt/16/" + name);
    }

    /// <summary>
    /// The name is lowercased before the lookup, so only all-lowercase class names resolve, such as
    /// "Charge" to charge. An unresolved name is logged and gives null, and the resolved type needs
    /// a parameterless constructor for Activator.CreateInstance.
    /// </summary>
    public static ability GetAbility(string s)
    {
        s = s.ToLower();
        System.Type type = System.Type.GetType(s);
        if (type == null)
        {
            Debug.Log(s);
            return null;
        }

        ability AbilityInstance = (ability)System.Activator.CreateInstance(type);

        return AbilityInstance;
    }

    public man GetParentMan()
    {
        if (parent == null)
        {
            return overrideParentMan;
        }
        return parent.repMan;
    }

    /// <summary>
    /// Stats come first so that the weapon list and Reset see the values SetStats wrote. parent
    /// must be set, as StartUp ensures.
    /// </summary>
    public void DoReset()
    {
        SetStats(parent.repMan);
        SetWeapons();
        Reset();
    }

    public virtual void SetStats(man m)
    {
        
    }

    /// <summary>
    /// The weapon allowed is chosen from the display name, and weaponType.none is always appended
    /// last, so the list is never empty. For example, "Lunge" gives sword, axe, none, and an
    /// unlisted name gives only none.
    /// </summary>
    public void SetWeapons()
    {
        List<weaponType> chosen = new List<weaponType>();
        switch (name)
        {
            case "Charge":
                chosen.Add(weaponType.spear);
                chosen.Add(weaponType.sword);
                break;
            case "Interceptor":
            case "Advance":
            case "Blitz":
                chosen.Add(weaponType.spear);
                break;
            case "Shoot":
            case "Piercer":
            case "Volley":
                chosen.Add(weaponType.bow);
                break;
            case "Blast":
            case "Rapid Blast":
                chosen.Add(weaponType.gun);
                break;
            case "Lunge":
            case "Spin Slash":
            case "Cyclone":
                chosen.Add(weaponType.sword);
                chosen.Add(weaponType.axe);
                break;
            case "Blockade":
            case "Riposte":
            case "Parry":
                chosen.Add(weaponType.sword);
                chosen.Add(weaponType.knife);
                break;
            case "Stab":
            case "Assassinate":
                chosen.Add(weaponType.knife);
                break;
        }
        chosen.Add(weaponType.none);
        weapons = chosen;
    }

	/// <summary>
	/// Picks an enemy near the clicked point. It returns null for an unset click or Manual mode.
	/// When the parent has an aggro target and whoCaresAboutAggroTarget is false, only that target
	/// can be returned; otherwise null.
	/// </summary>
	public unit FindInAutoCircle(bool needLineOfSight = true, bool whoCaresAboutAggroTarget = false, bool fireOverGaps = false, bool targetPassives = false)
    {
        if (clickPos == Vector2.zero)
        {
            return null;
        }
        if (fMode == FiringMode.Manual)
        {
            return null;
        }
        Collider2D[] cols = Physics2D.OverlapCircleAll(clickPos, autoRadius, abilityPrefabs.inst.justHitBoxMask);
        unit closest = null;
        float closestDist = 10000f, closestZero = 10000000f;
        for (int i = 0; i < cols.Length; i++)
        {
            // Hitbox colliders are expected to be children of the unit object.
            unit u = cols[i].transform.parent.GetComponent<unit>();
            if (u != null)
            {
                if (!targetPassives && u.IsPassive())
                {
                    continue;
                }
            }
            if (parent.aggroTarget != null && u != null)
            {
                // The aggro target wins at once when it is visible. A concealed target still
                // counts in single player when the caster is on team 0.
                if (!whoCaresAboutAggroTarget && u == parent.aggroTarget && u.VisibleToTeam(parent.team))
                {
                    if (!u.Concealed() || (!manager.multiplayer && parent.team == 0))
                    {
                        return u;
                    }
                }
            }
            if (u != null)
            {
                if (u.team != parent.team)
                {
                    if (parent.aggroTarget == null || whoCaresAboutAggroTarget)
                    {
                        if (u.VisibleToTeam(parent.team))
                        {
                            // With range 100, an enemy more than 75 from the caster is compared by
                            // its distance to the caster rather than to the click. The first
                            // candidate found is always tested.
                            bool farAwayFromParent = false;
                            if ((u.truePos - parent.truePos).magnitude > range * 0.75f)
                            {
                                farAwayFromParent = true;
                            }
                            if (closest == null || (!farAwayFromParent && (u.truePos - clickPos).magnitude < closestDist) || (farAwayFromParent && (u.truePos - parent.truePos).magnitude < closestZero))
                            {
                                LayerMask obstMask = abilityPrefabs.inst.obstMask;
                                if (fireOverGaps)
                                {
                                    obstMask = abilityPrefabs.inst.justObstMask;
                                }
                                if (needLineOfSight)
                                {
                                    // A circle cast of radius 6 from caster to enemy must hit no
                                    // obstacle. Accepting a candidate records both distances for
                                    // later comparisons.
                                    if (Physics2D.CircleCast(parent.truePos, 6, u.truePos - parent.truePos, (u.truePos - parent.truePos).magnitude, obstMask).collider == null)
                                    {
                                        closest = u;
                                        closestDist = (u.truePos - clickPos).magnitude;
                                        closestZero = (u.truePos - parent.truePos).magnitude;
                                    }
                                }
                                else
                                {
                                    closest = u;
                                    closestDist = (u.truePos - clickPos).magnitude;
                                    closestZero = (u.truePos - parent.truePos).magnitude;
                                }
                            }
                        }
                    }
                }
            }
        }
        return closest;
    }

    private void SetReticleParent()
    {
        if (reticle == null)
        {
            return;
        }
        // Type 2 reticles are left with their current parent.
        switch (reticleType)
        {
            case 0:
                reticle.GetComponent<abilityReticle>().parent = parent;
                break;
            case 1:
                reticle.GetComponent<radialReticle>().parent = parent;
                break;
        }
    }

	/// <summary>
	/// An existing reticle of the same type is reused: it is re-parented, and hidden in Auto mode,
	/// where ReticleUpdate also keeps it hidden. radius only applies to type 1 and only when
	/// non-zero. The reticle always ends as a child of the unit at unit scale.
	/// </summary>
	public void SetReticle(int type = 0, float
        radius = 0, int numdots = 0)
    {
        if (type == reticleType && reticle != null)
        {
            SetReticleParent();
            if (fMode == FiringMode.Auto)
            {
                reticle.SetActive(false);
            }
            return;
        }
        else if (type != reticleType && reticle != null)
        {
            MonoBehaviour.Destroy(reticle);
        }
        reticleType = type;
        if (reticle == null)
        {
            switch (reticleType)
            {
                case 0:
                    reticle = MonoBehaviour.Instantiate(abilityPrefabs.inst.dotsToReticle) as GameObject;
                    reticle.GetComponent<abilityReticle>().parent = parent;
                    reticle.GetComponent<abilityReticle>().blockedByObstacles = !firesOver;
                    break;
                case 1:
                    reticle = MonoBehaviour.Instantiate(abilityPrefabs.inst.leapReticle) as GameObject;
                    reticle.GetComponent<radialReticle>().parent = parent;
                    if (radius != 0)
                    {
                        reticle.GetComponent<radialReticle>().radius = radius;
                    }
                    break;
                case 2:
                    reticle = MonoBehaviour.Instantiate(Resources.Load("volleyReticle")) as GameObject;
                    reticle.GetComponent<abilityReticle>().parent = parent;
                    break;
            }
        }

        if (reticle != null)
        {
            reticle.transform.parent = parent.transform;
        }
        reticle.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Returns the nearest visible enemy within range at a height fit for auto-targeting. When
    /// needLineOfSight is set and ignoreColliders is not, the enemy also needs a clear 6-radius
    /// cast from the caster.
    /// </summary>
    public unit FindForAutoMode(bool needLineOfSight = true, bool targetPassives = false)
    {
        Collider2D[] cols = Physics2D.OverlapCircleAll(parent.truePos, range, abilityPrefabs.inst.justHitBoxMask);
        unit closest = null;

        LayerMask obstMask = abilityPrefabs.inst.obstMask;
        if (firesOver)
        {
            obstMask = abilityPrefabs.inst.justObstMask;
        }

        float
            closestDist = 10000000f;
        for (int i = 0; i < cols.Length; i++)
        {
            unit u = cols[i].transform.parent.GetComponent<unit>();
            if (u != null)
            {
                if (!targetPassives && u.IsPassive())
                {
                    continue;
                }
            }
            if (u != null && u.ProperHeightForAutoTarget() && u.team != parent.team)
            {
                if (u.VisibleToTeam(parent.team))
                {
                    if (closest == null || (u.truePos - parent.truePos).magnitude < closestDist)
                    {
                        if (needLineOfSight && !ignoreColliders)
                        {
                            if (Physics2D.CircleCast(parent.truePos, 6, u.truePos - parent.truePos, (u.truePos - parent.truePos).magnitude, obstMask).collider == null)
                            {
                                closest = u;
                                closestDist = (u.truePos - parent.truePos).magnitude;
                            }
                        }
                        else
                        {
                            closest = u;
                            closestDist = (u.truePos - parent.truePos).magnitude;
                        }
                    }
                }
            }
        }
        return closest;
    }

    /// <summary>
    /// Hook that SwitchFiringMode calls before every mode change, including each skipped step.
    /// </summary>
    public virtual void ButtonPressed()
    {

    }

    /// <summary>
    /// Cycles Adjusted, Manual, Auto and back, recursing past disallowed modes; each step replays
    /// the sound. With only Manual allowed, Manual goes to Auto, then Adjusted, then Manual. At
    /// least one canUse flag must be true for the recursion to stop.
    /// </summary>
    public void SwitchFiringMode()
    {
        soundPlayer.PlayFromResources("staminaRelease", 1f, 1f);
        ButtonPressed();
        if (fMode == FiringMode.Adjusted)
        {
            fMode = FiringMode.Manual;
            if (!canUseManual)
            {
                SwitchFiringMode();
            }
        }
        else if (fMode == FiringMode.Manual)
        {
            fMode = FiringMode.Auto;
            if (!canUseAuto)
            {
                SwitchFiringMode();
            }
        }
        else if (fMode == FiringMode.Auto)
        {
            fMode = FiringMode.Adjusted;
            if (!canUseAdjusted)
            {
                SwitchFiringMode();
            }
        }
    }

    /// <summary>
    /// A disallowed request leaves fMode unchanged. The result is true when fMode now equals fm,
    /// which includes the case where it already did.
    /// </summary>
    public bool AttemptSetFiringMode(FiringMode fm)
    {
        if (fm == FiringMode.Adjusted && canUseAdjusted)
        {
            fMode = FiringMode.Adjusted;
        }
        if (fm == FiringMode.Auto && canUseAuto)
        {
            fMode = FiringMode.Auto;
        }
        if (fm == FiringMode.Manual && canUseManual)
        {
            fMode = FiringMode.Manual;
        }
        return fMode == fm;
    }

    /// <summary>
    /// When the current mode has become disallowed, it steps to the next allowed one in
    /// SwitchFiringMode's cycle.
    /// </summary>
    public void CheckFiringMode()
    {
        if (fMode == FiringMode.Adjusted)
        {
            if (!canUseAdjusted)
            {
                SwitchFiringMode();
            }
        }
        else if (fMode == FiringMode.Manual)
        {
            if (!canUseManual)
            {
                SwitchFiringMode();
            }
        }
        else if (fMode == FiringMode.Auto)
        {
            if (!canUseAuto)
            {
                SwitchFiringMode();
            }
        }
    }

    public virtual void Stop()
    {
        
    }

    public void StartUp(unit u)
    {
        parent = u;
        cooldownLeft = 0;
        toggled = false;
        DoReset();
    }

    /// <summary>
    /// AimUpdate runs before the release check below, so on the release frame pressing is still
    /// true and FullClick in AimUpdate can report the click. With the default AimRtn, the first
    /// call yields, the second exhausts it and clears it, and the third starts it again.
    /// </summary>
    public void AimUpdateParent()
    {
        if (aimRtn == null)
        {
            aimRtn = AimRtn();
        }
        if (!aimRtn.MoveNext())
        {
            aimRtn = null;
        }
        AimUpdate();
        if (FInput.GetMouseButtonDown(0) && !uiCam.overlapGUI)
        {
            pressing = true;
        }
        else if (pressing)
        {
            if (FInput.GetMouseButtonUp(0) || !FInput.GetMouseButton(0))
            {
                pressing = false;
            }
        }
    }

    protected bool FullClick()
    {
        return pressing && FInput.GetMouseButtonUp(0);
    }

    public virtual void AimUpdate()
    {

	}

    public virtual IEnumerator AimRtn()
    {
        yield return 1;
    }

    /// <summary>
    /// Same stepping as AimUpdateParent, without the mouse tracking.
    /// </summary>
    public virtual void ActUpdateParent()
    {
        if (actRtn == null)
        {
            actRtn = ActRtn();
        }
        if (!actRtn.MoveNext())
        {
            actRtn = null;
        }
        ActUpdate();
    }

    public virtual void ActUpdate()
    {
        
    }

    public virtual IEnumerator ActRtn()
    {
        yield return 1;
    }

    public void IsActing()
    {
        if (!ignoreForContinue)
        {
            mob.mobActing = true;
        }
    }

    public virtual void PassiveUpdate()
    {

    }

    /// <summary>
    /// Disabled abilities are never evaluated by the AI.
    /// </summary>
    public void AIEvaluate(int queuePoint)
    {
        if (!enabled)
        {
            return;
        }
        AIEvaluateChild(queuePoint);
    }

    public virtual void AIEvaluateChild(int queuePoint)
    {

    }

    public virtual Vector2 AIDesiredPosition()
    {
        return Vector2.zero;
    }

    public virtual void Reset()
    {
        
    }

    public virtual unit.DamageReturn OnDamage(int dmg, unit attacker)
    {
        return unit.DamageReturn.damaged;
    }

    public virtual void Toggle()
    {

    }

    public void ReticleUpdate()
    {
        if (reticle == null)
        {
            return;
        }
        // Shown only while the parent is aiming this very ability, outside Auto mode, and when
        // noReticle is false.
        reticle.SetActive(parent.aimingPower == this && fMode != FiringMode.Auto && !noReticle);
    }

    /// <summary>
    /// Clearing aimRtn at the end makes the next aim start AimRtn from the beginning. Reset runs
    /// only when a parent exists.
    /// </summary>
    public void FinishAiming()
    {
        aimingMessage = string.Empty;
        soundPlayer.PlayFromResources("confirm", 1f, 1f);
        if (reticle != null)
        {
            reticle.SetActive(false);
        }
        if (parent != null)
        {
            parent.FinishAiming(this);
            Reset();
        }
        else
        {
            Debug.Log("Parent null for some reason");
        }
        aimRtn = null;
    }

    /// <summary>
    /// The next ActUpdateParent call restarts ActRtn from the beginning.
    /// </summary>
    public void FinishActing()
    {
        actRtn = null;
    }

    public void StartAbilityParent()
    {
        currentlyPreventingMove = true;
        if (guard)
        {
            parent.drawer.crouched = true;
        }
        StartAbility();
    }

    public virtual void StartAbility()
    {
        
    }

    public virtual void CancelAim()
    {
        
    }

    /// <summary>
    /// Writes the unit-wide coolDown, not cooldownLeft.
    /// </summary>
    public void ApplyCooldown()
    {
        parent.coolDown = totalCooldown;
    }

    /// <summary>
    /// Passing null blanks the weapon. Nothing happens without a drawer or weapon object.
    /// </summary>
    public void SetWeaponSprite(Sprite s)
    {
        if (parent.drawer != null && parent.drawer.wep != null)
        {
            parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = s;
        }
    }

    public void ResetWeaponSprite()
    {
        // Warriors keep their current weapon sprite.
        if (GetParentMan().jobType != fjob.Warrior)
        {
            parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = spriteRef.JobWeapon(GetParentMan().jobType);
        }
    }

    public virtual void NewTurn()
    {

    }

    public virtual void EndAct()
    {

    }

    //HITTING UNITS//
    public static unit HitboxToUnit(Collider2D col)
    {
        if (col.transform.parent != null)
        {
            return col.transform.parent.GetComponent<unit>();
        }
        return null;
    }

    /// <summary>
    /// Obstacle layers may be in the cast mask, but only hits that map to a unit other than the
    /// caster are kept.
    /// </summary>
    public List<unit> UnitCast(Vector2 a, Vector2 b, float radius, bool blockedByObstacles, bool blockedByObstFireable)
    {
        RaycastHit2D[] hits = ActCast(a, b, radius, true, blockedByObstacles, blockedByObstFireable);
        List<unit> l = new List<unit>();
        for (int i = 0; i < hits.Length; i++)
        {
            unit u = HitboxToUnit(hits[i].collider);
            if (u != null && u != parent)
            {
                l.Add(u);
            }
        }
        return l;
    }

    /// <summary>
    /// A team below 0 matches every team. Null and dead units are skipped, and the radius test is
    /// inclusive and uses Position().
    /// </summary>
    public static List<unit> UnitsInCircle(Vector2 a, float radius, bool blockedByObstacles = false, int team = -1)
    {
        List<unit> l = new List<unit>();
        for (int i = 0; i < manager.allUnits.Length; i++)
        {
            unit u = manager.allUnits[i];
            if (u == null || u.Dead() || (u.team != team && team >= 0))
            {
                continue;
            }
            if ((u.Position() - a).magnitude <= radius)
            {
                l.Add(u);
            }
        }
        return l;
    }

    /// <summary>
    /// Returns the first unit in UnitCast's list, or null when it is empty.
    /// </summary>
    public unit UnitCastAlone(Vector2 a, Vector2 b, float radius, bool blockedByObstacles = true, bool blockedByObstFireable = true)
    {
        List<unit> l = UnitCast(a, b, radius, blockedByObstacles, blockedByObstFireable);
        if (l.Count > 0)
        {
            return l[0];
        }
        return null;
    }

    /// <summary>
    /// The layer mask is built from the flags, so units false with obstacles true casts against
    /// "obstacle" and "obstFireable". A radius above 0 sweeps a circle; otherwise a thin line is
    /// cast.
    /// </summary>
    public static RaycastHit2D[] ActCast(Vector2 a, Vector2 b, float
        radius, bool units = true, bool obstacles = true, bool obstFireable = true)
    {
        List<string> l = new List<string>();
        if (units)
        {
            l.Add("hitbox");
        }
        if (obstacles)
        {
            l.Add("obstacle");
        }
        if (obstFireable)
        {
            l.Add("obstFireable");
        }
        LayerMask hits = LayerMask.GetMask(l.ToArray());
        if (radius > 0)
        {
            RaycastHit2D[] hitAll = Physics2D.CircleCastAll(a, radius, b - a,
            (b - a).magnitude, hits);
            return hitAll;
        }
        else
        {
            RaycastHit2D[] hitAll = Physics2D.LinecastAll(a, b, hits);
            return hitAll;
        }
    }

    /// <summary>
    /// Only obstacle layers are cast, so units never block the shot.
    /// </summary>
    public static bool ClearShot(Vector2 a, Vector2 b, float radius, bool obstacles = true, bool obstFireable = true)
    {
        RaycastHit2D[] hitAll = ActCast(a, b, radius, false, obstacles, obstFireable);
        if (hitAll == null || hitAll.Length <= 0)
        {
            return true;
        }
        foreach (RaycastHit2D r in hitAll)
        {
            if (r.collider != null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// damage / 5 is integer division before rounding. For 7, Manual gives 7 + 1 + 1 = 9 and Auto
    /// gives 7 - 1 - 1 = 5. Auto never goes below 1, so 1 becomes 0 and is raised to 1.
    /// </summary>
    public static int AdjustDamage(int damage, FiringMode fm)
    {
        switch (fm)
        {
            case FiringMode.Manual:
                return damage + 1 + Mathf.RoundToInt(damage / 5);
            case FiringMode.Adjusted:
                return damage;
            case FiringMode.Auto:
                damage = damage - 1 - Mathf.RoundToInt(damage / 5);
                if (damage <= 0)
                {
                    damage = 1;
                }
                return damage;
        }
        return damage;
    }

    /// <summary>
    /// Objects without a damageable component take no damage.
    /// </summary>
    public void HitObstacle(GameObject obst, int damage)
    {
        damageable d = obst.GetComponent<damageable>();
        if (d != null)
        {
            d.Hit(damage);
        }
    }

    public static void HitObstacleStatic(GameObject obst, int damage)
    {
        damageable d = obst.GetComponent<damageable>();
        if (d != null)
        {
            d.Hit(damage);
        }
    }


}
