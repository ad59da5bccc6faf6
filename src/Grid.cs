/*
 * One map cell: its coordinates, also copied into x and y, a blocked flag, a world center and a
 * no-diagonal flag.
 */
using UnityEngine;

public class Grid {
	public Coord2 position;
	public int x;
	public int y;
	public bool blocked; // true if this node is blocked
	public Vector2 center;
	public bool noDiagonal;
	
	public Grid(Coord2 pos, bool Blocked, Vector2 Center){
		position = pos;
		blocked = Blocked;
		x = position.x;
		y = position.y;
		center = Center;
	}
}
