/*
 * Counts down time seconds from Start, then each frame raises the attached CanvasGroup's alpha by
 * fadeSpeed per second.
 */
using UnityEngine;

public class CanvasGroup_FadeInAfterTime : MonoBehaviour {
    public float time;
    float timer;
    public float fadeSpeed = 2;
    void Start () {
        timer = time;
	}
	
	// Update is called once per frame
	void Update () {
        if(timer > 0)
        {
            timer -= Time.deltaTime;
        }
        if(timer <= 0)
        {
            GetComponent<CanvasGroup>().alpha += (Time.deltaTime)*fadeSpeed;
        }
	}
}
