// Stand-in for Unity: the player loop (lifecycle calls by reflection, frames, deferred Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// the host's handle on the loop
	public static class EngineLoop
	{
		// one frame of 1/60 s unscaled time
		public static void Frame()
		{
			Engine.Frame();
		}

		// destroys every object (OnDestroy only), forgets the current scene, resets Time, Input, PlayerPrefs' cache, Random
		public static void Reset()
		{
			Engine.Reset();
		}
	}

	internal static class Engine
	{
		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static bool building, inFrame;

		internal static void Register(GameObject go)
		{
			if (!go.live && !go.destroyed)
			{
				go.live = true;
				live.Add(go);
			}
			foreach (Transform c in go.transform.children)
				Register(c.gameObject);
		}

		internal static void Unregister(GameObject go)
		{
			go.live = false;
			live.Remove(go);
			foreach (Transform c in go.transform.children)
				Unregister(c.gameObject);
		}

		internal static GameObject[] LiveObjects()
		{
			return live.ToArray();
		}

		// the parameterless magic method with that name, private and base-class ones included
		static MethodInfo Method(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName))
				methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!byName.TryGetValue(name, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				byName[name] = m;
			}
			return m;
		}

		// calls a magic method if the component has one; an exception is logged, as Unity does
		internal static void Call(Component c, string name)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			MethodInfo m = Method(c.GetType(), name);
			if (m == null)
				return;
			try
			{
				object r = m.Invoke(c, null);
				if (r is IEnumerator routine && !mb.destroyed)
					mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.go.live && !building && c.go.activeInHierarchy)
				Awaken(c);
		}

		static void Awaken(Component c)
		{
			c.awoken = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			behaviours.Add(mb);
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		// Awake (first time) and OnEnable for every component of an object that became active
		internal static void ActivateTree(GameObject go, bool reenable)
		{
			if (!go.live || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy)
					continue;
				if (!c.awoken)
				{
					if (!building)
						Awaken(c);
				}
				else if (reenable && c is MonoBehaviour mb && mb.enabled)
					Call(mb, "OnEnable");
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.active)
					ActivateTree(t.gameObject, reenable);
		}

		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
				{
					if (mb.enabled)
						Call(mb, "OnDisable");
					mb.StopAllCoroutines();
				}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.active)
					DeactivateTree(t.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool before)
		{
			if (!go.live || go.activeInHierarchy == before)
				return;
			if (before)
				DeactivateTree(go);
			else
				ActivateTree(go, true);
		}

		internal static void AwakeScene()
		{
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null)
					ActivateTree(go, false);
		}

		internal static void QueueDestroy(Object obj)
		{
			if ((object)obj != null && !obj.destroyed)
				destroyQueue.Add(obj);
		}

		static void Dispose(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (active && mb.enabled)
					Call(mb, "OnDisable");
				mb.StopAllCoroutines();
				Call(mb, "OnDestroy");
				mb.StopAllCoroutines();
			}
			c.destroyed = true;
		}

		static void DisposeTree(GameObject go, bool calls)
		{
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
				if (calls)
					Dispose(c, active);
				else
				{
					if (c is MonoBehaviour mb && mb.awoken)
						Call(mb, "OnDestroy");
					if (c is MonoBehaviour m)
						m.StopAllCoroutines();
					c.destroyed = true;
				}
			foreach (Transform t in go.transform.children.ToArray())
				DisposeTree(t.gameObject, calls);
			go.destroyed = true;
			go.live = false;
		}

		internal static void DestroyNow(Object obj, bool calls = true)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				DisposeTree(go, calls);
				Transform p = go.transform.parent;
				if (p != null)
					p.children.Remove(go.transform);
				live.RemoveAll(g => g.destroyed);
			}
			else if (obj is Component c && !(c is Transform))
			{
				Dispose(c, c.go.activeInHierarchy);
				c.go.components.Remove(c);
			}
			else if (!(obj is Component))
				obj.destroyed = true;
		}

		// destroys the active scene's objects (not DontDestroyOnLoad ones)
		internal static void UnloadScene()
		{
			foreach (GameObject go in LiveObjects())
				if (!go.destroyed && go.transform.parent == null && !go.persistent)
					DestroyNow(go);
		}

		static void ForEachStarted(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
					Call(mb, method);
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled)
					{
						mb.started = true;
						any = true;
						Call(mb, "Start");
					}
			}
		}

		internal static void Frame()
		{
			inFrame = true;
			try
			{
				Time.frameCount++;
				Time.unscaledFrameDelta = Time.FrameStep;
				Time.unscaledClock += Time.FrameStep;
				Time.frameDelta = Time.FrameStep * Time.timeScale;
				Time.clock += Time.frameDelta;
				Input.NewFrame();
				// a scene load allowed last frame activates now: last frame was drawn with the old scene
				SceneManager.StepLoads();
				RunStarts();
				while (Time.fixedDeltaTime > 0f && Time.fixedClock + Time.fixedDeltaTime <= Time.clock + 1e-7)
				{
					Time.fixedClock += Time.fixedDeltaTime;
					Time.inFixedStep = true;
					ForEachStarted("FixedUpdate");
					Scheduler.Resume("fixed");
					Time.inFixedStep = false;
				}
				RunStarts();
				ForEachStarted("Update");
				Scheduler.Resume("update");
				ForEachStarted("LateUpdate");
				Scheduler.Resume("end");
				while (destroyQueue.Count > 0)
				{
					Object[] queue = destroyQueue.ToArray();
					destroyQueue.Clear();
					foreach (Object o in queue)
						DestroyNow(o);
				}
				behaviours.RemoveAll(b => b.destroyed);
			}
			finally
			{
				Time.inFixedStep = false;
				inFrame = false;
			}
			SceneManager.LoadPending();
		}

		internal static void Reset()
		{
			foreach (GameObject go in LiveObjects())
				if (!go.destroyed && go.transform.parent == null)
					DestroyNow(go, false);
			live.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			Scheduler.running.Clear();
			building = inFrame = false;
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Random.Reset();
		}
	}
}
