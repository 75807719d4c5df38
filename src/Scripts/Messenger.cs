using System;
using System.Collections.Generic;

// Рассылка событий по имени: слушатели с одним параметром типа T
public static class Messenger<T>
{
	private static Dictionary<string, Action<T>> eventTable = new Dictionary<string, Action<T>>();

	public static void AddListener(string eventType, Action<T> handler)
	{
		Action<T> listeners;
		eventTable.TryGetValue(eventType, out listeners);
		eventTable[eventType] = listeners + handler;
	}

	public static void RemoveListener(string eventType, Action<T> handler)
	{
		Action<T> listeners;
		if (eventTable.TryGetValue(eventType, out listeners))
		{
			listeners -= handler;
			if (listeners == null)
			{
				eventTable.Remove(eventType);
			}
			else
			{
				eventTable[eventType] = listeners;
			}
		}
	}

	public static void Broadcast(string eventType, T arg1)
	{
		Action<T> listeners;
		if (eventTable.TryGetValue(eventType, out listeners))
		{
			listeners(arg1);
		}
	}
}
