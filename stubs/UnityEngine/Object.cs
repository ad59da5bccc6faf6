// Stand-in for UnityEngine.Object: name, instance id, Unity's null rule, Instantiate, Destroy and the Find helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceID = 1;

		string m_Name = string.Empty;
		int m_InstanceID;
		// Set when the object has really been destroyed; from then on it equals null.
		internal bool m_Destroyed;

		public Object()
		{
			m_InstanceID = nextInstanceID++;
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return m_Name;
		}

		internal virtual void SetName(string value)
		{
			m_Name = value;
		}

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (ReferenceEquals(o, null) && other != null)
			{
				return false;
			}
			return CompareBaseObjects(this, o);
		}

		public override string ToString()
		{
			if (m_Destroyed)
			{
				return "null";
			}
			return name + " (" + GetType().FullName + ")";
		}

		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_Destroyed;
		}

		static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = !IsAlive(lhs);
			bool rhsNull = !IsAlive(rhs);
			if (lhsNull && rhsNull)
			{
				return true;
			}
			if (lhsNull || rhsNull)
			{
				return false;
			}
			return ReferenceEquals(lhs, rhs);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return InstantiateInternal(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return InstantiateInternal(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return InstantiateInternal(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return InstantiateInternal(original, null, false, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return InstantiateInternal(original, parent, false, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)InstantiateInternal(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)InstantiateInternal(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)InstantiateInternal(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)InstantiateInternal(original, null, false, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)InstantiateInternal(original, parent, false, true, position, rotation);
		}

		static Object InstantiateInternal(Object original, Transform parent, bool worldSpace, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceGo = original as GameObject;
			Component sourceComponent = original as Component;
			if (!ReferenceEquals(sourceComponent, null))
			{
				sourceGo = sourceComponent.gameObject;
			}
			// Assets are copied below with MemberwiseClone, which is shallow, so any arrays, lists
			// and class instances the asset holds are shared between the original and the copy.
			// Unity's Instantiate of a ScriptableObject gives the copy its own serialized data
			// instead.
			if (ReferenceEquals(sourceGo, null))
			{
				// An asset (material, sprite, ...): a plain copy with its own id.
				Object copy = (Object)original.MemberwiseClone();
				copy.m_InstanceID = nextInstanceID++;
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = ObjectCopier.CopyTree(sourceGo, map);
			root.name = sourceGo.name + "(Clone)";

			Transform src = sourceGo.transform;
			Transform t = root.transform;
			if (placed)
			{
				t.SetParentQuiet(parent, false);
				t.position = position;
				t.rotation = rotation;
			}
			else if (!ReferenceEquals(parent, null))
			{
				if (worldSpace)
				{
					Vector3 p = src.position;
					Quaternion r = src.rotation;
					Vector3 s = src.lossyScale;
					t.SetParentQuiet(parent, false);
					t.position = p;
					t.rotation = r;
					t.SetWorldScale(s);
				}
				else
				{
					t.SetParentQuiet(parent, false);
				}
			}
			else
			{
				t.position = src.position;
				t.rotation = src.rotation;
				t.localScale = src.lossyScale;
			}

			EngineLoop.BringIntoScene(root);

			if (!ReferenceEquals(sourceComponent, null))
			{
				return (Object)map[sourceComponent];
			}
			return root;
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj))
			{
				return;
			}
			EngineLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsAlive(obj))
			{
				return;
			}
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (!ReferenceEquals(c, null))
			{
				go = c.gameObject;
			}
			if (ReferenceEquals(go, null))
			{
				return;
			}
			if (!ReferenceEquals(go.transform.parent, null))
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_SceneHandle = UnityEngine.SceneManagement.SceneManager.DontDestroyOnLoadHandle;
		}

		// ---- Find ----

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in EngineLoop.FindLive(typeof(T)))
			{
				found.Add((T)o);
			}
			return found.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = EngineLoop.FindLive(type);
			return found.Count > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return EngineLoop.FindLive(type).ToArray();
		}
	}
}
