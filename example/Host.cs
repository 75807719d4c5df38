using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does Unity's part: registers the scene builders and runs the frame loop from typed commands.
public static class Host
{
	public static void Start()
	{
		SceneManager.RegisterScene("LevelScene", LevelSceneBuilder.Build);
		SceneManager.RegisterScene("LoadScene", LoadSceneBuilder.Build);
		SceneManager.RegisterScene("Level 01", Level01Builder.Build);
		SceneManager.LoadScene("LevelScene");
	}

	// runs one command; false on quit
	public static bool Run(string line)
	{
		string[] t = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (t.Length == 0)
			return true;
		string rest = line.Trim().Substring(t[0].Length).Trim();
		switch (t[0])
		{
			case "quit":
				return false;
			case "load":
				SceneManager.LoadScene(rest);
				break;
			case "frames":
				Frames(int.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "wait":
				float end = Time.unscaledTime + float.Parse(rest, CultureInfo.InvariantCulture);
				while (Time.unscaledTime < end - 1e-4f)
					EngineLoop.Frame();
				break;
			case "click":
				string[] c = line.Trim().Split(new[] { ' ', '\t' }, 4, StringSplitOptions.RemoveEmptyEntries);
				Click(c[1], c[2], c.Length > 3 ? c[3].Trim() : null);
				break;
			case "key":
				KeyCode key;
				if (char.IsDigit(t[1][0]) || !Enum.TryParse(t[1], true, out key) || !Enum.IsDefined(key))
				{
					Console.WriteLine("key: unknown key " + t[1]);
					break;
				}
				Input.SetKey(key, true);
				EngineLoop.Frame();
				Input.SetKey(key, false);
				EngineLoop.Frame();
				break;
			case "mouse":
				Vector3 world = new Vector3(float.Parse(t[1], CultureInfo.InvariantCulture), float.Parse(t[2], CultureInfo.InvariantCulture), 0f);
				Camera cam = Camera.main;
				Input.mousePosition = cam != null ? cam.WorldToScreenPoint(world) : world;
				EngineLoop.Frame();
				break;
			case "down":
			case "up":
				Input.SetMouseButton(0, t[0] == "down");
				EngineLoop.Frame();
				break;
			case "touch":
				Input.SetTouchCount(int.Parse(t[1], CultureInfo.InvariantCulture));
				EngineLoop.Frame();
				Input.SetTouchCount(0);
				EngineLoop.Frame();
				break;
			case "pointer":
				Pointer(t[1], t[2]);
				break;
			case "show":
				Show();
				break;
			case "objects":
				foreach (GameObject go in ActiveObjects())
					if (go.name.StartsWith(t.Length > 1 ? t[1] : "", StringComparison.Ordinal))
					{
						Vector3 p = go.transform.position;
						Console.WriteLine(go.name + " " + p.x.ToString("0.###", CultureInfo.InvariantCulture) + " " + p.y.ToString("0.###", CultureInfo.InvariantCulture));
					}
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
		return true;
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			EngineLoop.Frame();
	}

	// the active scene's active objects, depth-first in creation order
	static List<GameObject> ActiveObjects()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
			Walk(root.transform, list);
		return list;
	}

	static void Walk(Transform t, List<GameObject> list)
	{
		if (!t.gameObject.activeSelf)
			return;
		list.Add(t.gameObject);
		foreach (Transform c in t)
			Walk(c, list);
	}

	// NAME, or NAME#N: the Nth active object of that name
	static GameObject Named(string name, string command)
	{
		int hash = name.LastIndexOf('#'), n = 1;
		string plain = hash > 0 && int.TryParse(name.Substring(hash + 1), out n) ? name.Substring(0, hash) : name;
		foreach (GameObject go in ActiveObjects())
			if (go.name == plain && --n <= 0)
				return go;
		Console.WriteLine(command + ": no active object " + name);
		return null;
	}

	static void Show()
	{
		Console.WriteLine("== scene " + SceneManager.GetActiveScene().name);
		foreach (GameObject go in ActiveObjects())
			foreach (Text text in go.GetComponents<Text>())
				if (text.enabled)
					Console.WriteLine(go.name + ": " + text.text.Replace("\r\n", " / ").Replace("\n", " / ").Replace("\r", " / "));
	}

	// what a Button's OnClick does: nothing unless the button can be pressed, then the public method with its argument
	static void Click(string objectName, string method, string arg)
	{
		GameObject go = Named(objectName, "click");
		if (go == null)
			return;
		Button button = go.GetComponent<Button>();
		if (button != null && (!button.isActiveAndEnabled || !button.interactable))
		{
			Console.WriteLine("click: " + objectName + " is not interactable");
			return;
		}
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != method || ps.Length != (arg == null ? 0 : 1))
					continue;
				object[] args = arg == null ? new object[0] : new[] { Convert(arg, ps[0].ParameterType) };
				Logged(() => m.Invoke(mb, args));
				return;
			}
		Console.WriteLine("click: " + objectName + " has no method " + method);
	}

	// an exception in a handler is logged, as Unity's event system does
	static void Logged(Action call)
	{
		try
		{
			call();
		}
		catch (Exception e)
		{
			Debug.LogError((e is TargetInvocationException ? e.InnerException : e).ToString());
		}
	}

	static object Convert(string arg, Type type)
	{
		if (type == typeof(int))
			return int.Parse(arg, CultureInfo.InvariantCulture);
		if (type == typeof(float))
			return float.Parse(arg, CultureInfo.InvariantCulture);
		return arg;
	}

	// the event system: the raycast filters up the hierarchy must let the pointer through, then the first object up with a handler gets the event
	static void Pointer(string objectName, string evt)
	{
		GameObject go = Named(objectName, "pointer");
		if (go == null)
			return;
		for (Transform t = go.transform; t != null; t = t.parent)
			foreach (ICanvasRaycastFilter f in t.GetComponents<ICanvasRaycastFilter>())
				if (f is Behaviour b && b.isActiveAndEnabled && !f.IsRaycastLocationValid(Input.mousePosition, Camera.main))
				{
					Console.WriteLine("pointer: " + objectName + " is not hit");
					return;
				}
		// a pointer down or up is the mouse button's press or release: the event system sends it in the frame that sees it
		if (evt == "down" || evt == "up")
		{
			Input.SetMouseButton(0, evt == "down");
			EngineLoop.Frame();
		}
		PointerEventData data = new PointerEventData { pointerId = -1 };
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			bool handled = false;
			foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
			{
				if (!mb.isActiveAndEnabled)
					continue;
				if (evt == "down" && mb is IPointerDownHandler d)
					Logged(() => d.OnPointerDown(data));
				else if (evt == "up" && mb is IPointerUpHandler u)
					Logged(() => u.OnPointerUp(data));
				else if (evt == "enter" && mb is IPointerEnterHandler e)
					Logged(() => e.OnPointerEnter(data));
				else if (evt == "drag" && mb is IDragHandler g)
					Logged(() => g.OnDrag(data));
				else
					continue;
				handled = true;
			}
			if (handled)
				return;
		}
		Console.WriteLine("pointer: " + objectName + " has no " + evt + " handler");
	}
}
