/*
 * Loads the prefab at Humans/ plus the enum name from Resources and returns its HumanTypeInfo
 * component, or null when no prefab exists at that path.
 */
using UnityEngine;

public class HumanTypeInfo : MonoBehaviour
{
    public HumanType myType;
    public Color[] skinColors;
    public Color[] hairColors;
    public int[] hairTypes;
    public int extraHeight;

    public static HumanTypeInfo GetInfo(HumanType ht)
    {
        string s = ht.ToString();
        s = "Humans/" + s;
        GameObject g = Resources.Load<GameObject>(s);
        if(g != null)
        {
            return g.GetComponent<HumanTypeInfo>();
        }
        return null;
    }
}
