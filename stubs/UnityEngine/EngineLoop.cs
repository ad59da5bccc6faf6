// Stand-in for Unity's player loop: the frame driver that the host and tests call (RunFrame, Reset), and the object registry.
// A frame: the clock advances (Time.captureDeltaTime, or 1/60 s), Input.BeginFrame(), pending scene and resource loads
// complete, Start for components not yet started, FixedUpdate steps as scaled time allows (each followed by
// Physics2D.Simulate and the WaitForFixedUpdate coroutines), due Invokes, Update, coroutines, LateUpdate,
// WaitForEndOfFrame coroutines, then destruction. Lifecycle methods (Awake, OnEnable, Start, Update, FixedUpdate,
// LateUpdate, OnDisable, OnDestroy) are found by name, public or private, on any component type that declares them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		enum Message { Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy }

		class PendingDestroy
		{
			public Object target;
			public float time;
		}

		class PendingInvoke
		{
			public MonoBehaviour owner;
			public MethodInfo method;
			public float time;
		}

		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<Component> s_Components = new List<Component>();
		// FindLive's candidates per type, dropped whenever a component joins or leaves the registry.
		static readonly Dictionary<Type, List<Component>> s_ByType = new Dictionary<Type, List<Component>>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
		static readonly Dictionary<Type, MethodInfo[]> s_Messages = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static readonly string[] s_MessageNames = Enum.GetNames(typeof(Message));

		// ---- The frame ----

		public static void RunFrame()
		{
			// Unity advances by the real time between frames. Here each frame advances by
			// Time.captureDeltaTime, or by a fixed 1/60 s when that is zero or less, so runs
			// repeat exactly.
			float dt = Time.captureDeltaTime > 0f ? Time.captureDeltaTime : 1f / 60f;
			Time.s_FrameCount++;
			Time.s_UnscaledDeltaTime = dt;
			Time.s_UnscaledTime += dt;
			Time.s_DeltaTime = dt * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;

			Input.BeginFrame();
			AsyncOperation.CompletePending();

			foreach (Component c in s_Components.ToArray())
			{
				if (!c.m_Started && ShouldRun(c))
				{
					CallStart(c);
				}
			}

			while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixedStep = true;
				foreach (Component c in s_Components.ToArray())
				{
					if (ShouldRun(c))
					{
						if (!c.m_Started)
						{
							CallStart(c);
						}
						if (ShouldRun(c))
						{
							Send(c, Message.FixedUpdate);
						}
					}
				}
				Physics2D.Simulate(Time.fixedDeltaTime);
				ResumeCoroutines(Coroutine.Wait.FixedUpdate);
				Time.s_InFixedStep = false;
			}

			foreach (PendingInvoke inv in s_Invokes.ToArray())
			{
				if (inv.time <= Time.s_Time)
				{
					s_Invokes.Remove(inv);
					if (Object.IsAlive(inv.owner))
					{
						Call(inv.method, inv.owner);
					}
				}
			}

			foreach (Component c in s_Components.ToArray())
			{
				if (ShouldRun(c))
				{
					if (!c.m_Started)
					{
						CallStart(c);
					}
					if (ShouldRun(c))
					{
						Send(c, Message.Update);
					}
				}
			}

			ResumeCoroutines(Coroutine.Wait.Frame);

			foreach (Component c in s_Components.ToArray())
			{
				if (c.m_Started && ShouldRun(c))
				{
					Send(c, Message.LateUpdate);
				}
			}

			ResumeCoroutines(Coroutine.Wait.EndOfFrame);

			// Destruction at the end of the frame; an OnDestroy that destroys more is served in the same pass.
			bool any = true;
			while (any)
			{
				any = false;
				foreach (PendingDestroy d in s_Destroys.ToArray())
				{
					if (d.time <= Time.s_Time)
					{
						s_Destroys.Remove(d);
						if (Object.IsAlive(d.target))
						{
							DestroyNow(d.target);
							any = true;
						}
					}
				}
			}

			s_GameObjects.RemoveAll(go => go.m_Destroyed);
			if (s_Components.RemoveAll(c => c.m_Destroyed) > 0)
			{
				s_ByType.Clear();
			}
			s_Coroutines.RemoveAll(co => co.m_Finished);
		}

		// Destroys every object (with OnDisable/OnDestroy), and clears pending work, the scenes, the clock, the
		// input state, the Resources caches and Application.quitRequested; for tests.
		public static void Reset()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.m_Destroyed && ReferenceEquals(go.m_Transform.m_Parent, null))
				{
					DestroyNow(go);
				}
			}
			s_GameObjects.Clear();
			s_Components.Clear();
			s_ByType.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_Invokes.Clear();
			AsyncOperation.s_Pending.Clear();
			Time.Reset();
			Input.ResetAll();
			SceneManager.Reset();
			Resources.Reset();
			Application.quitRequested = false;
		}

		// ---- Registry ----

		internal static void Register(GameObject go)
		{
			go.m_SceneHandle = SceneManager.s_ActiveHandle;
			s_GameObjects.Add(go);
		}

		internal static void Register(Component c)
		{
			s_Components.Add(c);
			s_ByType.Clear();
		}

		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			foreach (GameObject go in s_GameObjects)
			{
				if (!go.m_Destroyed)
				{
					yield return go;
				}
			}
		}

		internal static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in s_GameObjects)
			{
				if (!go.m_Destroyed && ReferenceEquals(go.m_Transform.m_Parent, null))
				{
					roots.Add(go);
				}
			}
			return roots;
		}

		// Live objects of a type on active GameObjects, as FindObjectsOfType sees them.
		internal static List<Object> FindLive(Type type)
		{
			List<Object> found = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				foreach (GameObject go in s_GameObjects)
				{
					if (!go.m_Destroyed && go.activeInHierarchy)
					{
						found.Add(go);
					}
				}
			}
			List<Component> candidates;
			if (!s_ByType.TryGetValue(type, out candidates))
			{
				candidates = s_Components.FindAll(c => type.IsInstanceOfType(c));
				s_ByType[type] = candidates;
			}
			foreach (Component c in candidates)
			{
				if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy)
				{
					found.Add(c);
				}
			}
			return found;
		}

		// A finished copy (Instantiate) joins the scene: it stops being an asset, is registered, and wakes if active.
		internal static void BringIntoScene(GameObject root)
		{
			RegisterTree(root);
			if (root.activeInHierarchy)
			{
				Activate(root);
			}
		}

		static void RegisterTree(GameObject go)
		{
			go.m_IsAsset = false;
			Register(go);
			foreach (Component c in go.m_Components)
			{
				Register(c);
			}
			foreach (Transform child in go.m_Transform.m_Children)
			{
				RegisterTree(child.m_GameObject);
			}
		}

		// ---- Activation ----

		static bool IsEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return ReferenceEquals(b, null) || b.m_Enabled;
		}

		static bool ShouldRun(Component c)
		{
			return !c.m_Destroyed && c.m_Awoken && IsEnabled(c) && !c.m_GameObject.m_IsAsset && c.m_GameObject.activeInHierarchy;
		}

		internal static void AwakeAndEnable(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Send(c, Message.Awake);
			}
			if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy)
			{
				return;
			}
			if (IsEnabled(c) && !c.m_OnEnableCalled)
			{
				c.m_OnEnableCalled = true;
				Send(c, Message.OnEnable);
			}
		}

		// The object has just become active in the hierarchy.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
				{
					return;
				}
				if (!c.m_Destroyed)
				{
					AwakeAndEnable(c);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy)
				{
					Activate(child.m_GameObject);
				}
			}
		}

		// The object has just stopped being active in the hierarchy: OnDisable, and its coroutines stop.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				Disable(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null))
				{
					StopCoroutines(mb, co => true);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf)
				{
					Deactivate(child.m_GameObject);
				}
			}
		}

		static void Disable(Component c)
		{
			if (c.m_OnEnableCalled)
			{
				c.m_OnEnableCalled = false;
				Send(c, Message.OnDisable);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			GameObject go = b.m_GameObject;
			if (b.m_Destroyed || go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy)
			{
				return;
			}
			if (b.m_Enabled)
			{
				AwakeAndEnable(b);
			}
			else
			{
				Disable(b);
			}
		}

		// ---- Destruction ----

		internal static void QueueDestroy(Object target, float delay)
		{
			PendingDestroy d = new PendingDestroy();
			d.target = target;
			d.time = Time.s_Time + delay;
			s_Destroys.Add(d);
		}

		internal static void DestroyNow(Object target)
		{
			Component asComponent = target as Component;
			GameObject owner = ReferenceEquals(asComponent, null) ? target as GameObject : asComponent.m_GameObject;
			if (!ReferenceEquals(owner, null) && owner.m_IsAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			GameObject go = target as GameObject;
			if (!ReferenceEquals(go, null))
			{
				DestroyGameObject(go);
				return;
			}
			Component c = target as Component;
			if (!ReferenceEquals(c, null))
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				Disable(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null))
				{
					StopCoroutines(mb, co => true);
				}
				if (c.m_Awoken)
				{
					Send(c, Message.OnDestroy);
				}
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
				return;
			}
			target.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed)
			{
				return;
			}
			if (!go.m_IsAsset && go.activeInHierarchy)
			{
				go.m_Destroying = true;
				Deactivate(go);
			}
			SendOnDestroy(go);
			MarkDestroyed(go);
			Transform parent = go.m_Transform.m_Parent;
			if (!ReferenceEquals(parent, null))
			{
				parent.m_Children.Remove(go.m_Transform);
			}
		}

		static void SendOnDestroy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Awoken && !c.m_Destroyed)
				{
					Send(c, Message.OnDestroy);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				SendOnDestroy(child.m_GameObject);
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components)
			{
				c.m_Destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null))
				{
					StopCoroutines(mb, co => true);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children)
			{
				MarkDestroyed(child.m_GameObject);
			}
		}

		// ---- Lifecycle calls ----

		static MethodInfo[] Messages(Type type)
		{
			MethodInfo[] found;
			if (!s_Messages.TryGetValue(type, out found))
			{
				found = new MethodInfo[s_MessageNames.Length];
				for (int i = 0; i < found.Length; i++)
				{
					found[i] = FindMethod(type, s_MessageNames[i], 0);
				}
				s_Messages[type] = found;
			}
			return found;
		}

		// A method by name and parameter count, public or private, on the type or the nearest base declaring it.
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + parameterCount;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			s_Methods[key] = found;
			return found;
		}

		static object Send(Component c, Message message)
		{
			MethodInfo m = Messages(c.GetType())[(int)message];
			if (m == null)
			{
				return null;
			}
			return Call(m, c);
		}

		// A physics message (OnTriggerEnter2D, ...) to each script on the object, enabled or not, as in Unity; the
		// method may take the other collider or nothing.
		internal static void SendPhysicsMessage(GameObject go, string name, object other)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed)
				{
					MethodInfo m = FindMethod(c.GetType(), name, 1);
					if (m != null)
					{
						Call(m, c, other);
					}
					else if ((m = FindMethod(c.GetType(), name, 0)) != null)
					{
						Call(m, c);
					}
				}
			}
		}

		// Calls a method; an exception is logged (Debug.LogException) and the frame goes on, as in Unity.
		static object Call(MethodInfo m, object target, params object[] args)
		{
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Length > 0 ? args : null, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		static void CallStart(Component c)
		{
			c.m_Started = true;
			IEnumerator routine = Send(c, Message.Start) as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (routine != null && !ReferenceEquals(mb, null))
			{
				mb.StartCoroutine(routine);
			}
		}

		// ---- Invoke ----

		internal static void QueueInvoke(MonoBehaviour owner, string methodName, float delay)
		{
			MethodInfo m = FindMethod(owner.GetType(), methodName, 0);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			PendingInvoke inv = new PendingInvoke();
			inv.owner = owner;
			inv.method = m;
			inv.time = Time.s_Time + delay;
			s_Invokes.Add(inv);
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = methodName;
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (ReferenceEquals(co.m_Owner, owner) && !co.m_Finished && match(co))
				{
					co.m_Finished = true;
				}
			}
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (co.m_Finished)
			{
				return;
			}
			if (!more)
			{
				co.m_Finished = true;
				Coroutine parent = co.m_Parent;
				if (!ReferenceEquals(parent, null) && !parent.m_Finished && ReferenceEquals(parent.m_Child, co) && Object.IsAlive(parent.m_Owner))
				{
					parent.m_Child = null;
					Step(parent);
				}
				return;
			}
			object yielded = co.m_Routine.Current;
			co.m_ReadyFrame = Time.s_FrameCount + 1;
			co.m_Wait = Coroutine.Wait.Frame;
			if (yielded is WaitForSeconds)
			{
				co.m_Wait = Coroutine.Wait.Seconds;
				co.m_ResumeTime = Time.s_Time + ((WaitForSeconds)yielded).m_Seconds;
			}
			else if (yielded is WaitForFixedUpdate)
			{
				co.m_Wait = Coroutine.Wait.FixedUpdate;
			}
			else if (yielded is WaitForEndOfFrame)
			{
				co.m_Wait = Coroutine.Wait.EndOfFrame;
			}
			else if (yielded is AsyncOperation)
			{
				co.m_Wait = Coroutine.Wait.Operation;
				co.m_Operation = (AsyncOperation)yielded;
			}
			else if (yielded is Coroutine || yielded is IEnumerator)
			{
				Coroutine child = yielded as Coroutine;
				if (ReferenceEquals(child, null))
				{
					// A yielded IEnumerator runs as a nested coroutine of the same behaviour.
					child = StartCoroutine(co.m_Owner, (IEnumerator)yielded, null);
				}
				if (!child.m_Finished)
				{
					co.m_Wait = Coroutine.Wait.Child;
					co.m_Child = child;
					child.m_Parent = co;
				}
			}
		}

		static void ResumeCoroutines(Coroutine.Wait phase)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Finished)
				{
					continue;
				}
				if (!Object.IsAlive(co.m_Owner))
				{
					co.m_Finished = true;
					continue;
				}
				bool ready = false;
				switch (co.m_Wait)
				{
					case Coroutine.Wait.Frame:
						ready = phase == Coroutine.Wait.Frame && Time.s_FrameCount >= co.m_ReadyFrame;
						break;
					case Coroutine.Wait.Seconds:
						ready = phase == Coroutine.Wait.Frame && Time.s_FrameCount >= co.m_ReadyFrame && Time.s_Time >= co.m_ResumeTime;
						break;
					case Coroutine.Wait.Operation:
						ready = phase == Coroutine.Wait.Frame && co.m_Operation.isDone;
						break;
					case Coroutine.Wait.FixedUpdate:
					case Coroutine.Wait.EndOfFrame:
						ready = phase == co.m_Wait;
						break;
				}
				if (ready)
				{
					Step(co);
				}
			}
		}
	}
}
