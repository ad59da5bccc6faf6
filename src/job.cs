/*
 * Plain data holder for a job's title, base stats and range, all set in the inspector.
 */
using UnityEngine;

public class job : MonoBehaviour
{
    public string title;

    public int health;
    public int strength;
    public int defense;
    public int speed;

    public int range;
}
