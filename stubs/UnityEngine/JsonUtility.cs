// Stand-in for UnityEngine.JsonUtility: JSON of the fields Unity serializes (public or [SerializeField], of serializable
// types; see ObjectCopier), written and read with System.Text.Json. As in Unity, a null string is written as "", a null
// array or list as [], a null serializable class as its default-made fields, an enum as its number and a
// UnityEngine.Object reference as {"instanceID": id} (never read back).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		const int MaxDepth = 10;

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
			{
				return string.Empty;
			}
			JsonWriterOptions options = new JsonWriterOptions();
			options.Indented = prettyPrint;
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					WriteObject(writer, obj, 0);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			object obj = ObjectCopier.CreateInstance(type);
			// Malformed JSON raises System.Text.Json's JsonException in this stub, where Unity
			// throws an ArgumentException reporting a JSON parse error.
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				Populate(obj, doc.RootElement);
			}
			return obj;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json))
			{
				return;
			}
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				Populate(objectToOverwrite, doc.RootElement);
			}
		}

		// Serialized fields in Unity's order: base class fields first, each class in declaration order.
		static List<FieldInfo> SerializedFields(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			List<FieldInfo> fields = new List<FieldInfo>();
			foreach (Type t in chain)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (ObjectCopier.IsSerializedField(f))
					{
						fields.Add(f);
					}
				}
			}
			return fields;
		}

		static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
		{
			writer.WriteStartObject();
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				object value = f.GetValue(obj);
				if (value == null)
				{
					value = ObjectCopier.MakeDefault(f.FieldType, depth);
				}
				if (value == null && !typeof(Object).IsAssignableFrom(f.FieldType))
				{
					continue;
				}
				writer.WritePropertyName(f.Name);
				WriteValue(writer, value, f.FieldType, depth);
			}
			writer.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				writer.WriteStartObject();
				writer.WriteNumber("instanceID", Object.IsAlive((Object)value) ? ((Object)value).GetInstanceID() : 0);
				writer.WriteEndObject();
			}
			else if (value is string)
			{
				writer.WriteStringValue((string)value);
			}
			else if (value is bool)
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (value is float)
			{
				writer.WriteNumberValue((float)value);
			}
			else if (value is double)
			{
				writer.WriteNumberValue((double)value);
			}
			else if (value is Enum || type.IsPrimitive)
			{
				writer.WriteNumberValue(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
			}
			else if (value is IList)
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				writer.WriteStartArray();
				foreach (object item in (IList)value)
				{
					object v = item ?? ObjectCopier.MakeDefault(element, depth + 1);
					if (v == null && !typeof(Object).IsAssignableFrom(element))
					{
						writer.WriteStartObject();
						writer.WriteEndObject();
						continue;
					}
					WriteValue(writer, v, element, depth + 1);
				}
				writer.WriteEndArray();
			}
			else
			{
				WriteObject(writer, value, depth + 1);
			}
		}

		static void Populate(object obj, JsonElement element)
		{
			if (element.ValueKind != JsonValueKind.Object)
			{
				return;
			}
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				JsonElement value;
				if (element.TryGetProperty(f.Name, out value))
				{
					f.SetValue(obj, Read(value, f.FieldType, f.GetValue(obj)));
				}
			}
		}

		static object Read(JsonElement v, Type t, object existing)
		{
			if (typeof(Object).IsAssignableFrom(t))
			{
				return existing;
			}
			if (t == typeof(string))
			{
				return v.ValueKind == JsonValueKind.String ? v.GetString() : existing;
			}
			if (t == typeof(bool))
			{
				return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False ? v.GetBoolean() : existing;
			}
			if (t.IsEnum)
			{
				return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : existing;
			}
			if (t.IsPrimitive)
			{
				return v.ValueKind == JsonValueKind.Number ? Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture) : existing;
			}
			if (t.IsArray || ObjectCopier.IsList(t))
			{
				if (v.ValueKind != JsonValueKind.Array)
				{
					return existing;
				}
				Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				List<object> items = new List<object>();
				foreach (JsonElement item in v.EnumerateArray())
				{
					items.Add(Read(item, element, element.IsValueType ? Activator.CreateInstance(element) : null));
				}
				if (t.IsArray)
				{
					Array array = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++)
					{
						array.SetValue(items[i], i);
					}
					return array;
				}
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in items)
				{
					list.Add(item);
				}
				return list;
			}
			if (v.ValueKind != JsonValueKind.Object)
			{
				return existing;
			}
			object made = existing ?? ObjectCopier.CreateInstance(t);
			Populate(made, v);
			return made;
		}
	}
}
