/*
 * Plays game sound effects through one shared instance held in inst, and most static entry points
 * silently do nothing when it is absent. Indexed sounds go through PlaySound, which throttles each
 * index with a timer in overrideTimers that Update counts down. Other calls play any clip, a clip
 * loaded from Resources on a throwaway object, or a looping clip. Start registers with
 * loadingScreen so that OnSceneLoad reruns FixAllMixers after each load, which routes any
 * AudioSource with no mixer group to sfxMixer.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class soundPlayer : MonoBehaviour, NotifyOnSceneLoad
{
	public AudioClip[] sounds;

	public float[] overrideTimers;

	public AudioMixerGroup sfxMixer;

	public static soundPlayer inst;

	private AudioSource aud;

	private AudioClip last;

	/// <summary>
	/// This is the fraction of a clip's length that must pass before PlaySound will replay the same
	/// index, so a 2-second clip blocks repeats for 1.1 seconds.
	/// </summary>
	private float audioOverridePercent = 0.55f;

	public AudioSource Aud()
	{
		if (aud == null)
		{
			aud = GetComponent<AudioSource>();
			return aud;
		}
		return aud;
	}

	/// <summary>
	/// Only sources whose group is unset receive sfxMixer, so sources already routed elsewhere keep
	/// their group.
	/// </summary>
	public void FixAllMixers()
	{
		foreach (AudioSource obj in UnityEngine.Object.FindObjectsOfType<AudioSource>())
		{
			if (obj.outputAudioMixerGroup == null)
			{
				obj.outputAudioMixerGroup = sfxMixer;
			}
		}
	}

	public void OnSceneLoad()
	{
		FixAllMixers();
	}

	public static void PlayAtPitch(AudioClip ac, float pitch, float volume = 1f)
	{
		if (inst != null)
		{
			inst.PlayAtPitchLocal(ac, pitch, volume);
		}
	}

	public void PlayAtPitchLocal(AudioClip ac, float pitch, float volume = 1f)
	{
		// The clip restarts unless the same clip is already playing and is under 0.09 s in, so a
		// burst of identical requests at the very start of playback is heard once.
		if (!(last == ac) || !aud.isPlaying || !(aud.time < 0.09f))
		{
			last = ac;
			aud.clip = ac;
			aud.pitch = pitch;
			aud.volume = volume;
			aud.Play();
		}
	}

	private void Awake()
	{
		// This object takes over inst only when it is active and there is no active instance yet;
		// otherwise aud and overrideTimers are left untouched.
		if (base.gameObject.activeInHierarchy && (!(inst != null) || !inst.gameObject.activeInHierarchy))
		{
			aud = GetComponent<AudioSource>();
			aud.spatialBlend = 0f;
			inst = this;
			overrideTimers = new float[sounds.Length];
		}
	}

	private void Start()
	{
		loadingScreen.AddRecipient(this);
		FixAllMixers();
	}

	private void Update()
	{
		if (inst == null)
		{
			inst = this;
		}
		for (int i = 0; i < overrideTimers.Length; i++)
		{
			if (overrideTimers[i] > 0f)
			{
				// Each frame the timers tick down by unit.dt() and are clamped at zero, which is
				// the value PlaySound waits for.
				overrideTimers[i] -= unit.dt();
				if (overrideTimers[i] < 0f)
				{
					overrideTimers[i] = 0f;
				}
			}
		}
	}

	public static void PlaySound(int index)
	{
		// The call is ignored when there is no instance, when the index is past the timer array,
		// or when that sound's timer has not yet run out.
		if (inst == null || inst.overrideTimers.Length <= index || !(inst.overrideTimers[index] <= 0f))
		{
			return;
		}
		inst.Aud().PlayOneShot(inst.sounds[index]);
		inst.overrideTimers[index] = inst.sounds[index].length * inst.audioOverridePercent;
	}

	public static void PlayFromResources(string path, float volume = 1f, float pitch = 1f)
	{
		AudioClip audioClip = Resources.Load<AudioClip>(path);
		if (!(audioClip == null))
		{
			GameObject go = tools.CreateFromResources("OneShotAudio");
			AudioSource source = go.GetComponent<AudioSource>();
			source.volume *= volume;
			source.clip = audioClip;
			source.pitch = pitch;
			source.Play();
			// The temporary object is destroyed once the clip's length has passed.
			UnityEngine.Object.Destroy(go, audioClip.length);
		}
	}

	public static void PlaySoundOverride(int index)
	{
		if (!(inst == null))
		{
			inst.Aud().PlayOneShot(inst.sounds[index]);
			// The sound plays even while its timer is running, and the timer is restarted, so
			// later PlaySound calls for this index are held off again.
			inst.overrideTimers[index] = inst.sounds[index].length * inst.audioOverridePercent;
		}
	}

	public static void PlayAsDuplicate(AudioSource aud)
	{
		GameObject oneShot = new GameObject("OneShotAudio");
		AudioSource audioSource = oneShot.AddComponent<AudioSource>();
		audioSource.volume = aud.volume;
		audioSource.panStereo = aud.panStereo;
		audioSource.pitch = aud.pitch;
		audioSource.clip = aud.clip;
		audioSource.Play();
		UnityEngine.Object.Destroy(oneShot, audioSource.clip.length);
	}

	public static void PlayClip(AudioClip clip)
	{
		if (!(inst == null) && !(clip == null))
		{
			inst.Aud().PlayOneShot(clip);
		}
	}

	public static bool IsPlaying()
	{
		return inst.GetComponent<AudioSource>().isPlaying;
	}

	public static void LoopClip(int index)
	{
		inst.GetComponent<AudioSource>().clip = inst.sounds[index];
		if (!inst.GetComponent<AudioSource>().isPlaying)
		{
			inst.GetComponent<AudioSource>().Play();
		}
		inst.GetComponent<AudioSource>().loop = true;
	}

	public static void StopClip()
	{
		if (!(inst == null))
		{
			// Only the loop flag is cleared, so the current pass of the clip finishes before the
			// source stops.
			inst.GetComponent<AudioSource>().loop = false;
		}
	}

	public static float GetVolume()
	{
		if (inst == null)
		{
			// With no instance, the volume reads as full (1).
			return 1f;
		}
		return inst.GetComponent<AudioSource>().volume;
	}
}
