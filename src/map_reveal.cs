/*
 * Fades a sprite in to 0.7 alpha, at 4 per second, while the avatar's current or previous location
 * is in revealForThese, and out to zero otherwise. The colour's RGB stays at its initial value.
 */
using UnityEngine;

public class map_reveal : MonoBehaviour
{

    public mapLocation[] revealForThese;
    private Color baseCol;
    private SpriteRenderer sr;
    private float a;

    private bool IsAvatarHost()
    {
        bool hostFound = false;
        for (int i = 0; i < revealForThese.Length; i++)
        {
            if (worldMapAvatar.inst.prevLoc == revealForThese[i])
                return true;
            if (worldMapAvatar.inst.host == revealForThese[i])
                return true;
        }
        return false;
    }


    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        baseCol = sr.color;
        // A matching location starts at alpha 1, and the first Update clamps it to 0.7.
        if (IsAvatarHost()) {
            sr.color = baseCol;
            a = 1;
        }
        else
        {
            sr.color = new Color(baseCol.r, baseCol.g, baseCol.b, 0);
            a = 0;
        }
    }


    void Update()
    {

        if (IsAvatarHost())
        {
            a += Time.deltaTime * 4;
            if (a > 0.7f)
                a = 0.7f;
        }
        else
        {

            a -= Time.deltaTime * 4;
            if (a < 0)
            {
                a = 0;
            }
        }
        sr.color = new Color(baseCol.r, baseCol.g, baseCol.b, a);
    }
}
