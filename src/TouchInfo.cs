using UnityEngine;
using System.Collections.Generic;

// those infos are used in the callback, from touch script or other touch fiter script
// so the Script lifecycle is unkown, we must hold temporary values here
public class TouchInfo
{
	public Vector2 deltaMove;
	public int fingerId;
	public Vector2 touchPoint;
	public TouchRecorder handler;
	public int ttl;
	public bool justPressed;
	// the points recorded when it was touched
	public Vector2 firstTouchPoint {
		get; private set;
	}
	public float firstTouchTime {
		get; private set;
	}

	/// <summary>
	/// Shared pool of reused TouchInfo objects, so a new one is not allocated for every touch.
	/// </summary>
	public static LinkedList<TouchInfo> pool = new LinkedList<TouchInfo>();

	public static TouchInfo Alloc(int fingerId, Vector2 touchPoint, TouchRecorder target)
    {
		TouchInfo touch;
		// Reused entries keep their old ttl and justPressed values. Only deltaMove is reset here.
		if (pool.Count > 0) {
			touch = pool.First.Value;
			pool.RemoveFirst();
			// clear residual values
			touch.deltaMove = Vector2.zero;
		} else {
			touch = new TouchInfo();
		}
		touch.fingerId = fingerId;
		touch.handler = target;
		touch.firstTouchPoint = touch.touchPoint = touchPoint;
		touch.firstTouchTime = Time.time;
		return touch;
	}

	/// <summary>
	/// The caller must not use the touch after freeing it, since a later Alloc hands it out again.
	/// Freeing the same one twice puts it in the pool twice.
	/// </summary>
	public static void Free(TouchInfo touch)
	{
		touch.handler = null;
		pool.AddLast(touch);
	}
}
