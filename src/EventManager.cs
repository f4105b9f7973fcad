using System;
using System.Collections.Generic;
using client;

/// <summary>
/// Listeners by event key. Dispatch calls the listeners of its key at once, in the order they were
/// added, with a GameEvent holding the key and the data.
/// </summary>
public static class EventManager
{
	private static readonly Dictionary<IndexedString, Action<GameEvent>> listeners = new Dictionary<IndexedString, Action<GameEvent>>();

	public static void AddListener(IndexedString key, Action<GameEvent> listener)
	{
		Action<GameEvent> current;
		listeners.TryGetValue(key, out current);
		listeners[key] = current + listener;
	}

	public static void RemoveListener(IndexedString key, Action<GameEvent> listener)
	{
		Action<GameEvent> current;
		if (listeners.TryGetValue(key, out current))
		{
			current -= listener;
			if (current == null)
				listeners.Remove(key);
			else
				listeners[key] = current;
		}
	}

	public static void Dispatch(IndexedString key, object data = null)
	{
		Action<GameEvent> current;
		if (listeners.TryGetValue(key, out current))
		{
			current(new GameEvent(key, data));
		}
	}
}
