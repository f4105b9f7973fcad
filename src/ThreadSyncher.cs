using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work handed over from other threads (network, unzip) on the frame loop, one queue per
/// frame. While Pause is set (loading screens, list rendering) the queue waits. It sits in the
/// start scene, beside SdkHandler, and lives through every scene.
/// </summary>
public class ThreadSyncher : MonoBehaviour
{
	static readonly Queue<Action> queue = new Queue<Action>();

	public static bool Pause;

	public static void Enqueue(Action action)
	{
		lock (queue)
		{
			queue.Enqueue(action);
		}
	}

	public static void Clear()
	{
		lock (queue)
		{
			queue.Clear();
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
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
