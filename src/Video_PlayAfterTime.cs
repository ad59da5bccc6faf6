using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using EZCameraShake;

/// <summary>
/// Starts the attached VideoPlayer once, after the given number of seconds.
/// </summary>
public class Video_PlayAfterTime : MonoBehaviour
{
    public float time;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        timer = time;
    }

    // Update is called once per frame
    void Update()
    {
        // When time is 0 or less, the timer never runs, so the video is never started here.
        if(timer > 0)
        {
            timer -= Time.deltaTime;
            if(timer <=0)
            {
                GetComponent<VideoPlayer>().Play();
            }
        }
    }
}
