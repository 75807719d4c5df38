// Stand-in for Unity: JsonUtility over public and [SerializeField] fields, in Unity's JSON shape.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			if (obj == null)
				return "";
			StringBuilder sb = new StringBuilder();
			WriteObject(sb, obj);
			return sb.ToString();
		}

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			using (JsonDocument doc = JsonDocument.Parse(json))
				return ReadObject(doc.RootElement, type, null);
		}

		// the fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized]
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			List<Type> chain = new List<Type>();
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				chain.Insert(0, b);
			foreach (Type b in chain)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Object).IsAssignableFrom(f.FieldType))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						if (Supported(f.FieldType))
							yield return f;
				}
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray)
				return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return t.GetGenericArguments()[0];
			return null;
		}

		static bool Supported(Type t)
		{
			Type e = ElementType(t);
			if (e != null)
				return ElementType(e) == null && Supported(e);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (t.Namespace == "UnityEngine" && t.IsValueType)
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
		}

		static void WriteObject(StringBuilder sb, object obj)
		{
			sb.Append('{');
			bool first = true;
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				if (!first)
					sb.Append(',');
				first = false;
				WriteString(sb, f.Name);
				sb.Append(':');
				WriteValue(sb, f.GetValue(obj), f.FieldType);
			}
			sb.Append('}');
		}

		static void WriteValue(StringBuilder sb, object v, Type t)
		{
			Type e = ElementType(t);
			if (e != null)
			{
				sb.Append('[');
				if (v != null)
				{
					bool first = true;
					foreach (object item in (IEnumerable)v)
					{
						if (!first)
							sb.Append(',');
						first = false;
						WriteValue(sb, item, e);
					}
				}
				sb.Append(']');
			}
			else if (t == typeof(string))
				WriteString(sb, (string)v ?? "");
			else if (t == typeof(bool))
				sb.Append((bool)v ? "true" : "false");
			else if (t == typeof(float))
				sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
			else if (t == typeof(double))
				sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
			else if (t.IsEnum)
				sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
			else if (t.IsPrimitive)
				sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
			else
				WriteObject(sb, v ?? Activator.CreateInstance(t, true));
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				if (c == '"' || c == '\\')
					sb.Append('\\').Append(c);
				else if (c == '\n')
					sb.Append("\\n");
				else if (c == '\r')
					sb.Append("\\r");
				else if (c == '\t')
					sb.Append("\\t");
				else if (c < ' ')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			sb.Append('"');
		}

		static object ReadObject(JsonElement el, Type t, object target)
		{
			object obj = target ?? Activator.CreateInstance(t, true);
			if (el.ValueKind != JsonValueKind.Object)
				return obj;
			foreach (FieldInfo f in Fields(t))
			{
				JsonElement v;
				if (el.TryGetProperty(f.Name, out v))
					f.SetValue(obj, ReadValue(v, f.FieldType, f.GetValue(obj)));
			}
			return obj;
		}

		static object ReadValue(JsonElement v, Type t, object current)
		{
			Type e = ElementType(t);
			if (e != null)
			{
				List<object> items = new List<object>();
				if (v.ValueKind == JsonValueKind.Array)
					foreach (JsonElement item in v.EnumerateArray())
						items.Add(ReadValue(item, e, null));
				if (t.IsArray)
				{
					Array a = Array.CreateInstance(e, items.Count);
					for (int i = 0; i < items.Count; i++)
						a.SetValue(items[i], i);
					return a;
				}
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in items)
					list.Add(item);
				return list;
			}
			if (t == typeof(string))
				return v.ValueKind == JsonValueKind.String ? v.GetString() : current;
			if (t == typeof(bool))
			{
				if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
					return v.GetBoolean();
				return current ?? false;
			}
			if (t.IsPrimitive || t.IsEnum)
			{
				if (v.ValueKind != JsonValueKind.Number)
					return current;
				if (t.IsEnum)
					return Enum.ToObject(t, (long)v.GetDecimal());
				object n = t == typeof(float) || t == typeof(double) ? (object)v.GetDouble() : v.GetDecimal();
				return Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
			}
			return ReadObject(v, t, current);
		}
	}
}
