/*
 * Keeps the camera centred on the map avatar while holding its view inside the map rectangle.
 * Update measures bound, the view's half-size in world units, whenever the screen resolution
 * changes. LateUpdate moves the camera to the avatar after the avatar has moved this frame, then
 * calls Adjust to clamp it.
 */
using UnityEngine;

public class mapCam : MonoBehaviour
{

    private bool panning;
    private Vector2 anchor;
    private Vector2 prevPos;

    /// <summary>
    /// Half-width and half-height of the view, from the top-right screen corner minus the camera
    /// position.
    /// </summary>
    public Vector2 bound;

    private Vector2 prevRes;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (prevRes != new Vector2(Screen.width, Screen.height)) {
            bound = (Vector2)GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height)) - (Vector2)transform.position;
            prevRes = new Vector2(Screen.width, Screen.height);
        }

        float ratio = Screen.height / (GetComponent<Camera>().orthographicSize * 2);

        Vector2 mPos = FInput.mousePosition;
    }

    void LateUpdate()
    {
        float ratio = Screen.height / (GetComponent<Camera>().orthographicSize * 2);

        Vector2 mPos = FInput.mousePosition;
        Vector3 xPos = worldMap.GetMapAvatar().transform.position;
        xPos = new Vector3(xPos.x, xPos.y, -150);
        transform.position = xPos;
        Adjust();
        // Adjust builds positions from two components, which sets z to 0; this restores the
        // camera's z of -150.
        transform.position = new Vector3(transform.position.x, transform.position.y, -150);
    }

    void Adjust()
    {
        // The first pass shifts the camera so each edge of the view sits inside the map.
        Vector2 up = bound + (Vector2)transform.position;
        Vector2 left = (Vector2)transform.position - bound;
        Vector2 mapax = worldMap.GetMapOrigin() + worldMap.GetMapBounds();
        Vector2 mapor = worldMap.GetMapOrigin();
        if (up.x > mapax.x)
        {
            transform.position = new Vector3(mapax.x - bound.x, transform.position.y);
        }
        if (up.y > mapax.y)
        {
            transform.position = new Vector3(transform.position.x,
                mapax.y - bound.y);
        }
        if (left.x < mapor.x)
        {
            transform.position = new Vector3(mapor.x + bound.x, transform.position.y);
        }
        if (left.y < mapor.y)
        {
            transform.position = new Vector3(transform.position.x,
                mapor.y + bound.y);
        }
        // The second pass handles a map smaller than the view, where the camera is pinned to one
        // edge and bound shrinks to the distance to the other edge. With the map spanning x 0 to
        // 100, bound.x 60 and the avatar at 30, the camera moves to 60 and then bound.x becomes
        // 40. The shrunk bound stays until the resolution changes.
        up = bound + (Vector2)transform.position;
        left = (Vector2)transform.position - bound;
        if (up.x > mapax.x)
        {
            bound.x = mapax.x - transform.position.x;
        }
        if (up.y > mapax.y)
        {
            bound.y = mapax.y - transform.position.y;
        }
        if (left.x < mapor.x)
        {
            bound.x = transform.position.x - mapor.x;
        }
        if (left.y < mapor.y)
        {
            bound.y = transform.position.y - mapor.y;
        }

    }
}
