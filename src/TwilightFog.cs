/*
 * Runs a fog that fades in, plays its particles and shakes the camera, then fades out and removes
 * itself after its turns run out. Rtn drives the fade, the rumble and the turn count. Update
 * enables the shroud collider and sets the audio volume from the gradient's alpha.
 */
using UnityEngine;
using System.Collections;

public class TwilightFog : MonoBehaviour {

    /// <summary>
    /// Decremented on each entry into manager state 1, so the second such entry starts the ending.
    /// </summary>
    int numTurns=2;
    public SpriteRenderer gradient;
    public Collider2D shroud;

    void Awake() {
        tools.SetAlpha(gradient, 0);
    }


	// Use this for initialization
	void Start () {
        StartCoroutine(Rtn());
	}

    void Update() {
        shroud.enabled = gradient.color.a > 0.5f;


        GetComponent<AudioSource>().volume = gradient.color.a * 0.35f;
    }

    IEnumerator Rtn() {
        int phase = manager.GetCurrentState();
        ParticleSystem[] ss=GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem s in ss) {
            s.Play();
        }

        float rumble=0;
        bool rumblePeaked=false;
        while (true) {
            yield return 1;

            // Fades in at four alpha units per second, about a quarter second from clear to full.
            tools.MoveAlphaTo(gradient, 1, Time.deltaTime*4);

            // Rumble climbs at 2 per second to a cap of 2, which takes about one second, then
            // falls at the same rate. Once it reaches zero, it alternates one step up and one down
            // and stays near zero.
            if (rumblePeaked && rumble > 0) {
                rumble -= Time.deltaTime * 2f;
                if (rumble < 0) {
                    rumble = 0;
                }
                camScript.inst.SetRumbleVectorRand(rumble);
            }
            else {
                rumble += Time.deltaTime * 2f;
                if (rumble > 2) {
                    rumblePeaked = true;
                    rumble = 2;
                }
                camScript.inst.SetRumbleVectorRand(rumble);
            }

            GetComponent<AudioSource>().volume = rumble * 0.5f;


            if (phase != manager.GetCurrentState()) {
                phase = manager.GetCurrentState();

                if (phase == 1) {
                    numTurns--;
                    // After the last turn, manager.stillActing is held true for four seconds and
                    // then throughout the fade-out. The object is destroyed once alpha drops below
                    // 0.04.
                    float timer = 4;
                    if (numTurns == 0) {
                        while (true) {
                            timer -= Time.deltaTime;
                            if (timer < 0) {
                                yield return 1;

                                tools.MoveAlphaTo(gradient, 0, Time.deltaTime * 4);

                                if (gradient.color.a < 0.04f) {
                                    Destroy(gameObject);
                                    yield break;
                                }
                                manager.stillActing = true;
                            }
                            else {
                                manager.stillActing = true;
                                yield return 1;

                            }
                        }
                    }
                }
            }

        }

    }

}
