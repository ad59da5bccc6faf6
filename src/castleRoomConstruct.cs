/*
 * Builds one room outline from hor and ver prefabs at its own position plus localOrigin, once in
 * Awake when autoConstruct is set.
 */
using UnityEngine;

public class castleRoomConstruct : MonoBehaviour
{
    public GameObject hor, ver;

    public Vector2 localOrigin;
    public int roomWidth;
    public int roomHeight;
    
    public float wallWidth = 18, wallHeight = 32;

    public bool autoConstruct;
    private bool done;


    void Awake()
    {
        if (autoConstruct)
        {
            Construct();
        }
    }


    /// <summary>
    /// Pieces go only at indices 1 to size - 2 along each side, so the four corners stay empty.
    /// With roomWidth 5, hor pieces sit at x 18, 36 and 54 on the bottom row and on the top row,
    /// which is (roomHeight - 1) * wallHeight up.
    /// </summary>
    private void Construct()
    {
        Vector2 origin = (Vector2)transform.position + localOrigin;

        GameObject w;
        for (int i = 1; i < roomWidth - 1; i++)
        {
            w = Instantiate(hor);
            w.transform.position = origin + new Vector2(i * wallWidth, 0);
            w.transform.parent = transform;

            w = Instantiate(hor);


            w.transform.position = origin + new Vector2(i * wallWidth, (roomHeight - 1) * wallHeight);
            w.transform.parent = transform;


        }
        for (int i = 1; i < roomHeight - 1; i++)
        {
            w = Instantiate(ver);
            w.transform.position = origin + new Vector2(0, i * wallHeight);
            w.transform.parent = transform;

            w = Instantiate(ver);

            w.transform.position = origin + new Vector2((roomWidth - 1) * wallWidth, i * wallHeight);
            w.transform.parent = transform;


        }
    }
}
