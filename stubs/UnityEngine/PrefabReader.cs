// Stand-in for Unity's prefab assets: reads Resources/<path>.prefab.json into a template GameObject kept outside the scene.
// A node: {"name": "..", "active": true, "tag": "..", "layer": 0 or "LayerName",
//          "components": [{"type": "ClassName", "enabled": true, "fields": {...}}], "children": [nodes]}
// Component types are found by class name in all loaded assemblies; "Transform" names the node's own transform, whose
// fields can be its properties (localPosition, localScale, localRotation). A field value is a JSON number, string
// (also an enum name), bool, array (an array or List<>, or a struct's fields in order: [x, y, z]), or object (a struct
// or serializable class by field name); a LayerMask is its number; {"ref": "Child/Path"} is the object at that path
// under the prefab root ("" is the root): the GameObject, its Transform or its component of the field's type;
// {"asset": "path"} is Resources.Load(path) of the field's type. Fields may be private; a name with no field sets a
// property of that name.
// Serialized fields the data leaves null get Unity's defaults ("", empty arrays and lists; ObjectCopier.FillDefaults).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class PrefabReader
	{
		class PendingFields
		{
			public object target;
			public JsonElement fields;
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		internal static GameObject Read(string file, string key)
		{
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.CommentHandling = JsonCommentHandling.Skip;
			options.AllowTrailingCommas = true;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
			{
				List<PendingFields> pending = new List<PendingFields>();
				GameObject root = BuildNode(doc.RootElement, null, pending, file);
				// Registered before the fields are set, so a prefab may refer to itself as an asset.
				Resources.s_Prefabs[key] = root;
				foreach (PendingFields p in pending)
				{
					ApplyFields(p.target, p.fields, root, file);
				}
				foreach (Component c in root.GetComponentsInChildren<Component>(true))
				{
					ObjectCopier.FillDefaults(c, 0);
				}
				return root;
			}
		}

		static GameObject BuildNode(JsonElement node, Transform parent, List<PendingFields> pending, string file)
		{
			JsonElement value;
			string name = node.TryGetProperty("name", out value) ? value.GetString() : "GameObject";
			GameObject go = new GameObject(name, true);
			if (node.TryGetProperty("active", out value))
			{
				go.m_ActiveSelf = value.GetBoolean();
			}
			if (node.TryGetProperty("tag", out value))
			{
				go.tag = value.GetString();
			}
			if (node.TryGetProperty("layer", out value))
			{
				go.layer = value.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(value.GetString()) : value.GetInt32();
			}
			if (!ReferenceEquals(parent, null))
			{
				go.m_Transform.m_Parent = parent;
				parent.m_Children.Add(go.m_Transform);
			}
			if (node.TryGetProperty("components", out value))
			{
				foreach (JsonElement entry in value.EnumerateArray())
				{
					string typeName = entry.GetProperty("type").GetString();
					Type type = FindComponentType(typeName);
					if (type == null)
					{
						Debug.LogError("Prefab " + file + ": no component type named " + typeName);
						continue;
					}
					Component c = type == typeof(Transform) ? go.m_Transform : go.AddComponent(type);
					JsonElement inner;
					if (entry.TryGetProperty("enabled", out inner) && c is Behaviour)
					{
						((Behaviour)c).m_Enabled = inner.GetBoolean();
					}
					if (entry.TryGetProperty("fields", out inner))
					{
						PendingFields p = new PendingFields();
						p.target = c;
						p.fields = inner.Clone();
						pending.Add(p);
					}
				}
			}
			if (node.TryGetProperty("children", out value))
			{
				foreach (JsonElement child in value.EnumerateArray())
				{
					BuildNode(child, go.m_Transform, pending, file);
				}
			}
			return go;
		}

		static Type FindComponentType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
					{
						found = t;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			if (found != null)
			{
				s_Types[name] = found;
			}
			return found;
		}

		static void ApplyFields(object target, JsonElement fields, GameObject root, string file)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo f = FindField(type, p.Name);
				if (f != null)
				{
					f.SetValue(target, Convert(p.Value, f.FieldType, root, file));
					continue;
				}
				PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (prop != null && prop.CanWrite)
				{
					prop.SetValue(target, Convert(p.Value, prop.PropertyType, root, file));
					continue;
				}
				Debug.LogError("Prefab " + file + ": " + type.Name + " has no field " + p.Name);
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null)
				{
					return f;
				}
			}
			return null;
		}

		static object Convert(JsonElement v, Type t, GameObject root, string file)
		{
			JsonElement inner;
			if (v.ValueKind == JsonValueKind.Null)
			{
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			}
			if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("ref", out inner))
			{
				return ResolveRef(root, inner.GetString(), t, file);
			}
			if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("asset", out inner))
			{
				return Resources.Load(inner.GetString(), t);
			}
			if (t == typeof(string))
			{
				return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			}
			if (t == typeof(bool))
			{
				return v.GetBoolean();
			}
			if (t.IsEnum)
			{
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			}
			if (t == typeof(LayerMask))
			{
				return (LayerMask)v.GetInt32();
			}
			if (t.IsPrimitive)
			{
				return System.Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
			}
			if (t.IsArray)
			{
				Type element = t.GetElementType();
				Array array = Array.CreateInstance(element, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in v.EnumerateArray())
				{
					array.SetValue(Convert(item, element, root, file), i++);
				}
				return array;
			}
			if (ObjectCopier.IsList(t))
			{
				Type element = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in v.EnumerateArray())
				{
					list.Add(Convert(item, element, root, file));
				}
				return list;
			}
			object made = ObjectCopier.CreateInstance(t);
			if (v.ValueKind == JsonValueKind.Array)
			{
				// A struct's fields in declaration order, e.g. [x, y, z] for a Vector3.
				FieldInfo[] fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
				int i = 0;
				foreach (JsonElement item in v.EnumerateArray())
				{
					fields[i].SetValue(made, Convert(item, fields[i].FieldType, root, file));
					i++;
				}
				return made;
			}
			ApplyFields(made, v, root, file);
			return made;
		}

		static object ResolveRef(GameObject root, string path, Type t, string file)
		{
			Transform target = path == string.Empty ? root.m_Transform : root.m_Transform.Find(path);
			if (ReferenceEquals(target, null))
			{
				Debug.LogError("Prefab " + file + ": no object at " + path);
				return null;
			}
			if (t.IsAssignableFrom(typeof(GameObject)))
			{
				return target.m_GameObject;
			}
			return target.m_GameObject.GetComponent(t);
		}
	}
}
