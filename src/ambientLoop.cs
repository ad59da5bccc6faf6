/*
 * Routes this object's AudioSource to the SFX mixer group and fades its volume by one unit per
 * second, down while a level loads and up otherwise.
 */
using UnityEngine;

public class ambientLoop : MonoBehaviour {

    void Awake()
    {
        GetComponent<AudioSource>().outputAudioMixerGroup = tools.SFXMixerGroup();
    }

    void Update()
    {
        if (loadingScreen.isLoading)
        {
            GetComponent<AudioSource>().volume -= Time.deltaTime;
        }
        else
        {
            GetComponent<AudioSource>().volume += Time.deltaTime;
        }
    }

}
