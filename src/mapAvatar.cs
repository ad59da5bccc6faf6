/*
 * Moves the map avatar toward clicked points or a chosen location, and sets its sprite state and
 * forest overlay from that motion. Update turns clicks into a destination, moveLoc, and steps the
 * exact position, truePos, toward it. FixedUpdate compares the two, and the previous step, to work
 * out moving and facing. OnTriggerStay2D raises the forest flag and, on reaching targetLoc, passes
 * it to currentGame.GoToLocation. DoStart must run before any click is accepted, because it fills
 * in the map bounds.
 */
using UnityEngine;

public class mapAvatar : MonoBehaviour
{

    public Vector2 moveLoc;
    public Vector2 truePos;
    public float runSpeed = 10f;

    public SpriteRenderer forestCover;

    private Vector2 mapHigh;
    private Vector2 mapLow;

    private Vector2 prevPos;
    private bool facingUp;

    private bool inForest;

    private bool moving;

    private mapLocationOLD targetLoc;

    void Awake()
    {
        if (currentGame.IsPresent()) {
            GetComponent<unitDrawer>().selfMan = currentGame.GetHero();
        }
    }


    public void DoStart() {
        targetLoc = null;
       
        moveLoc = (Vector2)transform.position;
        truePos = moveLoc;
        mapLow = worldMap.GetMapOrigin();
        mapHigh = mapLow + worldMap.GetMapBounds();
    }


    void FixedUpdate()
    {

        // moving still holds the previous step's value here, so SetRunInstant fires only on the
        // step where motion begins.
        if (moveLoc != truePos && !moving) {
            GetComponent<unitDrawer>().SetRunInstant();
        }

        moving = moveLoc!= truePos;
        // When y is unchanged, as in sideways motion, facingUp keeps its previous value.
        if (prevPos.y<truePos.y)
        {
            facingUp = true;
        }
        if (prevPos.y > truePos.y)
        {
            facingUp = false;
        }
        prevPos = truePos;

        forestCover.GetComponent<anim2D>().animating = moving;
        // inForest is cleared just below and set again by OnTriggerStay2D, which Unity runs after
        // FixedUpdate in the same physics step, so the overlay shows the previous step's contacts.
        forestCover.GetComponent<Renderer>().enabled = inForest;


        inForest = false;



        // States: 3 moving up, 2 moving otherwise, 1 still facing up, 0 still otherwise.
        if (moving)
        {
            if (facingUp)
            {
                GetComponent<unitDrawer>().currentState = 3;
            }
            else
            {
                GetComponent<unitDrawer>().currentState = 2;
            }
        }
        else
        {
            if (facingUp)
            {
                GetComponent<unitDrawer>().currentState = 1;
            } else
            {
                GetComponent<unitDrawer>().currentState = 0;
            }
        }
    }

    void Update()
    {
        if (FInput.GetMouseButtonDown(0))
        {
            Vector2 click = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
            // A click counts only if it is 8 units inside the left, right and bottom edges and 14
            // inside the top. Before DoStart both bounds are zero, so x > -8 or x < 8 always holds
            // and every click is dropped.
            if (!(click.x > mapHigh.x - 8 || click.y > mapHigh.y - 14 ||
                click.x < mapLow.x + 8 || click.y < mapLow.y + 8))
            {
                moveLoc = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
            }
            // Any click, accepted or not, cancels a pending location target.
            targetLoc = null;
        }
        truePos = Vector2.MoveTowards(truePos, moveLoc, runSpeed * unit.dt());





        // Rounding keeps the sprite on whole units, while truePos keeps the fractional progress.
        transform.position = new Vector3(Mathf.Round(truePos.x), Mathf.Round(truePos.y), -40);
    }

    public void GoToLoc(mapLocationOLD m) {
        targetLoc = m;
        moveLoc = m.transform.position;
    }



    void OnTriggerStay2D(Collider2D c)
    {
        if (c.gameObject.tag == "forest")
        {
            inForest = true;
        }
        if (c.gameObject.tag == "mapLoc")
        {
            // Reaching a location only counts when it is the one set by GoToLoc.
            if (c.GetComponent<mapLocationOLD>() == targetLoc)
            {
                currentGame.GoToLocation(targetLoc);
            }
        }
    }
}
