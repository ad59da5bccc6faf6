/*
 * Holds a job's walking and fighting sprite frames and returns one by index. An index outside the
 * array throws.
 */
using UnityEngine;

public class jobSheet : MonoBehaviour
{
    public string name;
    public Sprite[] walkSheet;
    public Sprite[] fightSheet;

    public Sprite GetWalk(int index)
    {
        return walkSheet[index];
    }

    public Sprite GetFight(int index)
    {
        return fightSheet[index];
    }
}
