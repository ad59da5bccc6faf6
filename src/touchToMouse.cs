/*
 * Turns touches into simulated mouse input and keeps the object across scene loads.
 */
using UnityEngine;

public class touchToMouse : MonoBehaviour {

    private void Awake() {
        Input.simulateMouseWithTouches = true;
        DontDestroyOnLoad(gameObject);
    }

}
