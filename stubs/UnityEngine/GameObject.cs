// Stand-in for UnityEngine.GameObject: active state, tag, layer, components and the scene-wide Find helpers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// Prefab templates from Resources (and copies under construction) are assets: kept outside the
		// scene, with no lifecycle calls.
		internal bool m_IsAsset;
		internal int m_SceneHandle;

		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset)
			{
				EngineLoop.Register(this);
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is stored here. Unity throws a UnityException when the tag is not defined
			// in its tag manager, so with this stub a misspelt tag only shows up later as lookups
			// that fail.
			set { m_Tag = value; }
		}

		public int layer
		{
			get { return m_Layer; }
			// Any int is stored here. Unity refuses a layer outside 0 to 31 and logs an error
			// instead.
			set { m_Layer = value; }
		}

		// Set while it is being destroyed: as in Unity, it reads as inactive from OnDisable on.
		internal bool m_Destroying;

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_Destroying)
				{
					return false;
				}
				Transform p = m_Transform.m_Parent;
				return ReferenceEquals(p, null) || p.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (m_IsAsset || m_Destroyed)
			{
				return;
			}
			bool now = activeInHierarchy;
			if (was != now)
			{
				if (now)
				{
					EngineLoop.Activate(this);
				}
				else
				{
					EngineLoop.Deactivate(this);
				}
			}
		}

		// ---- Components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			// Nothing is refused in this stub. A second Transform or a second
			// DisallowMultipleComponent component is always added, where Unity declines and
			// returns null.
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent rc = (RequireComponent)a;
				foreach (Type required in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
				{
					if (required != null && ReferenceEquals(GetComponent(required), null))
					{
						AddComponent(required);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (SceneManagement.SceneManager.s_Building)
			{
				// A scene's own object: made by the serializer, with its defaults.
				ObjectCopier.FillDefaults(c, 0);
			}
			if (!m_IsAsset)
			{
				EngineLoop.Register(c);
				if (activeInHierarchy)
				{
					EngineLoop.AwakeAndEnable(c);
				}
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T && !c.m_Destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			CollectComponents(this, found);
			return found.ToArray();
		}

		static void CollectComponents<T>(GameObject go, List<T> found)
		{
			foreach (Component c in go.m_Components)
			{
				if (c is T && !c.m_Destroyed)
				{
					found.Add((T)(object)c);
				}
			}
		}

		// The object itself is always searched, whatever its active state; only inactive children are skipped.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T own = GetComponent<T>();
			if (own != null)
			{
				return own;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				if (!includeInactive && !child.m_GameObject.activeInHierarchy)
				{
					continue;
				}
				T found = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (includeInactive || go.activeInHierarchy)
			{
				CollectComponents(go, found);
			}
			foreach (Transform child in go.m_Transform.m_Children)
			{
				CollectInChildren(child.m_GameObject, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (t.m_GameObject.activeInHierarchy)
				{
					T own = t.m_GameObject.GetComponent<T>();
					if (own != null)
					{
						return own;
					}
				}
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (includeInactive || t.m_GameObject.activeInHierarchy)
				{
					CollectComponents(t.m_GameObject, found);
				}
			}
			return found.ToArray();
		}

		// ---- Scene-wide lookups (active objects only, as Unity does) ----

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
				foreach (GameObject root in EngineLoop.LiveGameObjects())
				{
					if (ReferenceEquals(root.m_Transform.m_Parent, null) && root.name == parts[0] && root.activeInHierarchy)
					{
						if (parts.Length == 1)
						{
							return root;
						}
						Transform t = root.m_Transform.Find(parts[1]);
						if (!ReferenceEquals(t, null) && t.m_GameObject.activeInHierarchy)
						{
							return t.m_GameObject;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in EngineLoop.LiveGameObjects())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined just matches nothing here and gives an empty array, unlike
		/// Unity, which throws a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineLoop.LiveGameObjects())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
