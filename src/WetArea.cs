/*
 * Keeps a static list of wet areas so WetHere can test a point against each area's Collider2D.
 * Awake replaces the list, and Start adds the area. For objects loaded together, all Awakes run
 * before any Start, so every area in the scene ends up in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class WetArea : MonoBehaviour
{
    public static List<WetArea> wetAreas;

    private void Awake()
    {
        wetAreas = new List<WetArea>();
    }

    private void Start()
    {
        wetAreas.Add(this);
    }

    public bool OverlapPoint(Vector2 pos)
    {
        return GetComponent<Collider2D>().OverlapPoint(pos);
    }

    public static bool WetHere(Vector2 pos)
    {
        // False before any WetArea has woken.
        if (wetAreas == null) return false;
        foreach(WetArea wet in wetAreas)
        {
            if (wet.OverlapPoint(pos)) return true;
        }
        return false;
    }

    public static bool WetAreaPresentInLevel()
    {
        return wetAreas != null && wetAreas.Count > 0;
    }
}
