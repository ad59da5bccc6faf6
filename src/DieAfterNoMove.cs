/*
 * Destroys its GameObject once it has stayed at exactly the same position for time seconds. A
 * coroutine compares the position every frame. When the position stops changing, a countdown
 * starts. Any movement during the countdown resets the reference position and abandons it.
 */
using UnityEngine;
using System.Collections;

public class DieAfterNoMove : MonoBehaviour
{
	

    public float time = 3;
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(Rtn());
	}


    IEnumerator Rtn()
    {
        Vector3 prevPos = transform.position;

        while (true)
        {
            yield return 1;

            if(prevPos == transform.position)
            {
                // Not moved.
                float timer = time;
                // With time at zero or less this loop never runs, so the object is never
                // destroyed.
                while(timer > 0)
                {
                    yield return 1;

                    timer -= Time.deltaTime;

                    if(prevPos != transform.position)
                    {
                        // Something happened.
                        prevPos = transform.position;
                        break;
                    }

                    if(timer <= 0)
                    {
                        Destroy(this.gameObject);
                        yield break;
                    }
                }
            }
            else
            {
                // Good.
                prevPos = transform.position;
            }
        }
    }
}
