/*
 * Static helpers that award items. In battle, an item is looked up by name, flagged as just added,
 * announced with the in-battle notifier prefab and queued as a battle reward. Out of battle, items
 * and key items are announced with the plain notifier prefab and added straight to the current
 * save's caravan.
 */
using UnityEngine;

public class itemStuff : MonoBehaviour
{

    public static void AwardItemInBattle(string item, unit u)
    {
        battleEquipable be = getBattleEquipable.GetBattleEquipable(item);
        AwardItemInBattle(be, u);
    }

    public static void AwardItemInBattle(battleEquipable be, unit u)
    {
        // A name that GetBattleEquipable cannot resolve gives null, and then nothing is shown or
        // stored.
        if (be == null) { return; }
        be.SetJustAdded(true);

        // q is true when the unit did not take the item directly. It marks the notifier as put
        // away and sends the item to the battle rewards.
        bool q = !GiveEquipableToUnit(be, u);

        GameObject notif = Instantiate(Resources.Load("itemNotifierInBattle")) as GameObject;
        notif.GetComponent<itemNotifier>().itemName = be.name;
        notif.GetComponent<itemNotifier>().receiver = u;
        notif.GetComponent<itemNotifier>().putAway = q;
        notif.GetComponent<itemNotifier>().overrideItem = be;

        if (q)
        {
            fgm.AddBattleReward(be);
        }
    }

    public static GameObject AwardItemInPeace(string item)
    {
        battleEquipable be = getBattleEquipable.GetBattleEquipable(item);

        if (be == null) { return null; }

        GameObject notif = Instantiate(Resources.Load("itemNotifier")) as GameObject;
        notif.GetComponent<itemNotifier>().itemName = item;
        notif.GetComponent<itemNotifier>().receiver = null;
        notif.GetComponent<itemNotifier>().putAway = false;
        notif.GetComponent<itemNotifier>().overrideItem = be;

        // The item goes into the caravan straight away, before the notifier has shown anything.
        fgm.CurrentSave().saveCaravan.AddItem(be);

        return notif;
    }

    public static GameObject AwardKeyInPeace(keyItem item)
    {
        // A null key item creates no notifier, and the caller gets null back.
        if (item == null) { return null; }

        GameObject notif = Instantiate(Resources.Load("itemNotifier")) as GameObject;
        notif.GetComponent<itemNotifier>().itemName = item.name;
        notif.GetComponent<itemNotifier>().receiver = null;
        notif.GetComponent<itemNotifier>().putAway = false;
        notif.GetComponent<itemNotifier>().overrideItem = item;
        notif.GetComponent<itemNotifier>().overrideSpriteName = item.spriteFilename;

        fgm.CurrentSave().saveCaravan.AddKey(item);

        return notif;
    }

    public static bool GiveEquipableToUnit(battleEquipable be, unit u)
    {
        return false;
    }
}
