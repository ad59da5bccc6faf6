// Stand-in for UnityEngine.AudioSource: makes no sound, but keeps the playback state and position as a real source would.
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		// The sample rate that Play's delay is counted in.
		const float DelayRate = 44100f;

		AudioClip current;
		float pitchValue = 1f;
		bool looping;

		bool playing;
		bool paused;
		// Seconds into the clip; negative while a delayed Play waits.
		float position;
		// Unscaled time at which position was last brought up to date; audio ignores Time.timeScale.
		float lastTick;
		// Unscaled time at which the latest PlayOneShot ends.
		float oneShotEnd = float.NegativeInfinity;

		public float volume = 1f;
		public float panStereo;
		public float spatialBlend;
		public AudioMixerGroup outputAudioMixerGroup;

		// A new clip stops what was playing.
		public AudioClip clip
		{
			get { return current; }
			set
			{
				if (value != current)
				{
					playing = false;
					paused = false;
					position = 0f;
				}
				current = value;
			}
		}

		public float pitch
		{
			get { return pitchValue; }
			set { Advance(); pitchValue = value; }
		}

		// Clearing loop lets the current pass finish and stop.
		public bool loop
		{
			get { return looping; }
			set { Advance(); looping = value; }
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return (playing && !paused) || Time.unscaledTime <= oneShotEnd;
			}
		}

		public float time
		{
			get { Advance(); return Mathf.Max(0f, position); }
			set { Advance(); position = Mathf.Clamp(value, 0f, ClipLength()); }
		}

		// Starts the clip from the position set on it, resumes it when paused, and restarts it when already playing.
		public void Play()
		{
			Advance();
			if (current == null)
			{
				return;
			}
			if (playing && !paused)
			{
				position = 0f;
			}
			playing = true;
			paused = false;
		}

		// The delay is counted in samples at 44.1 kHz.
		public void Play(ulong delay)
		{
			Play();
			if (playing)
			{
				position = -(float)delay / DelayRate;
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				return;
			}
			float end = Time.unscaledTime + clip.length / Mathf.Max(Mathf.Abs(pitchValue), 0.0001f);
			if (end > oneShotEnd)
			{
				oneShotEnd = end;
			}
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0f;
			oneShotEnd = float.NegativeInfinity;
		}

		public void Pause()
		{
			Advance();
			if (playing)
			{
				paused = true;
			}
		}

		public void UnPause()
		{
			Advance();
			paused = false;
		}

		// A source that is disabled or whose object goes inactive stops playing.
		void OnDisable()
		{
			Stop();
		}

		float ClipLength()
		{
			return current != null ? current.length : 0f;
		}

		// Moves the position on by the unscaled time passed since the last look, at the pitch's speed.
		// The end of the clip wraps a looped clip and stops one that is not looped.
		void Advance()
		{
			float now = Time.unscaledTime;
			float dt = now - lastTick;
			lastTick = now;
			if (!playing || paused)
			{
				return;
			}
			position += dt * Mathf.Abs(pitchValue);
			float length = ClipLength();
			if (position > length)
			{
				if (looping)
				{
					position = length > 0f ? position % length : 0f;
				}
				else
				{
					playing = false;
					position = 0f;
				}
			}
		}
	}
}
