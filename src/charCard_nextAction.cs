/*
 * Shows, on a parent infoCard, what its unit is about to do. Each frame Refresh reads the unit's
 * last queued ability and sets a label, an icon and an action kind. Update turns that kind into a
 * highlight colour pulsing between two tones. Hovering reports the ability, or for item use the
 * item, to the parent's smo. The card collapses to zero scale when there is no unit, when
 * PlayerIsCommander() is true, or for an unidentified enemy type.
 */
using UnityEngine;

public class charCard_nextAction : MonoBehaviour {

    public TextMesh text;
    public SpriteRenderer icon;
    public SpriteRenderer frame;
    Collider2D col;

    unit self;
    infoCard parent;
    ability a;
    battleEquipable bc;

    public Color relaxed;
    public Color atk1;
    public Color atk2;
    public Color roam;
    public Color grd1;
    public Color grd2;
    public SpriteRenderer hl;//highlight

    /// <summary>
    /// Refresh never assigns FLEEING; the colour switch groups it with EVADING and INVESTIGATING.
    /// </summary>
    public enum nextAction {
        NONE,
        FLEEING,
        EVADING,
        ITEM,
        GUARDING,
        HEALING,
        ATTACKING,
        INVESTIGATING
    }
    public nextAction nextA;

    // Use this for initialization
    void Start () {
        col = GetComponent<Collider2D> ();
        // Needs an infoCard on the direct parent, whose u decides which unit this card shows.
        parent = transform.parent.GetComponent<infoCard> ();
    }

    /// <summary>
    /// Pulse timer in seconds, cycling through a 0.65 s period.
    /// </summary>
    float ct;
    // Update is called once per frame
    void Update () {
        if (parent.u != self) {
            self = parent.u;
        }
        if (self != null) {
            Refresh ();
        }

        Vector2 mp = uiCam.UICam ().ScreenToWorldPoint (FInput.mousePosition);
        // Hovering raises z from -1.7 to -3.5 and hands the ability to parent.smo; for item use
        // the ability slot is cleared and the item is given instead.
        if (col.OverlapPoint (mp)) {
            Vector3 v = transform.localPosition;
            v.z = -3.50f;
            transform.localPosition = v;
            parent.smo.baseAbilityMouseOver = a;
            if (a is useItem) {
                parent.smo.baseAbilityMouseOver = null;
                parent.smo.baseItemMouseOver = bc;
            }
        } else {
            Vector3 v = transform.localPosition;
            v.z = -1.7f;
            transform.localPosition = v;
        }

        if (self == null || self.PlayerIsCommander () || (self.GetComponent<EnemyTypeInfo> () != null && !self.GetComponent<EnemyTypeInfo> ().IsIdentified ())) {
            this.transform.localScale = Vector3.zero;
            return;
        }

        transform.localScale = Vector3.one;

        Color nextActionCol = relaxed;
        Color nextActionBottom = relaxed;
        switch (nextA) {
            case (charCard_nextAction.nextAction.NONE):
                nextActionCol = relaxed;
                nextActionBottom = relaxed;
                break;
            case (charCard_nextAction.nextAction.FLEEING):
            case (charCard_nextAction.nextAction.EVADING):
            case (charCard_nextAction.nextAction.INVESTIGATING):
                nextActionCol = roam;
                nextActionBottom = grd1;
                break;
            case (charCard_nextAction.nextAction.ITEM):
            case (charCard_nextAction.nextAction.GUARDING):
            case (charCard_nextAction.nextAction.HEALING):
                nextActionCol = grd1;
                nextActionBottom = grd2;
                break;
            case (charCard_nextAction.nextAction.ATTACKING):
                nextActionCol = atk1;
                nextActionBottom = atk2;
                break;
            default:
                nextActionCol = relaxed;
                nextActionBottom = relaxed;
                break;
        }



        // ct falls by unit.dt() and wraps by 0.65, so each cycle spends roughly half (ct under
        // 0.325) easing toward the bottom colour and the rest toward the top one. Starting from ct
        // = 0, the first frame goes negative, eases toward the bottom colour and wraps to about
        // 0.65.
        ct -= unit.dt ();
        if (ct < (0.65f / 2f)) {
            hl.color = Color.Lerp (hl.color, nextActionBottom, Time.deltaTime * 8f);
        } else {
            hl.color = Color.Lerp (hl.color, nextActionCol, Time.deltaTime * 8f);
        }

        if (ct < 0) {
            ct += 0.65f;
        }
    }

    void Refresh () {
        if (self == null || self.PlayerIsCommander () || (self .GetComponent<EnemyTypeInfo> () != null && !self.GetComponent<EnemyTypeInfo> ().IsIdentified ())) {
            this.transform.localScale = Vector3.zero;
            return;
        }
        transform.localScale = Vector3.one;
        nextA = nextAction.NONE;
        // The shown action is the power of the unit's last queue point, which may be null.
        a = self.LastQueuePoint ().power;
        bc = null;

        // An AI that does not disclose its actions shows SOMETHING with no icon.
        if (self.currentAI != null) {
            if (!self.currentAI.discloseActions) {
                frame.enabled = false;
                icon.enabled = false;
                text.text = "SOMETHING";
                nextA = nextAction.NONE;
                a = new ability_nothing ();
                return;
            }
        }
        if (a == null) {
            frame.enabled = false;
            icon.enabled = false;
            // With no ability, a unit that has an aggro target is shown MOVING; otherwise it shows
            // INVESTIGATING or NOTHING.
            if (self.aggroTarget == null) {
                if (self.Investigating ()) {
                    text.text = "INVESTIGATING";
                    nextA = nextAction.INVESTIGATING;
                    a = new ability_nothing ();
                } else {
                    text.text = "NOTHING";
                    nextA = nextAction.NONE;
                    a = new ability_nothing ();
                }
            } else {
                a = new ability_evading ();
                text.text = "MOVING";
                nextA = nextAction.EVADING;
            }
            return;
        } else if (a is useItem) {
            bc = ((useItem)a).toUse;
            frame.enabled = true;
            icon.enabled = true;
            icon.sprite = item.FindItemSprite (bc.name.ToString ());
            text.text = "USING ITEM";
            nextA = nextAction.ITEM;
            return;
        }

        frame.enabled = true;
        icon.enabled = true;
        // The icon loads from abilityArt/16 by ability name.
        icon.sprite = Resources.Load<Sprite> ("abilityArt/16/" + a.name);
        // Guard wins over heal, and heal wins over attack.
        if (a.guard) {
            text.text = "GUARDING";
            nextA = nextAction.GUARDING;
        } else if (a.isHeal) {
            text.text = "HEALING";
            nextA = nextAction.HEALING;
        } else {
            // Investigating with an ability shows INVESTIGATING text but keeps the ATTACKING
            // colours.
            if (self.Investigating ()) {
                text.text = "INVESTIGATING";
                nextA = nextAction.ATTACKING;
            } else {
                text.text = "ATTACKING";
                nextA = nextAction.ATTACKING;
            }
        }
    }
}
