using UnityEngine;

public class LevelBorder : MonoBehaviour
{

    public SpriteRenderer[] bg;

    // Use this for initialization
    void Start()
    {
        // Takes the map's background colour but keeps each sprite's own alpha.
        Color c = mapInfo.inst.bgColor;
        for (int q = 0; q < bg.Length; q++)
        {
            bg[q].color = new Color(c.r, c.g, c.b, bg[q].color.a);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
