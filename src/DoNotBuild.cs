/*
 * Destroys its GameObject on Awake, because the local build flag is false.
 */
using UnityEngine;

public class DoNotBuild : MonoBehaviour
{
	void Awake()
	{
	    bool build = false;
        if (!build)
        {
            Destroy(this.gameObject);
        }
	}

}
