/*
 * Autotiles grid walls in the editor. Each wall snaps to a 16-unit grid and stores its cell in
 * position. It then picks one of the set prefabs as its child, based on which of its four
 * neighbours are present; neighbours are found by scanning every object tagged wall. When a wall
 * reaches a new cell, the neighbours of its old cell are retiled first, then the neighbours of its
 * new cell, then the wall itself. In play mode Start only records the cell, and Update skips its
 * work because inEditor is false.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class wallConfig : MonoBehaviour
{
    /// <summary>
    /// Cell coordinates: world position divided by 16 and rounded.
    /// </summary>
    public Coord2 position;
    /// <summary>
    /// Cell at the last retile; a difference from position triggers retiling around both cells.
    /// </summary>
    private Coord2 prevPos;

    private Vector3 prevTrue;

    /// <summary>
    /// Tile prefabs indexed 0 to 15 by Config. An index past the array's length leaves the wall
    /// with no tile.
    /// </summary>
    public GameObject[] set;
    public GameObject current;
    public bool justPlaced = true;

    public bool inEditor = true;
    void Update()
    {
        if (inEditor)
        {
            if (prevTrue != transform.localPosition)
            {
                position = new Coord2(Mathf.RoundToInt(transform.position.x / 16), Mathf.RoundToInt(transform.position.y / 16));
                // z is the rounded y cell times 0.01. For example, local (35, 70) snaps to (32,
                // 64, 0.04).
                transform.localPosition = new Vector3(Mathf.RoundToInt(transform.localPosition.x / 16) * 16, Mathf.RoundToInt(transform.localPosition.y / 16) * 16, Mathf.RoundToInt(transform.localPosition.y / 16) * 0.01f);
                prevTrue = transform.position;
            }
            if (!prevPos.Equals(position))
            {
                // This wall already has its new position, so the old neighbours no longer see it
                // when they recompute.
                ConfigNearCell(prevPos);
                ConfigNear();
                Config();
                prevPos = position;
            }
        }
    }

    /// <summary>
    /// Retiles the walls directly next to the given cell.
    /// </summary>
    private void ConfigNearCell(Coord2 cell)
    {
        foreach (GameObject w in GameObject.FindGameObjectsWithTag("wall"))
        {
            wallConfig wc = w.GetComponent<wallConfig>();
            // A Manhattan distance of 1 selects only the four edge neighbours, not diagonals.
            if (wc != null && wc.position != null && Math.Abs(wc.position.x - cell.x) + Math.Abs(wc.position.y - cell.y) == 1)
            {
                wc.Config();
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        position = new Coord2(Mathf.RoundToInt(transform.position.x / 16), Mathf.RoundToInt(transform.position.y / 16));
        // Walls that start in play mode keep their transform and tile; only editor instances snap
        // and retile.
        inEditor = !Application.isPlaying;
        if (inEditor)
        {
            position = new Coord2(Mathf.RoundToInt(transform.position.x / 16), Mathf.RoundToInt(transform.position.y / 16));
            transform.localPosition = new Vector3(Mathf.RoundToInt(transform.localPosition.x / 16) *16, Mathf.RoundToInt(transform.localPosition.y / 16) * 16, Mathf.RoundToInt(transform.localPosition.y/16)*0.01f);
            prevTrue = transform.position ;
            // This wall picks its tile first, then each neighbour re-evaluates now that this wall
            // is counted.
            Config();
            ConfigNear();
            prevPos = position;
        }
    }

    /// <summary>
    /// Same four-neighbour test as ConfigNearCell, but around this wall's current cell.
    /// </summary>
    void ConfigNear()
    {
        GameObject[] walls = GameObject.FindGameObjectsWithTag("wall");
        foreach (GameObject w in walls)
        {
            wallConfig wc = w.GetComponent<wallConfig>();
            if (wc != null && wc.position != null)
            {
                if (wc.position.y == position.y)
                {
                    if (wc.position.x == position.x + 1)
                    {
                        wc.Config();
                    }
                    else if (wc.position.x == position.x - 1)
                    {
                        wc.Config();
                    }
                }
                else if (wc.position.x == position.x)
                {
                    if (wc.position.y == position.y + 1)
                    {
                        wc.Config();
                    }
                    else if (wc.position.y == position.y - 1)
                    {
                        wc.Config();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the 16 combinations of surround[0..3] (x+1, y+1, x-1, y-1) to tile indices, each index
    /// 0 to 15 used exactly once. For example, walls only at x+1 and x-1 give 0, and no neighbours
    /// give 15.
    /// </summary>
    public void Config()
    {
        bool[] surround = surroundBool();
        if (surround[0])
        {
            if (surround[1])
            {
                if (surround[2])
                {
                    if (surround[3])
                    {
                        MakeCurrent(6);
                    }
                    else
                    {
                        MakeCurrent(9);
                    }
                }
                else
                {

                    if (surround[3])
                    {
                        MakeCurrent(5);
                    }
                    else
                    {
                        MakeCurrent(8);
                    }
                }
            }
            else
            {
                if (surround[2])
                {
                    if (surround[3])
                    {
                        MakeCurrent(3);
                    }
                    else
                    {
                        MakeCurrent(0);
                    }
                }
                else
                {
                    if (surround[3])
                    {
                        MakeCurrent(2);
                    }
                    else
                    {
                        MakeCurrent(11);
                    }
                }
            }
        }
        else
        {
            if (surround[1])
            {
                if (surround[2])
                {
                    if (surround[3])
                    {
                        MakeCurrent(7);
                    }
                    else
                    {
                        MakeCurrent(10);
                    }
                }
                else
                {
                    if (surround[3])
                    {
                        MakeCurrent(1);
                    }
                    else
                    {
                        MakeCurrent(14);
                    }
                }
            }
            else
            {
                if (surround[2])
                {
                    if (surround[3])
                    {
                        MakeCurrent(4);
                    }
                    else
                    {
                        MakeCurrent(12);
                    }
                }
                else
                {
                    if (surround[3])
                    {
                        MakeCurrent(13);
                    }
                    else
                    {
                        MakeCurrent(15);
                    }
                }
            }
        }

    }

    private void MakeCurrent(int i )
    {
        // Destroys every child, not just current. DestroyImmediate is used because Destroy is not
        // allowed in edit mode.
        foreach(Transform t in transform)
        {
            DestroyImmediate(t.gameObject);
        }
      if(current != null)
        {
            DestroyImmediate(current);
        }
        // An index beyond set leaves the wall with no tile after the clear above.
        if(i < set.Length)
        {
            current = Instantiate(set[i]);
            current.transform.parent = transform;
            current.transform.localPosition = Vector3.zero;

        }
    }

    bool[] surroundBool()
    {
        // Index 0 is x+1, 1 is y+1, 2 is x-1, and 3 is y-1.
        bool[] surround = new bool[4];
        GameObject[] walls = GameObject.FindGameObjectsWithTag("wall");
        foreach (GameObject w in walls)
        {
            wallConfig wc = w.GetComponent<wallConfig>();
            if (wc != null && wc.position != null)
            {

                // A wall in this same cell matches none of the four offsets, so it never counts as
                // its own neighbour.
                if (wc.position.y == position.y)
                {
                    if (wc.position.x == position.x + 1)
                    {
                        surround[0] = true;
                    }
                    else if (wc.position.x == position.x - 1)
                    {
                        surround[2] = true;
                    }

                }
                else if (wc.position.x == position.x)
                {
                    if (wc.position.y == position.y + 1)
                    {
                        surround[1] = true;
                    }
                    else if (wc.position.y == position.y - 1)
                    {
                        surround[3] = true;
                    }
                }
            }
        }

        return surround;
    }
}
