/*
 * Colors a text button by whether the mouse is over its collider, and reports clicks on it.
 */
using UnityEngine;

public class highlightButton : MonoBehaviour
{
    public Color highlight;
    public Color regular;

    public bool overlap;

    // Update is called once per frame
    void Update()
    {
        Vector2 mouse = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        if (GetComponent<Collider2D>().OverlapPoint(mouse))
        {
            GetComponent<TextMesh>().color = highlight;
            overlap = true;
        }
        else
        {
            GetComponent<TextMesh>().color = regular;
            overlap = false;
        }
    }

    /// <summary>
    /// overlap comes from this object's last Update and is combined with a left press this frame.
    /// </summary>
    public bool Click()
    {
        return overlap && FInput.GetMouseButtonDown(0);
    }
}
