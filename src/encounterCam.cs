/*
 * Zooms a hidden camera in from the main camera's size, with shake. The camera is disabled in
 * Awake, and Go enables it and starts the ShootInward coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class encounterCam : MonoBehaviour {
    public static encounterCam inst;
    Camera cam;
    private void Awake() {
        cam = GetComponent<Camera>();
        inst = this;
        cam.enabled = false;
    }

    public void GoGo() {
        cam.enabled = true;
        StartCoroutine(ShootInward());
    }

    public IEnumerator ShootInward() {
        cam.enabled = true;
        cam.orthographicSize = Camera.main.orthographicSize;
        float dropSpeed = -500f;
        float velocity = 0f;
        // Velocity gains -500 each second, so the zoom accelerates. After 1 s the velocity is -500
        // and the shake radius is 5. The loop stops once the orthographic size reaches 2 or below,
        // leaving the camera enabled at its last offset.
        while(cam.orthographicSize>2f) {
            velocity += (dropSpeed * Time.deltaTime);
            cam.orthographicSize += (velocity * Time.deltaTime);
            transform.localPosition = Random.insideUnitCircle * Mathf.Abs(velocity / 100f);
            yield return true;
        }
        yield break;
    }

    public static void Go() {
        inst.GoGo();
    }
}
