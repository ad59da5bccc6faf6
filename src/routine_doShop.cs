/*
 * A routine step that opens a shop and waits for it to close. The configured state can be written
 * to the save at Start or when Do runs. The shop then refreshes from the saved state by ID and may
 * run during a cutscene until it closes.
 */
using UnityEngine;
using System.Collections;

public class routine_doShop : doRoutine {

    public shop.shopState state;
    public bool overwriteShopState = false;
    public bool overwriteOnStart = false;

    void Start() {
        if (overwriteOnStart) {
            fgm.CurrentSave().SaveShopState(state);
        }
    }

    public override IEnumerator Do() {
        if (overwriteShopState) {
            fgm.CurrentSave().SaveShopState(state);
        }
        shop.GetShopStateAndRefresh(state.ID);
        shop.active = true;
        shop.allowDuringCutscene = true;
        soundPlayer.PlayFromResources("sounds/equipAccessory", 1, 1);
        // Waits one frame at a time until the shop closes, and only then withdraws the cutscene
        // allowance.
        while (shop.active) {
            yield return 1;
        }
        shop.allowDuringCutscene = false;
    }
}
