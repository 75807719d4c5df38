// Stand-in for Unity: Instantiate's copy of a hierarchy (serialized fields copied, inner references re-pointed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Skip = new object();

		internal static Object Instantiate(Object original, Object.Pose pose)
		{
			if ((object)original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject root = CloneTree(src, null, map, sources);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = pose != null ? pose.position : src.transform.position;
			root.transform.localRotation = pose != null ? pose.rotation : src.transform.rotation;
			foreach (Component s in sources)
			{
				Component d = (Component)map[s];
				CopyFields(s, d, s.GetType(), map, 0, s.GetType().Assembly == typeof(Object).Assembly);
				if (s is Behaviour sb)
					((Behaviour)d).enabled = sb.enabled;
			}
			Engine.ActivateTree(root, false);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.active = src.active;
			map[src] = dst;
			if (parent != null)
			{
				dst.transform.parentTransform = parent.transform;
				parent.transform.children.Add(dst.transform);
			}
			foreach (Component c in src.components)
			{
				if (c.destroyed)
					continue;
				Component d;
				if (c is Transform t)
				{
					if (t.GetType() != typeof(Transform))
						dst.ReplaceTransform((Transform)Activator.CreateInstance(t.GetType(), true));
					d = dst.transform;
					d.transform.localPosition = t.localPosition;
					d.transform.localRotation = t.localRotation;
					d.transform.localScale = t.localScale;
				}
				else
				{
					d = (Component)Activator.CreateInstance(c.GetType(), true);
					dst.Attach(d);
				}
				map[c] = d;
				sources.Add(c);
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, dst, map, sources);
			return dst;
		}

		static bool EngineBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform) || t == typeof(Object) || t == typeof(object);
		}

		// the fields Unity serializes (all of a stand-in component's own state), level by level up to the engine's bases
		static void CopyFields(object s, object d, Type type, Dictionary<object, object> map, int depth, bool all)
		{
			for (Type t = type; !EngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized && !all)
						continue;
					if (!all && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					object v = Convert(f.GetValue(s), f.FieldType, map, depth);
					if (v != Skip)
						f.SetValue(d, v);
				}
		}

		static bool Serializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || PlainClass(t);
		}

		static bool PlainClass(Type t)
		{
			return t.IsClass && t.IsSerializable && !t.IsGenericType && !t.IsArray && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Convert(object v, Type type, Dictionary<object, object> map, int depth)
		{
			if (depth > 10)
				return Skip;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType)
				return v;
			if (typeof(Object).IsAssignableFrom(type))
			{
				object mapped;
				return v != null && map.TryGetValue(v, out mapped) ? mapped : v;
			}
			if (v == null)
				return type.IsArray || PlainClass(type) || IsList(type) ? null : Skip;
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Type e = type.GetElementType();
				if (!Serializable(e))
					return Skip;
				Array a = (Array)v;
				Array copy = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object x = Convert(a.GetValue(i), e, map, depth + 1);
					copy.SetValue(x == Skip ? null : x, i);
				}
				return copy;
			}
			if (IsList(type))
			{
				Type e = type.GetGenericArguments()[0];
				if (!Serializable(e))
					return Skip;
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
				{
					object x = Convert(item, e, map, depth + 1);
					list.Add(x == Skip ? null : x);
				}
				return list;
			}
			if (PlainClass(type))
			{
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(type, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, copy, type, map, depth + 1, false);
				return copy;
			}
			return Skip;
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}
	}
}
