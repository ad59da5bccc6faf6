/*
 * Rectangle of wall cells from origin, with a parent link and flags for rooms attached on either
 * side.
 */
using UnityEngine;

public class castleRoom
{
    public int width;
    public int height;

    public Coord2 origin;

    public castleRoom parent;
    public bool doorToParent;

    public bool adjacentLeft;
    public bool adjacentRight;

    public castleRoom(int w, int h)
    {
        width = w;
        height = h;
    }

}
