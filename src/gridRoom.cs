/*
 * Scene component that stores a room's origin grid coordinate.
 */
using UnityEngine;

public class gridRoom : MonoBehaviour
{
    public Coord2 origin;
}
