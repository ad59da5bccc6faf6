/*
 * Finds grid paths over currentGrid with an A*-style search and turns them into world-space point
 * lists. Each search snaps both endpoints to the nearest unblocked grids and seeds a start Cell.
 * It then keeps expanding the open cell with the lowest F() through AddSurroundingCells and
 * AddCell, which store cells on canvas and their coordinates in written. The parent chain is
 * walked back, from the goal or, if the goal is not reached, from the cell with the lowest H(),
 * and then reversed. GetVectorArray returns the points directly; GetPathAsync spreads the same
 * search over frames and leaves its result in currentJob. Both use the shared canvas, written,
 * start and end fields, so one search must finish before another begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* path finder singleton.
/// </summary>
public class Pathfinder : MonoBehaviour
{
    public Gridmap currentGrid;
    public Cell[,] canvas;
    /// <summary>
    /// Coordinates of cells placed on canvas, in the order they were added; numCells counts the
    /// filled entries. The search scans only this list, never the whole grid.
    /// </summary>
    Coord2[] written;
    int numCells;
    Cell start;
    Cell end;
    /// <summary>
    /// Set in Awake; GetStaticPath2D depends on it, so an instance must have woken before that
    /// call.
    /// </summary>
    public static Pathfinder inst;
    /// <summary>
    /// Result slot for GetPathAsync: Reset clears it to null, and it is filled only when the
    /// coroutine ends, with isNull set on failure.
    /// </summary>
    public path2D currentJob;
    /// <summary>
    /// Cap on expansion passes per search, which drops to 50 when the goal grid is blocked.
    /// </summary>
    public int allowedErrors = 1000;

    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Every search calls this first, so canvas and written are rebuilt to the grid's current Width
    /// and Height each time. The capacity of written equals the cell count, since each grid
    /// coordinate is added only once, when its canvas slot is first filled.
    /// </summary>
    public void Reset()
    {
        currentJob = null;
        canvas = new Cell[currentGrid.Width(), currentGrid.Height()];
        written = new Coord2[currentGrid.Width() * currentGrid.Height()];
        numCells = 0;
        start = null;
        end = null;
    }

    public static path2D GetStaticPath2D(Vector2 Start, Vector2 End)
    {
        return inst.GetPath2D(Start, End);
    }

    /// <summary>
    /// Returns null when either endpoint cannot be snapped to a grid. The path's end is its last
    /// point, and its start field is left unset.
    /// </summary>
    public path2D GetPath2D(Vector2 Start, Vector2 End)
    {
        path2D p = new path2D();
        p.points = GetVectorArray(Start, End);
        if (p.points==null)
        {
            return null;
        }
        p.numPoints = p.points.Length;
        p.end = p.points[p.points.Length - 1];
        DrawPathDebug(p);
        return p;
    }

    /// <summary>
    /// Draw a path through the world. Debug only.
    /// </summary>
    /// <param name="p"></param>
    public void DrawPathDebug(path2D p)
    {
        // Draws one red segment per consecutive pair of points, each kept for 5 seconds; with
        // fewer than 2 points nothing is drawn.
        for (int i = 0; i < p.points.Length-1; i++)
        {
            Debug.DrawLine(p.points[i], p.points[i + 1], Color.red, 5f);
        }
    }

    /// <summary>
    /// Returns the path as grid-coordinate vectors running from the first step after the start to
    /// the goal, or to the cell closest to it. Returns null only when an endpoint cannot be
    /// snapped.
    /// </summary>
    public Vector2[] GetVectorArray(Vector2 Start, Vector2 End)
    {
        Reset();
        Grid start_ = currentGrid.ClosestGridNonBlock(Start, 0);
        Grid end_ = currentGrid.ClosestGridNonBlock(End, 0);

        if (start_ == null || end_ == null)
        {
            if (start_ == null && end_ == null)
            {
                Debug.Log("double problem");
            }
            return null;
        }

        // A blocked endpoint is only logged, and the search still runs, with the smaller budget
        // set below.
        if (start_.blocked || end_.blocked)
        {
            Debug.Log("a or b blocked");
        }

        start = new Cell(start_, null, 0, Coord2.BiDistance(start_.position, end_.position));
        canvas[start_.x, start_.y] = start;
        // The start is the first written entry, so the first scan has exactly one open cell to
        // expand.
        written[0] = canvas[start_.x, start_.y].position;
        numCells = 1;
        // The goal cell goes on canvas but not into written, so the scan cannot see it until
        // AddCell reaches it as a neighbour and records its coordinate.
        end = new Cell(end_, null, 0, 0);
        end.goalPoint = true;
        canvas[end_.position.x, end_.position.y] = end;
        int numTries = allowedErrors;
        if (end.baseGrid.blocked)
        {
            numTries = 50;
        }
        bool foundGoal = false;
        bool searching = true;
        Cell current = null;
        int i = 0;

        while (searching && i < numTries)
        {
            // Picks the open cell with the lowest F(): with open cells of F() 7, 5 and 5, the
            // first 5 scanned is kept, since only a strictly lower value replaces current.
            for (int n = 0; n < numCells; n++)
            {
                Cell c = CellAt(written[n]);
                if (c.open)
                {
                    if (current == null || current.F() > c.F())
                    {
                        current = c;
                    }
                }
                // Once the goal appears in written, the path is complete. Clearing current makes
                // the branch below end the loop.
                if (c.goalPoint)
                {
                    foundGoal = true;
                    current = null;
                    break;
                }
            }
            if (current != null)
            {
                AddSurroundingCells(current);
                current.open = false;
                current = null;
            }
            else
            {
                // With no open cell left, the reachable area is exhausted.
                searching = false;
            }
            i++;
        }
        if (i >= 10000)
        {
            Debug.Log("SHIT");
        }
        //final vector array
        Vector2[] backwards = new Vector2[numCells];
        int q = 0;
        Cell cursor = new Cell(currentGrid.GetGrid(0, 0), null, 0, 0);
        if (foundGoal)
        {
            cursor = end;
        }
        else
        {
            // If the goal was never reached, the path ends at the written cell with the lowest
            // H(); on ties the earliest such cell wins.
            int l = -1;
            for (int n = 0; n < numCells; n++)
            {
                Cell c = CellAt(written[n]);
                if (l == -1 || l > c.H())
                {
                    cursor = c;
                    l = cursor.H();
                }
            }
        }
        // Follows parent links from the chosen end cell. Each cell is written before the stop
        // test, so the start appears only when the walk begins at it.
        while (true)
        {
            if (q < 0 || q >=backwards.Length)
            {
                Debug.Log(q);
            }
            backwards[q] = currentGrid.CoordToVector(cursor.position);
            q++;
            cursor = cursor.parent;
            if (cursor == null || cursor == start)
            {
                break;
            }
        }

        // Reverses the collected points so the array runs from the start side to the goal.
        Vector2[] forward = new Vector2[q];
        for (int n = 0; n < q; n++)
        {
            forward[n] = backwards[(q - 1) - n];
        }

        return forward;
    }
    /// <summary>
    /// This is a parent function used by A* to add cells to the path grid, making lines of proposed succesful coordinates.
    /// </summary>
    private bool AddCell(int x, int y, Cell prnt, bool diag)
    {
        // Tries to put the grid at (x, y) on canvas with prnt as its parent. It returns true
        // whenever that grid exists and is unblocked, even if the existing cell is kept.
        Grid g = currentGrid.GetGrid(x, y);
        if (diag && g.noDiagonal)
        {
            return false;
        }
        Cell cll = null;
        if (g != null && !g.blocked)
        {
            if (prnt == null)
            {
                cll = new Cell(g, prnt, 0, Coord2.BiDistance(g.position, end.position));
            }
            else
            {
                // Step cost is 1 for a straight move and 1.4 for a diagonal one, close to the
                // square root of 2.
                float dis = 1;
                if (diag)
                {
                    dis = 1.4f;
                }
                cll = new Cell(g, prnt, dis, Coord2.BiDistance(g.position, end.position));
            }
            // A cell is only replaced if it is still open and the new candidate has a lower G(),
            // or if it is the goal. Closed cells are never rewritten.
            if (canvas[x, y] == null || ((canvas[x, y].G() > cll.G() || canvas[x,y].goalPoint) && canvas[x, y].open))
            {
                // A new coordinate is appended to written exactly once, when its canvas slot is
                // first filled.
                if (canvas[x, y] == null)
                {
                    written[numCells] = new Coord2(x, y);
                    numCells++;
                    canvas[x, y] = cll;
                }
                else if (canvas[x,y].goalPoint)
                {
                    written[numCells] = new Coord2(x, y);
                    numCells++;
                    canvas[x, y].parent = prnt;
                }
                else
                {
                    // A cheaper route replaces the cell in place; its coordinate is already in
                    // written.
                    canvas[x, y] = cll;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Diagonals are only tried when both orthogonal neighbours beside them are passable. For
    /// example, from (2,2), (3,3) is tried only if (3,2) and (2,3) both returned true, so paths
    /// never cut past a blocked corner.
    /// </summary>
    private void AddSurroundingCells(Cell cll)
    {
        bool rgt = AddCell(cll.x + 1, cll.y, cll, false);
        bool up = AddCell(cll.x, cll.y + 1, cll, false);
        bool lft = AddCell(cll.x - 1, cll.y, cll, false);
        bool dwn = AddCell(cll.x, cll.y - 1, cll, false);
        // A cell marked noDiagonal allows no diagonal steps out of it, and AddCell refuses
        // diagonal steps into such cells.
        if (!cll.baseGrid.noDiagonal)
        {
            if (rgt && up)
            {
                AddCell(cll.x + 1, cll.y + 1, cll, true);
            }
            if (up && lft)
            {
                AddCell(cll.x - 1, cll.y + 1, cll, true);
            }
            if (lft && dwn)
            {
                AddCell(cll.x - 1, cll.y - 1, cll, true);
            }
            if (dwn && rgt)
            {
                AddCell(cll.x + 1, cll.y - 1, cll, true);
            }
        }
    }
    

    /// <summary>
    /// Returns null for coordinates outside the grid instead of indexing past canvas.
    /// </summary>
    private Cell CellAt(Coord2 c)
    {
        if (c.x >= 0 && c.y >= 0 && c.x < currentGrid.Width() && c.y < currentGrid.Height())
        {
            return canvas[c.x, c.y];
        }
        return null;
    }

    /// <summary>
    /// Robust and in a coroutine, recieve a path. Slightly slower to compute.
    /// Roam=how much randomness to add in a gridspaces-are-x-units sense
    /// </summary>
    /// <param name="Start"></param>
    /// <param name="End"></param>
    public IEnumerator GetPathAsync(Vector2 Start, Vector2 End, float roam = 0, int seed = 0)
    {
        // Coroutine version of GetVectorArray. Callers read currentJob once it is no longer null.
        Reset();
        Grid start_ = currentGrid.ClosestGridNonBlock(Start, 0);
        Grid end_ = currentGrid.ClosestGridNonBlock(End, 0);

        if (start_ == null || end_ == null)
        {
            if (start_ == null)
            {
                Debug.Log("problem");
            }
            if (end_ == null)
            {
                Debug.Log("double problem");
            }
            // Failure is reported through a path2D with isNull set instead of a null job, so a
            // caller polling currentJob can tell it apart from a job still running.
            path2D p = new path2D();
            p.isNull = true;
            currentJob = p;
            yield return false;
            yield break;
        }

        if (start_.blocked || end_.blocked)
        {
            Debug.Log("a or b blocked");
        }

        start = new Cell(start_, null, 0, Coord2.BiDistance(start_.position, end_.position));
        canvas[start_.x, start_.y] = start;
        written[0] = canvas[start_.x, start_.y].position;
        numCells = 1;
        end = new Cell(end_, null, 0, 0);
        end.goalPoint = true;
        canvas[end_.position.x, end_.position.y] = end;
        int numTries = allowedErrors;
        if (end.baseGrid.blocked)
        {
            numTries = 50;
        }
        bool foundGoal = false;
        bool searching = true;
        Cell current = null;
        int i = 0;

        while (searching && i < numTries)
        {
            for (int n = 0; n < numCells; n++)
            {
                Cell c = CellAt(written[n]);
                if (c.open)
                {
                    // When F() ties, the lower H() wins: of two cells with F() 6 and H() 4 and 2,
                    // the one with H() 2 is expanded.
                    if (current == null || current.F() > c.F() || (current.F()==c.F() && current.H()>c.H()))
                    {
                        current = c;
                    }
                }
                if (c.goalPoint)
                {
                    foundGoal = true;
                    current = null;
                    break;
                }
            }
            if (current != null)
            {
                AddSurroundingCells(current);
                current.open = false;
                current = null;
            }
            else
            {
                searching = false;
            }
            i++;
            // Hands control back to Unity after every 30 passes, so the default budget of 1000
            // makes at most 33 yields.
            if (i % 30 == 0)
            {
                yield return null;
            }
        }
        if (i >= 10000)
        {
            Debug.Log("SHIT");
        }
        //final vector array
        Vector2[] backwards = new Vector2[numCells];
        int q = 0;
        Cell cursor = new Cell(currentGrid.GetGrid(0, 0), null, 0, 0);
        if (foundGoal)
        {
            cursor = end;
        }
        else
        {
            int l = -1;
            for (int n = 0; n < numCells; n++)
            {
                Cell c = CellAt(written[n]);
                if (l == -1 || l > c.H())
                {
                    cursor = c;
                    l = cursor.H();
                }
            }
        }
        // The global Random state is saved and reseeded with seed, so the same seed gives the same
        // offsets. It is restored after the walk so other users of Random keep their sequence.
        Random.State previousRandomState = Random.state;
        Random.InitState(seed);
        while (true)
        {
            if (q < 0 || q >= backwards.Length)
            {
                Debug.Log(q);
            }
            // With roam above zero, each point is moved by a random offset up to roam units from
            // the grid centre. Cells marked noDiagonal keep their exact centre.
            if (roam == 0 || cursor.baseGrid.noDiagonal)
            {
                // Uses the grid's world-space center, not CoordToVector as in GetVectorArray.
                backwards[q] = cursor.baseGrid.center;
            }
            else
            {
                backwards[q] = cursor.baseGrid.center + Random.insideUnitCircle * (roam);
            }
            q++;
            cursor = cursor.parent;
            if (cursor == null || cursor == start)
            {
                break;
            }
        }

        Vector2[] forward = new Vector2[q];
        for (int n = 0; n < q; n++)
        {
            forward[n] = backwards[(q - 1) - n];
        }
        Random.state = previousRandomState;

        path2D p1 = new path2D();
        p1.points = forward;
        if (p1.points == null)
        {
            p1.isNull = true;
            currentJob = p1;
            yield return false;
            yield break;
        }
        p1.numPoints = p1.points.Length;
        p1.end = p1.points[p1.points.Length - 1];
        // The finished path is published only here, as the coroutine ends.
        currentJob = p1;
        yield break;
    }
}
