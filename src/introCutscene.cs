/*
 * Plays the intro as one coroutine timed by the music: Update copies the music's playback time
 * into timer, and MainScene waits on it. Under 10 seconds it first shows and fades a voices line,
 * then jumps to the latest frame already due. Each frame enables its object, lowers the cover's
 * alpha, types its text, waits for the next frame's time, raises the cover while fading the text,
 * then hides the object unless remainActive is set and clears the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class introCutscene : MonoBehaviour {
    [Serializable]
    public class introFrame {
        public GameObject toEnable;
        [TextArea(1, 10)]
        public string text;
        public float timeToStay;
        public float timeOnTimeline;
        public bool noTransition;
        public bool remainActive;
    }
    public float fadeOutSpeed = .5f; //fade out
    public float fadeInSpeed = 1f; //fade in
    public float betweenFades = .5f;
    public SpriteRenderer cover;
    public TextMesh voicesText;
    public readOut mainText;
    public introFrame[] frames;
    public float timer;
    public AudioSource music;
    
    public static introCutscene inst;

    Color col;

    // Use this for initialization
    void Start() {
        inst = this;
        col = cover.color;
        StartCoroutine(MainScene());
    }

    // Update is called once per frame
    void Update() {
        timer = music.time;
    }

    public IEnumerator MainScene(){
        float a = 1;
        if (timer < 10) {
            yield return new WaitForSeconds(2f);
            voicesText.gameObject.SetActive(true);
            yield return new WaitForSeconds(5f);
            while (a > 0f) {
                a -= Time.deltaTime * 3f;
                voicesText.color = new Color(1f, 1f, 1f, a);
                yield return true;
            }
        }

        while (timer < frames[0].timeOnTimeline) {
            yield return 1;
        }


        // Starts at the last frame whose time is already behind timer; e.g. times 0, 5, 12 with
        // timer 7 stop i at 1.
        int i = 0;
        while (true) {
            if (i + 1 < frames.Length && frames[i + 1].timeOnTimeline < timer) {
                i++;
            }
            else {
                break;
            }
        }

        for (i = i; i < frames.Length; i++){

            if (frames[i].toEnable != null) {
                frames[i].toEnable.SetActive(true);
            }

            a = 1;
            if (!frames[i].noTransition) {
                while (a > 0) {
                    a -= Time.deltaTime * fadeInSpeed;
                    if (frames[i].noTransition) {
                        a = 0;
                    }
                    cover.color = new Color(col.r, col.g, col.b, a);
                    yield return true;
                }
            }
            mainText.GetComponent<TextMesh>().color = Color.white;
            mainText.SetText(frames[i].text, 1f, false);
            while (!mainText.done) {
                yield return true;
            }
            // For the last frame the target is the current timer, so there is no wait; otherwise
            // the fade-out length and pause are added, e.g. next frame at 12 with fadeOutSpeed 0.5
            // and betweenFades 0.5 gives 14.5.
            float tt = i + 1 < frames.Length ? frames[i + 1].timeOnTimeline : timer;
            if (i + 1 < frames.Length && !frames[i + 1].noTransition) {
                tt += 1 / fadeOutSpeed + betweenFades;
            }
            while (timer < tt) {

                yield return 1;
            }

            a = 0;

            // Runs only when a next frame exists and uses a transition, so the last frame never
            // raises the cover.
            if (frames.Length > i + 1 && !frames[i + 1].noTransition) {
                while (a < 1) {
                    if (frames[i + 1].noTransition) {
                        a = 1;
                    }
                    a  += Time.deltaTime * fadeOutSpeed;
                    cover.color = new Color(col.r, col.g, col.b, a);
                    mainText.GetComponent<TextMesh>().color = new Color(1,1,1,1-a);
                    yield return true;
                }
            }

            yield return new WaitForSeconds(betweenFades);

            if (!frames[i].remainActive && frames[i].toEnable != null) {
                frames[i].toEnable.SetActive(false);
            }
            mainText.SetInstantText("");
        }

    }

}
