/*
 * Stores a job's name and number for a tile. Its Start and Update do nothing.
 */
using UnityEngine;

public class jobTile : MonoBehaviour
{
    public string jobName;
    public int job;

    void Start()
    {

    }

    void Update()
    {

    }
}
