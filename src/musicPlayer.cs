/*
 * Plays one looping song through two AudioSources that hand off to each other. When the active
 * source passes loopEnd, the idle one starts at loopBegin plus the overshoot, so the loop point
 * does not drift with frame timing. Update moves each source's level (vf1/vf2) toward a target:
 * full, 0.7 of full in planning state 0, or zero while the static quieter flag is set. LateUpdate
 * ramps volumeMult toward 0 or 1 and clamps both sources. Started players register in a static
 * array so the static helpers can stop or fade all of them at once.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;

public class musicPlayer : MonoBehaviour {

	public bool playOnManagerStart;
	public bool playOnStart = true;
	private bool playing;
	public AudioClip song;
	public bool quietOnPlanning = true;
	public bool instantVolume;
	public AudioSource audOne;
	public AudioSource audTwo;
	public float loopBegin;
	public float loopEnd;
	public float beginAt;
	public bool dontOverlap;
	public float delayToStart = 0f;
	public bool fadingOut = false;
	public float fullVolume = 1f;
	public float fadeSpeed = 1f;
	/// <summary>
	/// Count of registered players; Awake zeroes it, and Start then rebuilds the registry.
	/// </summary>
	public static int numPlayers;
	public static musicPlayer inst;
	public static bool quieter;
    private bool playedAlready = false;
    public bool ignoreVictory;

    public static bool noStartYet = false;


    static public musicPlayer[] players = null;

	void Awake () {
		numPlayers = 0;

		AudioMixerGroup musicGroup = Resources.Load ("MUSIC RE", typeof(AudioMixerGroup)) as AudioMixerGroup;

		audOne.outputAudioMixerGroup = musicGroup;
		audTwo.outputAudioMixerGroup = musicGroup;


		// Both sources go to the mixer group loaded from Resources, and both start at volumeMult
		// times fullVolume.
		volumeMult = Mathf.Clamp (volumeMult, 0f, 1f);
		audOne.volume = volumeMult * fullVolume;
		audTwo.volume = volumeMult * fullVolume;

		audOne.clip = song;
		audTwo.clip = song;
	}

	void Start() {
		inst = this;

		audOne.spatialBlend = 0f;
		audTwo.spatialBlend = 0f;

		volumeMult = Mathf.Clamp (volumeMult, 0f, 1f);
		audOne.volume = volumeMult * fullVolume;
		audTwo.volume = volumeMult * fullVolume;

		// The first player to start after the count is zeroed allocates a new array, which holds
		// at most 20 players.
		if (numPlayers == 0) {
            players = new musicPlayer[20];
            players [numPlayers] = this;
			numPlayers++;
		} else {
            players [numPlayers] = this;
			numPlayers++;
		}
	}

	public static void StopAllPlayers() {
		for (int i = 0; i < numPlayers; i++) {
            players[i].Stop();
        }
	}

	public static void FadeAllOut(float speed = 1f) {
		for (int i = 0; i < numPlayers; i++) {
            players[i].FadeOut(speed);
        }
	}

	bool f1;
	bool f2;
    float v1;
    float v2;
    float vf1;
    float vf2;

    public bool STOPPPP = false;

	void Update() {
        // Non-zero only between Pause and StartBackUp (or Play/Stop), so a paused player skips all
        // loop and volume work.
        if (temp != 0) {
            return;
        }

        if (manager.HasWon() && !ignoreVictory) {
            Stop();
            return;
        }

        if (playing && fgm.inst.noMusic) {
            Stop();
        }
        if (fgm.inst.noMusic) {
            return;
        }

        // Manager-driven start happens at most once, because playOnManagerStart is cleared before
        // Play.
        if (!manager.HasWon() && !noStartYet)
        if (!playing && playOnManagerStart && !preparationsMenu.preparing && manager.inst != null) {
            if (!manager.MenuOrCutscene()) { 
                playOnManagerStart = false;
                Play ();
            }
		}
        // Autoplay waits for the loading screen and is skipped once this player has played, until
        // Stop clears playedAlready.
        if (!manager.HasWon())
        if (!audOne.isPlaying && !audTwo.isPlaying && playOnStart)
		if (loadingScreen.done) {
            if (!playedAlready) {
                playOnStart = false;
                Play();
            }
		}
		if (playing) {

			inst = this;

			// Faded levels are computed from this frame's volumes before the loop and fade code
			// below changes them, e.g. volume 0.5, dt 0.02, fadeSpeed 1 gives 0.48.
			float minus = audOne.volume - unit.dt()*fadeSpeed;
			float minusTwo = audTwo.volume - unit.dt()*fadeSpeed;

			float time1 = audOne.time;
			float time2 = audTwo.time;

			// Loop handoff, e.g. loopBegin 10, loopEnd 60, time1 60.03 starts audTwo at 10.03. The
			// outgoing source is only faded out when dontOverlap is set.
			if (time1 >= loopEnd && !audTwo.isPlaying) {
				audTwo.time = loopBegin + (time1 - loopEnd);
				audTwo.Play();
				f2 = false;
				if (dontOverlap)
					f1 = true;
			}
			if (time2 >= loopEnd && !audOne.isPlaying) {
				audOne.time = loopBegin + (time2 - loopEnd);
				audOne.Play();
				f1 = false;
				if (dontOverlap)
					f2 = true;
			}

			// A flagged source loses 0.5 volume per second, or drops to zero at once with
			// instantVolume, and stops near zero. Otherwise its volume follows vf1.
			if (f1) {
				audOne.volume -= unit.dt()*0.5f;
				if (instantVolume)
					audOne.volume = volumeMult * 0f;
				if (audOne.volume <= 0.001)
					audOne.Stop();
			} else {
				vf1 = Mathf.Clamp (vf1, 0f, fullVolume);
				audOne.volume = volumeMult * vf1;
			}

			if (f2) {
				audTwo.volume -= unit.dt()*0.5f;
				if (instantVolume)
					audTwo.volume = volumeMult * 0f;
				if (audTwo.volume <= 0.001)
					audTwo.Stop();
			} else {

				vf2 = Mathf.Clamp (vf2, 0f, fullVolume);
				audTwo.volume = volumeMult * vf2;
			}

			// Fading applies only while it lowers the volume. Stop happens only for a real
			// fade-out, not during loading, once both faded levels reach zero.
			if (fadingOut || loadingScreen.isLoading) {
				if (audOne.volume > minus) {
					audOne.volume = volumeMult * minus;
				}
				if (audTwo.volume > minusTwo) {
					audTwo.volume = volumeMult * minusTwo;
				}

				if (fadingOut)
				if (minusTwo <= 0f && minus <= 0f) {
					Stop();
				}
			} else {
								
				if (quieter) {
					
					float quietMult = 0f;

					// While quieter is set, both levels fall at 6 per second down to zero.
					vf1 -= unit.dt() * 6f;
					if (vf1 < v1 * quietMult) {
						vf1 = v1 * quietMult;
					}

					vf2 -= unit.dt() * 6f;
					if (vf2 < v2 * quietMult) {
						vf2 = v2 * quietMult;
					}

				} else {

					if (quietOnPlanning && manager.GetCurrentState () == 0) {
						float quietMult = 0.7f;
						// The levels move toward 70% of the target at 0.5 per second, so the
						// planning dip takes a moment rather than cutting.
						vf1 = tools.FloatMoveTo (vf1, v1 * quietMult, unit.dt () * 0.5f);
						vf2 = tools.FloatMoveTo (vf2, v2 * quietMult, unit.dt () * 0.5f);
					} else {
						vf1 = tools.FloatMoveTo (vf1, v1, unit.dt () * 0.5f);
						vf2 = tools.FloatMoveTo (vf2, v2, unit.dt () * 0.5f);
					}
				}
			}
		}
	}

	void LateUpdate () {
		// volumeMult moves at 1 per second toward 0 while mustFade is set and toward 1 otherwise.
		// Update and LateUpdate then clamp everything into range.
		if (mustFade) volumeMult -= Time.deltaTime; else volumeMult += Time.deltaTime;
		volumeMult = Mathf.Clamp (volumeMult, 0f, 1f);
		audOne.volume = Mathf.Clamp (audOne.volume, 0f, fullVolume);
		audTwo.volume = Mathf.Clamp (audTwo.volume, 0f, fullVolume);
	}

	[HideInInspector]
	public float volumeMult = 1f;
	[HideInInspector]
	public bool mustFade = false;

	/// <summary>
	/// The playing flag is left as it is, so a playing player keeps its loop logic running with
	/// silent sources.
	/// </summary>
	public void ResetAudio() {
		audOne.Stop();
		audTwo.Stop();
		audOne.volume = this.volumeMult * fullVolume; 
		audTwo.volume = this.volumeMult * fullVolume;
		fadingOut = false;
	}

	/// <summary>
	/// Counts t down by frame time, then starts like Play but from beginAt and without resetting
	/// volumeMult. Setting STOPPPP during the wait cancels the start.
	/// </summary>
	public IEnumerator TimerToStart(float t, float vvolume = -1f) {
		while (t>0f) {
			t -= Time.deltaTime;
			yield return true;
		}

        if (STOPPPP) {
            yield break;
        }
        Debug.Log("DO THIS");

		v1 = fullVolume;
		v2 = fullVolume;

		audOne.time = beginAt;
		vf1 = v1; vf2 = v2;
		audOne.clip = song;
		audTwo.clip = song;
		audOne.Stop();
		audOne.Play();
		audOne.volume = volumeMult * fullVolume;
        audTwo.volume = volumeMult * fullVolume;
        audTwo.Stop();
		playing = true;
		fadingOut = false;
		f1 = false; f2 = false;
        playedAlready = true;
        temp = 0;
    }

    public void PlayDelay(float delay, float vvolume = -1f) {
        StartCoroutine(PDelay(delay));
    }

    /// <summary>
    /// STOPPPP is cleared when the wait begins, so only a stop requested during this wait cancels
    /// the Play.
    /// </summary>
    IEnumerator PDelay(float delay) {
        STOPPPP = false;
        yield return new WaitForSeconds(delay);
        if (STOPPPP) {
            yield break;
        }
        Play();
    }

    public void Play() {
		// With a start delay, Play only schedules TimerToStart and sets none of the state below.
		if (delayToStart > 0f) {
			StartCoroutine(TimerToStart(delayToStart));
			return;
		}
		volumeMult = 1f;
		audOne.volume = volumeMult * fullVolume;
		audTwo.volume = volumeMult * fullVolume;
		v1 = fullVolume;
		v2 = fullVolume;
		vf1 = v1;
		vf2 = v2;
		audOne.clip = song;
		audTwo.clip = song;
		// The argument is a start delay in samples. audTwo stays idle until the first handoff.
		audOne.Play(5000);
		audTwo.Stop();
		playing = true;
		fadingOut = false;
        playedAlready = true;
        temp = 0;

        f1 = false; f2 = false;
	}

	/// <summary>
	/// Clearing playedAlready re-arms the playOnStart autoplay check in Update.
	/// </summary>
	public void Stop() {
		audOne.Stop();
		audTwo.Stop();
		playing = false;
		fadingOut = false;
        temp = 0;
        playedAlready = false;
    }

	/// <summary>
	/// Holds which source was audible at Pause: 1 for audOne, 2 for audTwo, 0 for none.
	/// </summary>
	int temp;
	public void Pause() {
		if (audOne.isPlaying) {
			temp = 1;
		} else if (audTwo.isPlaying) {
			temp = 2;
		}
		audOne.Pause();
		audTwo.Pause();
		playing = false;
	}

	/// <summary>
	/// A pause with nothing audible leaves temp at 0, so resuming restarts the song through Play.
	/// </summary>
	public void StartBackUp() {
		if (temp == 0) {
			Play();
		} else if (temp == 1) {
			audOne.Play();
			playing = true;
		} else if (temp == 2) {
			audTwo.Play();
			playing = true;
		}
        temp = 0;
    }

	/// <summary>
	/// The actual fade is done in Update, so it has no effect unless the player is playing.
	/// </summary>
	public void FadeOut(float speed = 1f) {
		fadingOut = true;
		fadeSpeed = speed;
	}
        
}
