/*
 * Moves the object at constant velocity, keeping its exact position in truePos and its starting z,
 * so snapping in LateUpdate never loses slow sub-step progress.
 */
using UnityEngine;

public class cutsceneMover : MonoBehaviour
{
    Vector2 truePos;
	void Awake()
    {
        z = transform.position.z;
        truePos = transform.position;
    }
    public Vector2 velocity = Vector2.zero;
    void Update()
    {
        truePos += velocity * Time.deltaTime;
    }

    float z;
    public bool snap = true;
    void LateUpdate()
    {
        if (snap)
        {
            transform.position = tools.RoundVector(truePos, z);
        }
        else
        {
            transform.position = tools.DoVector(truePos, z);
        }
    }

}
