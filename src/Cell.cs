/*
 * Search node for one grid position: it copies the position from its Grid, keeps its own step cost
 * g and heuristic h, and links to a parent node. F() is G plus H, and open starts true.
 */
using UnityEngine;

public class Cell
{
    public Grid baseGrid;

    public Coord2 position;
    public int x, y;

    public Cell parent;

    public bool open;
    private float g;
    private int h;

    public bool goalPoint;

    public Cell(Grid BaseGrid, Cell Parent, float G, int H)
    {
        baseGrid = BaseGrid;
        parent = Parent;
        g = G;
        h = H;

        position = baseGrid.position;
        x = position.x;
        y = position.y;
        open = true;
    }


    public void ChangeG(int newG)
    {
        g = newG;
    }





    public float F()
    {
        return H() + G();
    }

    public static int BiDistance(Cell start, Cell to)
    {
        return Coord2.BiDistance(start.position, to.position);
    }

    /// <summary>
    /// Recursive sum of g down the parent chain: g values 1, 2 and 3 from the root to this node
    /// give G() = 6.
    /// </summary>
    public float G()
    {
        if(parent != null)
        {
            return g + parent.G();
        }
        else
        {
            return g;
        }
    }

    public int H()
    {
        return h;
    }


    public override string ToString()
    {
        return "(" + x + "," + y + ")";
    }

}
