/*
 * Deactivates its GameObject at start when the quality level is 0, the lowest.
 */
using UnityEngine;

public class turnOffForLowVideoSettings : MonoBehaviour {

    void Start () {
	    if (QualitySettings.GetQualityLevel() == 0) {
            this.gameObject.SetActive(false);
        }
	}

	void Update () {
	
	}
}
