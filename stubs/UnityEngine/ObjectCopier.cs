// Stand-in for Unity's object cloning (used by Object.Instantiate) and its serialization rules (shared with JsonUtility).
// A game component's copy gets the fields Unity serializes: public or [SerializeField], not static, readonly or
// [NonSerialized], of a serializable type (primitive, enum, string, UnityEngine.Object reference, struct, [Serializable]
// class, one-dimensional array or List<> of those). As in Unity, such null strings, arrays, lists and class instances
// come out as "", empty and default-made (FillDefaults: also for prefab data and the objects a scene is built of); other
// fields keep what the copy's constructor gives them. A stand-in engine
// component (renderer, collider, ...) gets all its fields, as the native copy would. References to objects and
// components inside the copied tree point at their copies; references outside it stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class ObjectCopier
	{
		// Unity's limit on nesting of plain serializable classes.
		const int MaxDepth = 10;

		static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

		internal static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			List<Component> sources = new List<Component>();
			GameObject root = CopyObjects(source, null, map, sources);
			foreach (Component c in sources)
			{
				CopyFields(c, (Component)map[c], map);
				FillDefaults(map[c], 0);
			}
			return root;
		}

		// The copied objects and components, built as an asset (no lifecycle) until Instantiate brings them into the scene.
		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject go = new GameObject(source.name, true);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			Transform t = go.m_Transform;
			map[source.m_Transform] = t;
			t.localPosition = source.m_Transform.localPosition;
			t.localRotation = source.m_Transform.localRotation;
			t.localScale = source.m_Transform.localScale;
			if (!ReferenceEquals(parent, null))
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				Behaviour b = c as Behaviour;
				if (!ReferenceEquals(b, null))
				{
					((Behaviour)copy).m_Enabled = b.m_Enabled;
				}
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in source.m_Transform.m_Children)
			{
				CopyObjects(child.m_GameObject, t, map, sources);
			}
			return go;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Object) || t == typeof(object);
		}

		static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); !IsEngineBase(t); t = t.BaseType)
			{
				CopyDeclaredFields(t, source, copy, map, 0);
			}
		}

		static void CopyDeclaredFields(Type t, object source, object copy, Dictionary<object, object> map, int depth)
		{
			bool engine = t.Assembly == s_EngineAssembly;
			foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (engine)
				{
					f.SetValue(copy, CopyValue(f.GetValue(source), map, false, depth));
				}
				else if (IsSerializedField(f))
				{
					f.SetValue(copy, CopyValue(f.GetValue(source), map, true, depth));
				}
			}
		}

		// Unity's serializer on an object it makes from scene or prefab data: each serialized field of a game class left
		// null becomes "", an empty array or list, or a default-made class, and so on inside those classes and collections.
		internal static void FillDefaults(object target, int depth)
		{
			for (Type t = target.GetType(); !IsEngineBase(t) && t.Assembly != s_EngineAssembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (IsSerializedField(f))
					{
						object value = f.GetValue(target);
						if (ReferenceEquals(value, null))
						{
							value = MakeDefault(f.FieldType, depth);
							f.SetValue(target, value);
						}
						FillInside(value, f.FieldType, depth);
					}
				}
			}
		}

		static void FillInside(object value, Type t, int depth)
		{
			if (ReferenceEquals(value, null) || depth >= MaxDepth || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return;
			}
			IList list = value as IList;
			if (list == null)
			{
				FillDefaults(value, depth + 1);
				return;
			}
			Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			if (element.IsValueType || typeof(Object).IsAssignableFrom(element))
			{
				return;
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (ReferenceEquals(list[i], null))
				{
					list[i] = MakeDefault(element, depth + 1);
				}
				FillInside(list[i], element, depth + 1);
			}
		}

		// What Unity makes of a null serialized field: "" for a string, an empty array or list, a default-made class.
		internal static object MakeDefault(Type t, int depth)
		{
			if (t == typeof(string))
			{
				return string.Empty;
			}
			if (t.IsArray)
			{
				return Array.CreateInstance(t.GetElementType(), 0);
			}
			if (IsList(t))
			{
				return Activator.CreateInstance(t);
			}
			if (!typeof(Object).IsAssignableFrom(t) && depth < MaxDepth)
			{
				return CreateInstance(t);
			}
			return null;
		}

		static object CopyValue(object value, Dictionary<object, object> map, bool serialized, int depth)
		{
			if (ReferenceEquals(value, null))
			{
				return null;
			}
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || value is string || value is Delegate)
			{
				return value;
			}
			object existing;
			if (map.TryGetValue(value, out existing))
			{
				return existing;
			}
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array from = (Array)value;
				Array to = Array.CreateInstance(t.GetElementType(), from.Length);
				map[value] = to;
				for (int i = 0; i < from.Length; i++)
				{
					to.SetValue(CopyValue(from.GetValue(i), map, serialized, depth), i);
				}
				return to;
			}
			if (IsList(t))
			{
				IList from = (IList)value;
				IList to = (IList)Activator.CreateInstance(t);
				map[value] = to;
				foreach (object item in from)
				{
					to.Add(CopyValue(item, map, serialized, depth));
				}
				return to;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && depth < MaxDepth)
			{
				object to = CreateInstance(t);
				map[value] = to;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					CopyDeclaredFields(bt, value, to, map, depth + 1);
				}
				return to;
			}
			return value;
		}

		internal static object CreateInstance(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(t, true);
			}
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
			{
				return false;
			}
			return IsSerializableType(f.FieldType, true);
		}

		static bool IsSerializableType(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			}
			if (IsList(t))
			{
				return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
			}
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType)
			{
				return false;
			}
			if (t.IsValueType && t.Assembly == s_EngineAssembly)
			{
				return true;
			}
			return t.IsDefined(typeof(SerializableAttribute), false);
		}
	}
}
