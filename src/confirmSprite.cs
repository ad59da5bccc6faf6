/*
 * Shows the renderer each frame only while a cutscene runs and currentReadOut reports done.
 */
using UnityEngine;

public class confirmSprite : MonoBehaviour {
    public readOut currentReadOut;

    void Update() {
        GetComponent<Renderer>().enabled = currentReadOut.done && fgm.cutscene;
    }
}
