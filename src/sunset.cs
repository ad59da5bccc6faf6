/*
 * Fades one shared material's _Color through colors in order. Each frame moves the color toward
 * the next entry by lerpSpeed times unit.dt and advances to the following entry once within 0.03.
 * The last color stays in place.
 */
using UnityEngine;

public class sunset : MonoBehaviour
{
    public Color[] colors;
    public MeshRenderer[] rends;
    Material m;
    Color c;
    int num = 1;
    public float lerpSpeed = 0.005f;

    // Start is called before the first frame update
    void Awake()
    {
        // One copy of the first renderer's material is shared by every renderer, so a single
        // SetColor tints them all.
        m = new Material(rends[0].material);
        m.SetColor("_Color", colors[0]);
        foreach (MeshRenderer r in rends)
        {
            r.material = m;
        }
        c = colors[0];
    }

    // Update is called once per frame
    void Update()
    {
        m.SetColor("_Color", c);
        c = tools.MoveColorTowards(c, colors[num], unit.dt() * lerpSpeed);
        if(tools.ColorDistance(c, colors[num]) <= 0.03f && num < colors.Length - 1)
        {
            num++;
        }
    }
}
