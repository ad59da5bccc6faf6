/*
 * Scene singleton holding one jobSheet per job index; GetWalk looks up the job's sheet and returns
 * its walk sprite at index.
 */
using UnityEngine;

public class animationSheets : MonoBehaviour {

    public jobSheet[] sheets;

    public static animationSheets inst;

    void Awake()
    {
        inst = this;
    }

    public static Sprite GetWalk(int job, int index)
    {
        return inst.sheets[job].GetWalk(index);
    }

}
