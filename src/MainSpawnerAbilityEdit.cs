/*
 * Each frame, overwrites the manual, adjusted and auto usage flags of the unit's powers with the
 * entries in edits at the same index.
 */
using UnityEngine;

public class MainSpawnerAbilityEdit : MonoBehaviour {
    [System.Serializable]
    public class AbilityEdit {
        public bool allowManual;
        public bool allowAdjusted;
        public bool allowAuto;
    }

    public AbilityEdit [] edits;

    unit u;

    // Update is called once per frame
    void Update() {
        if (u == null) {
            u = GetComponent<unit>();
        }

        // Powers past the end of edits are left alone, and ApplyEdit skips null powers or entries.
        for (int i = 0; i < u.powers.Length;i++) {
            if (edits.Length > i) {
                ApplyEdit(u.powers[i], edits[i]);
            }
        }
    }

    void ApplyEdit(ability a, AbilityEdit ae) {
        if (a == null || ae == null) {
            return;
        }
        a.canUseManual = ae.allowManual;
        a.canUseAdjusted = ae.allowAdjusted;
        a.canUseAuto = ae.allowAuto;
    }
}
