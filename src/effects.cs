/*
 * Exposes three effect prefabs through static getters on the instance set in Awake; a getter
 * called before any instance has woken up finds inst null.
 */
using UnityEngine;

public class effects : MonoBehaviour
{
    public GameObject shine01;
    public GameObject battleSprite;
    public GameObject pop;

    public static effects inst;
    public static GameObject GetShine01()
    {
        return inst.shine01;
    }
    public static GameObject BattleSprite()
    {
        return inst.battleSprite;
    }
    public static GameObject Pop()
    {
        return inst.pop;
    }
    void Awake()
    {
        inst = this;
    }
}
