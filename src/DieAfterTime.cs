/*
 * After time seconds, detaches every object in deparent from its parent and destroys this
 * GameObject; Start schedules both.
 */
using UnityEngine;

public class DieAfterTime : MonoBehaviour
{
	public GameObject[] deparent;

    public float time = 5;
	// Use this for initialization
	void Start ()
    {
        Invoke("Deparent", time);
		Destroy (this.gameObject, time);
	}

    public void Deparent()
    {
		foreach(GameObject g in deparent)
        	g.transform.parent = null;
    }
}
