/*
 * Integer grid coordinate with two distance measures: BiDistance sums the axis gaps and
 * TriDistance floors the straight-line distance, so (0,0) to (3,4) gives 7 and 5.
 */
using UnityEngine;

public class Coord2 {
    public int x, y;

    public Coord2(int X, int Y) {
        x = X;
        y = Y;
    }

    public static int BiDistance(Coord2 a, Coord2 b) {
        return Mathf.Abs(b.x - a.x) + Mathf.Abs(b.y - a.y);
    }

    public Vector2 ToVector2() {
        return new Vector2(x,y);
    }

    public static int TriDistance(Coord2 a, Coord2 b) {
        return Mathf.FloorToInt(Vector2.Distance(a.ToVector2(), b.ToVector2()));
    }

    public bool Equals(Coord2 c) {
        return c.x == x && c.y == y;
    }
}
