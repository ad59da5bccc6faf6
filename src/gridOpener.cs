/*
 * On its first Update, moves the nearest Gridmap cell's center onto this object and forbids
 * diagonal moves through that cell.
 */
using UnityEngine;

public class gridOpener : MonoBehaviour {
    private bool firstUpdate = true;

    void Update()
    {
        if(firstUpdate)
        {
            Grid g = Gridmap.inst.ClosestGrid(transform.position);
            g.center = transform.position;
            g.noDiagonal = true;
            firstUpdate = false;
        }
    }
}
