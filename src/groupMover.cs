/*
 * Lets the player drag a group of their own units with the mouse. A left press picks up every
 * living player-team unit within radius that has spendingLeft above zero. LateUpdate then carries
 * each unit at its fixed offset from the cursor. Releasing the button runs SetDown, which lands
 * the units one per frame. A right press while idle resets the same kind of units instead. In
 * exactPath mode, pooled physics bodies steer the units and their path is queued while dragging;
 * otherwise the path is found on landing. The static numSettingDown counter tells SetDown when
 * every landing has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class groupMover : MonoBehaviour
{

    public static groupMover inst = null;

    void Awake()
    {
        inst = this;

        rr = GetComponent<radialReticle>();

        // Fixed capacity of 1000 slots; Pickup fills from the front and nulls the rest, and units
        // landed mid-drag are nulled in place, so nulls can sit anywhere.
        currentlyDragging = new unit[1000];
        numDragging = 0;

        // Drag bodies share slot indices with currentlyDragging; Pickup creates them lazily and
        // later drags reuse them.
        dragSims = new Rigidbody2D[1000];
        dragSimPrefab = Resources.Load<GameObject>("unitDragSimulator");
    }

    public static bool Active()
    {
        return inst != null && inst.gameObject.activeInHierarchy;
    }

    public unit[] currentlyDragging;
    int numDragging;

    public bool dragging;
    public bool exactPath;




    public float radius = 64f;

    GameObject dragSimPrefab;
    public Rigidbody2D[] dragSims;

    radialReticle rr;

    void Update()
    {
        if (!dragging && FInput.GetMouseButtonDown(1))
        {
            MassReset();
        }
        if (!dragging && FInput.GetMouseButtonDown(0))
        {
            Pickup();
        }
        // settingDown stops a second release from starting another SetDown while units are still
        // landing.
        if (dragging && !settingDown && FInput.GetMouseButtonUp(0))
        {
            StartCoroutine(SetDown());
        }
    }

    void MassReset()
    {
        Collider2D[] between = Physics2D.OverlapCircleAll(transform.position, radius, abilityPrefabs.inst.justHitBoxMask);
        for (int i = 0; i < between.Length; i++)
        {
            // Hits on justHitBoxMask are child hit boxes, so the unit is read from the collider's
            // parent.
            unit u = between[i].transform.parent.GetComponent<unit>();
            if (u == null || u.Dead() || u.team != player.Team())
            {
                continue;
            }
            else
            {
                u.Reset();
            }
        }

    }
    bool settingDown;
    static int numSettingDown;
    void LateUpdate()
    {
        rr.radius = radius;

        if (dragging)
        {
            rr.degreesPerSecond = 65f;
        }
        else
        {
            rr.degreesPerSecond = 10f;
        }

        if (dragging && !settingDown)
        {
            // spotInArray also counts null slots, so it stays equal to the unit's index in both
            // arrays.
            int spotInArray = 0;
            foreach (unit u in currentlyDragging)
            {
                if (u == null)
                {
                    spotInArray++;
                    continue;
                }
                if (exactPath)
                {
                    // A unit that runs out of spendingLeft mid-drag starts landing at once and
                    // leaves the array, so SetDown skips it.
                    if (u.spendingLeft <= 0)
                    {
                        StartCoroutine(SetDownUnit(u));
                        currentlyDragging[spotInArray] = null;
                    }
                    dragSims[spotInArray].MovePosition((Vector2)transform.position + u.groupMoveDisplace);
                    u.truePos = dragSims[spotInArray].transform.position;

                    // A blip is queued only once truePos is 5 or more from the last queued point:
                    // last point (0,0) and truePos (3,4) queues one.
                    if ((u.truePos - u.LastQueuePoint().position).magnitude >= 5f)
                    {
                        u.DirectBlipsTo(u.truePos);
                    }
                }
                else
                {
                    // The offset keeps the formation: picked up with the cursor at (100,50) and
                    // truePos (120,40), the offset is (20,-10), so a cursor at (200,50) gives
                    // (220,40).
                    u.truePos = (Vector2)transform.position + u.groupMoveDisplace;
                }




                u.SetDrawBodyY(tools.FloatMoveTo(u.drawer.drawBodyHeight, 15f, unit.dt() * 150f));
                u.drawer.SetOpacity(0.25f);

                spotInArray++;
            }
        }





        // The cursor moves after the units are placed, so they follow its position from the
        // previous frame.
        Vector2 mPos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        transform.position = mPos;
    }

    public IEnumerator SetDown()
    {
        settingDown = true;
        for (int i = 0; i < numDragging; i++)
        {
            StartCoroutine(SetDownUnit(currentlyDragging[i]));
            yield return 1;
        }
        // Waits for every landing, including any started mid-drag, before dragging is cleared.
        while (numSettingDown > 0)
        {
            yield return 1;
        }
        settingDown = false;
        numDragging = 0;
        dragging = false;
    }

    public IEnumerator SetDownUnit(unit u)
    {
        if (u == null)
        {
            yield break;
        }

        // Matched by the decrement at the end, so the counter returns to zero only after all
        // started landings finish.
        numSettingDown++;

        Vector3 scale = u.transform.localScale;

        while (u.transform.localScale != new Vector3(scale.x, 1f, 1f))
        {
            u.transform.localScale = Vector3.MoveTowards(u.transform.localScale, new Vector3(scale.x, 1f, 1f), unit.dt() * 55f);
            yield return 1;
        }

        Debug.Log(u);

        // Without exactPath no blips were queued during the drag, so the route to truePos is
        // pathfound here and awaited.
        if (!exactPath)
        {
            yield return StartCoroutine(u.PathfindBlipsTo(u.truePos));
        }



        while (true)
        {
            u.drawer.drawBodyHeight = tools.FloatMoveTo(u.drawer.drawBodyHeight, 7f, unit.dt() * 150f);
            if (u.drawer.drawBodyHeight <= 7.5f)
            {
                break;
            }

            yield return 1;
        }
        while (u.transform.localScale != scale)
        {
            u.transform.localScale = Vector3.MoveTowards(u.transform.localScale, scale, unit.dt() * 55f);
            yield return 1;
        }
        u.drawer.groupDragging = false;
        // truePos snaps to the last queued point rather than staying at the cursor spot.
        u.truePos = u.LastQueuePoint().position;

        numSettingDown--;
    }


    public void Pickup()
    {
        dragging = true;
        numDragging = 0;

        Collider2D[] between = Physics2D.OverlapCircleAll(transform.position, radius, abilityPrefabs.inst.justHitBoxMask);
        for (int i = 0; i < between.Length; i++)
        {
            unit u = between[i].transform.parent.GetComponent<unit>();
            if (u == null || u.Dead() || u.team != player.Team() || u.spendingLeft <= 0)
            {
                continue;
            }
            else
            {
                u.drawer.groupDragging = true;
                currentlyDragging[numDragging] = u;
                if (exactPath)
                {
                    if (dragSims[numDragging] == null)
                    {
                        dragSims[numDragging] = Instantiate<GameObject>(dragSimPrefab).GetComponent<Rigidbody2D>();
                    }
                    dragSims[numDragging].transform.position = u.truePos;
                }

                numDragging++;
                u.groupMoveDisplace = u.truePos - (Vector2)transform.position;
            }
        }

        // Clears leftovers from a larger earlier pickup, because LateUpdate walks the whole array.
        for (int i = numDragging; i < currentlyDragging.Length; i++)
        {
            currentlyDragging[i] = null;
        }
    }






}
