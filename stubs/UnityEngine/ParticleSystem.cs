// Stand-in for UnityEngine.ParticleSystem: draws and simulates nothing, but keeps its settings, its play state and the particles emitted with Emit until their lifetime ends.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear = 0,
		StopEmitting = 1
	}

	public class ParticleSystem : Component
	{
		enum State { Stopped, Playing, Paused }

		// Main module settings, with Unity's defaults.
		float duration = 5f;
		bool looping = true;
		bool playOnAwake = true;
		MinMaxCurve startLifetime = 5f;
		MinMaxCurve startSizeCurve = 1f;
		MinMaxGradient startColorGradient = Color.white;

		bool emissionEnabled = true;
		bool collisionEnabled;
		bool limitVelocityEnabled;

		State state;
		bool emitting;
		// Seconds of the system's own clock, which runs with Time.time except while paused.
		float systemTime;
		float lastTick;
		float emitStart;
		// When each live particle dies, on the system's clock.
		List<float> deaths = new List<float>();

		public struct MinMaxCurve
		{
			public float constant;

			public MinMaxCurve(float constant)
			{
				this.constant = constant;
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		public struct MinMaxGradient
		{
			public Color color;

			public MinMaxGradient(Color color)
			{
				this.color = color;
			}

			public static implicit operator MinMaxGradient(Color color)
			{
				return new MinMaxGradient(color);
			}
		}

		// The modules are views onto the system: setting a property on a copy changes the system.
		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public float duration { get { return system.duration; } set { system.duration = value; } }
			public bool loop { get { return system.looping; } set { system.looping = value; } }
			public bool playOnAwake { get { return system.playOnAwake; } set { system.playOnAwake = value; } }
			public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value; } }
			public MinMaxCurve startSize { get { return system.startSizeCurve; } set { system.startSizeCurve = value; } }
			public MinMaxGradient startColor { get { return system.startColorGradient; } set { system.startColorGradient = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
		}

		public struct CollisionModule
		{
			readonly ParticleSystem system;

			internal CollisionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled { get { return system.collisionEnabled; } set { system.collisionEnabled = value; } }
		}

		public struct LimitVelocityOverLifetimeModule
		{
			readonly ParticleSystem system;

			internal LimitVelocityOverLifetimeModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled { get { return system.limitVelocityEnabled; } set { system.limitVelocityEnabled = value; } }
		}

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public CollisionModule collision { get { return new CollisionModule(this); } }
		public LimitVelocityOverLifetimeModule limitVelocityOverLifetime { get { return new LimitVelocityOverLifetimeModule(this); } }

		// The old single-property forms of the main module's settings.
		public bool loop { get { return looping; } set { looping = value; } }
		public Color startColor { get { return startColorGradient.color; } set { startColorGradient = value; } }

		public bool isPlaying { get { Advance(); return state == State.Playing; } }
		public bool isStopped { get { Advance(); return state == State.Stopped; } }
		public bool isPaused { get { Advance(); return state == State.Paused; } }

		public int particleCount { get { Advance(); return deaths.Count; } }

		void Awake()
		{
			if (playOnAwake)
			{
				Play(false);
			}
		}

		// Starts a stopped system, restarts emitting on one that stopped emitting, and resumes a paused one.
		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				if (ps.state != State.Paused || !ps.emitting)
				{
					ps.emitting = true;
					ps.emitStart = ps.systemTime;
				}
				ps.state = State.Playing;
			}
		}

		// StopEmitting lets the live particles run out; StopEmittingAndClear removes them too.
		public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				ps.emitting = false;
				if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
				{
					ps.deaths.Clear();
				}
				if (ps.state == State.Paused || ps.deaths.Count == 0)
				{
					ps.state = State.Stopped;
				}
			}
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				if (ps.state == State.Playing)
				{
					ps.state = State.Paused;
				}
			}
		}

		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				ps.deaths.Clear();
			}
		}

		// Adds count particles at once, each living for the start lifetime.
		public void Emit(int count)
		{
			Advance();
			for (int i = 0; i < count; i++)
			{
				deaths.Add(systemTime + startLifetime.constant);
			}
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		// Brings the system's clock up to Time.time: particles past their lifetime die, a system that
		// does not loop stops emitting after its duration, and one that no longer emits stops once its
		// last particle is gone.
		void Advance()
		{
			float now = Time.time;
			float dt = now - lastTick;
			lastTick = now;
			if (state == State.Paused)
			{
				return;
			}
			systemTime += dt;
			deaths.RemoveAll(d => d <= systemTime);
			if (state == State.Playing)
			{
				if (emitting && !looping && systemTime - emitStart >= duration)
				{
					emitting = false;
				}
				if (!emitting && deaths.Count == 0)
				{
					state = State.Stopped;
				}
			}
		}
	}
}
