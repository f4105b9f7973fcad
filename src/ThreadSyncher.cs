using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work handed over from other threads (network, unzip) on the frame loop, one queue per
/// frame. While Pause is set (loading screens, list rendering) the queue waits.
/// </summary>
public class ThreadSyncher : MonoBehaviour
{
	static readonly Queue<Action> queue = new Queue<Action>();
	static ThreadSyncher instance;

	public static bool Pause;

	public static void Enqueue(Action action)
	{
		lock (queue)
		{
			queue.Enqueue(action);
			if (instance == null)
			{
				GameObject go = new GameObject("ThreadSyncher");
				instance = go.AddComponent<ThreadSyncher>();
				DontDestroyOnLoad(go);
			}
		}
	}

	public static void Clear()
	{
		lock (queue)
		{
			queue.Clear();
		}
	}

	void Update()
	{
		while (!Pause)
		{
			Action action;
			lock (queue)
			{
				if (queue.Count == 0) break;
				action = queue.Dequeue();
			}
			action();
		}
	}
}
