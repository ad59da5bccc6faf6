/*
 * On Start, picks castle type 0 or 1 (the integer upper bound 2 is exclusive), takes its sprite
 * from mapSprites, and tints the walls and flag.
 */
using UnityEngine;

public class castleLocation : mapLocationOLD
{
    public int castleType;
    public Color flagColor;
    public Color wallColor;
    public SpriteRenderer flag;

    private void Start()
    {
        castleType = Random.Range(0, 2);
        GetComponent<SpriteRenderer>().sprite = mapSprites.GetCastle(castleType);

        GetComponent<SpriteRenderer>().color = wallColor;
        flag.color = flagColor;
    }

}
