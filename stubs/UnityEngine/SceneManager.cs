// Stand-in for Unity: scenes, built by the host's registered builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string sceneName;

		internal Scene(string name)
		{
			sceneName = name;
		}

		public string name
		{
			get { return sceneName; }
		}

		// the live root objects of the scene (not DontDestroyOnLoad ones), in creation order
		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			if (sceneName == SceneManager.active)
				foreach (GameObject go in Engine.LiveObjects())
					if (go.transform.parent == null && !go.persistent)
						roots.Add(go);
			return roots.ToArray();
		}
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static string pending;
		internal static string active = "";

		// the host registers how each scene is built
		public static void RegisterScene(string name, Action build)
		{
			builders[name] = build;
		}

		public static Scene GetActiveScene()
		{
			return new Scene(active);
		}

		static bool Known(string name)
		{
			if (name != null && builders.ContainsKey(name))
				return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return false;
		}

		// during a frame the load happens when the frame ends, as in Unity
		public static void LoadScene(string sceneName)
		{
			if (!Known(sceneName))
				return;
			if (Engine.inFrame)
				pending = sceneName;
			else
				Load(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!Known(sceneName))
				return null;
			AsyncOperation op = new AsyncOperation { sceneName = sceneName };
			loads.Add(op);
			return op;
		}

		static void Load(string sceneName)
		{
			Engine.UnloadScene();
			active = sceneName;
			Time.levelLoadClock = Time.clock;
			Engine.building = true;
			try
			{
				builders[sceneName]();
			}
			finally
			{
				Engine.building = false;
			}
			Engine.AwakeScene();
		}

		internal static void StepLoads()
		{
			foreach (AsyncOperation op in loads.ToArray())
				if (op.Step())
				{
					loads.Remove(op);
					Load(op.sceneName);
					op.Finish();
				}
		}

		internal static void LoadPending()
		{
			if (pending == null)
				return;
			string name = pending;
			pending = null;
			Load(name);
		}

		internal static void Reset()
		{
			loads.Clear();
			pending = null;
			active = "";
		}
	}
}
