/*
 * Destroys its object on the first frame it has no child transforms left.
 */
using UnityEngine;

public class dieOnceNoChildren : MonoBehaviour
{
    void Update()
    {
        if(transform.childCount == 0)
        {
            Destroy(gameObject);
        }
    }
}
