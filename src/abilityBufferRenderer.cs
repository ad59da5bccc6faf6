/*
 * Scales this sprite vertically to show the remaining ability buffer time. The unit is chosen in
 * priority order: highlighted, then selected, then enemy-selected. The bar collapses to zero when
 * there is no unit, the unit is not on the player's team, the parent has neither button, or the
 * button has no power or item.
 */
using UnityEngine;

public class abilityBufferRenderer : MonoBehaviour {
    SpriteRenderer sr;
    abilityButton ab;
    itemButton ib;

    void Awake() {
        Transform par = transform.parent;
        ab = par.GetComponent<abilityButton>();
        ib = par.GetComponent<itemButton>();
    }

    void SetScale(float fraction) {
        // The width stays 8 and the height is fraction times 8, so a full buffer gives 8 and half
        // gives 4.
        fraction *= 8;
        transform.localScale = new Vector3(8 , fraction, 1);
    }

    void Update() {
        unit u = player.inst.highlighting;
        if (u == null) {
            u = player.inst.selected;
        }
        if (u == null) {
            u = player.inst.enemySelected;
        }
        if (u == null || u.team != player.Team() || (ab == null && ib == null)) {
            SetScale(0);
            return;
        }
        if (ab != null) {
            if (u.powers.Length <= ab.powerIndex || u.powers[ab.powerIndex] == null) {
                SetScale(0);
                return;
            }
        }
        if (ib != null) {
            if (ib.be == null) {
                SetScale(0);
                return;
            }
        }
        if (u.abilityBufferTimer > 0f) {
            // For example, 0.3 remaining of 1.2 total gives 0.25, which is a height of 2.
            SetScale(u.abilityBufferTimer / u.totalBufferTimer);
        }
        else {
            SetScale(0);
            return;
        }
    }

}
