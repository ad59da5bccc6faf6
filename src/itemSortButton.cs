/*
 * Holds the references a sort button needs: its foreground and sprite renderers, its selected and
 * normal colours, and its collider. It has no behaviour of its own.
 */
using UnityEngine;

public class itemSortButton : MonoBehaviour
{
    public SpriteRenderer fore, sprite;
    public Color selColor, regColor;
    public Collider2D col;
}
