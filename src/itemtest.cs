/*
 * Test helper: on its first Update it adds every weapon, accessory and consumable listed in the
 * inspector to the current save's caravan, provided fgm.inst exists. The flag b makes this run
 * only once, even when fgm.inst is missing.
 */
using UnityEngine;

public class itemtest : MonoBehaviour
{
    public battleWeapon[] weps;
    public battleAccessory[] accs;
    public battleConsumable[] cons;

    bool b;

    void Update()
    {
        if (b) { return; }
        b = true;

        if (fgm.inst != null)
        {
            for (int i = 0; i < weps.Length; i++)
            {
                fgm.inst.currentSave.saveCaravan.AddItem(weps[i]);
            }
            for (int i = 0; i < accs.Length; i++)
            {
                fgm.inst.currentSave.saveCaravan.AddItem(accs[i]);
            }
            for (int i = 0; i < cons.Length; i++)
            {
                fgm.inst.currentSave.saveCaravan.AddItem(cons[i]);
            }
        }
    }
}
