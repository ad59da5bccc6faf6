/*
 * Unity component holding one public roam radius value set in the inspector.
 */
using UnityEngine;

public class ai_node : MonoBehaviour
{
    public float roamRadius;
}
