/*
 * Shows this object's renderer only when the saved nextLevel preference equals its level field.
 */
using UnityEngine;

public class nextLevelPointer : MonoBehaviour {

	// Update is called once per frame
	void Update () {

        int nl = PlayerPrefs.GetInt("nextLevel", -1);
        // A missing key reads as -1; it is then stored as 1, so level 1 is the pointer shown on a
        // fresh save.
        if (nl == -1)
        {
            PlayerPrefs.SetInt("nextLevel", 1);
            nl = 1;
        }

        GetComponent<Renderer>().enabled = (nl == this.level);
	}

    public int level;
}
