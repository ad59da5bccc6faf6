/*
 * Shows the open sprite on any frame where a collider on unitMask overlaps the rectangle spanned
 * by pointA and pointB, both offset from the object's position, and the closed sprite otherwise.
 */
using UnityEngine;

public class door : MonoBehaviour
{
    public Vector2 pointA;
    public Vector2 pointB;
    public Sprite open;
    public Sprite close;
    public SpriteRenderer sr;
    public LayerMask unitMask;
    
    void Update()
    {
        if(Physics2D.OverlapArea((Vector2)transform.position + pointA, (Vector2)transform.position + pointB, unitMask) != null)
        {
            sr.sprite = open;
        }
        else
        {
            sr.sprite = close;
        }
    }
}
