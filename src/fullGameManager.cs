/*
 * Keeps one persistent manager across scene loads. Any later instance destroys its own GameObject,
 * and the first stays in inst.
 */
using UnityEngine;

public class fullGameManager : MonoBehaviour {

    public static fullGameManager inst;
	// Use this for initialization
	void Awake () {
        if(inst == null || inst == this)
        {
            inst = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}
