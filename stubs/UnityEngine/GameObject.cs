// Stand-in for Unity: GameObject (components, active state, tags, prefabs kept out of the live scene).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefabRoot;
		internal bool persistent;
		internal bool live;
		Transform ownTransform;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			Engine.Register(this);
		}

		// the host's prefabs: kept out of the live scene, copied by Instantiate
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefabRoot = true;
			Engine.Unregister(go);
			return go;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		internal void ReplaceTransform(Transform t)
		{
			Transform old = ownTransform;
			t.CopyPlacement(old);
			components[components.IndexOf(old)] = t;
			t.go = this;
			ownTransform = t;
			old.destroyed = true;
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform p = ownTransform.parent;
				return active && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		internal bool InPrefab
		{
			get { return transform.root.gameObject.prefabRoot; }
		}

		public void SetActive(bool value)
		{
			if (value == active)
				return;
			bool before = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type componentType)
		{
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type need = ((RequireComponent)a).m_Type0;
				if (need != null && GetComponent(need) == null)
					AddComponent(need);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			if (c is Transform t)
			{
				ReplaceTransform(t);
				return t;
			}
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					list.Add(t);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform)
				Collect(child.gameObject, includeInactive, list);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy)
					list.Add(go);
			return list.ToArray();
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}
}
