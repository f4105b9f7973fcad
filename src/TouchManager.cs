/*
 * Routes Unity touches to TouchRecorder components picked by screen rect. Update sends each touch
 * to Begin, Move or End by phase. Begin chooses the recorders once and stores one TouchInfo per
 * recorder under the finger id. Later phases reuse that list until End frees it. Registrations,
 * finger lists and the ignored set all live on the one Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands each finger to the TouchRecorder of the object registered for the screen rect where the
/// finger began, the last registered first. An exclusive registration keeps the finger to
/// itself; otherwise the other rects holding the point get it too. A finger taken with
/// ignoreTouch is given to nobody until processTouch hands it back.
/// </summary>
public class TouchManager : MonoBehaviour
{
	private class Registration
	{
		public Rect rect;
		public GameObject target;
		public bool exclusive;
	}

	public static TouchManager Instance { get; private set; }

	private readonly List<Registration> registrations = new List<Registration>();
	/// <summary>
	/// Finger id to the TouchInfo entries handed out at Begin; an entry lasts from Begin until End
	/// removes it.
	/// </summary>
	private readonly Dictionary<int, List<TouchInfo>> fingers = new Dictionary<int, List<TouchInfo>>();
	private readonly HashSet<int> ignored = new HashSet<int>();

	public void Awake()
	{
		Instance = this;
	}

	public void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void RegisterIntestRect(Rect rect, GameObject target, bool exclusive)
	{
		registrations.Add(new Registration { rect = rect, target = target, exclusive = exclusive });
	}

	public void UnRegisterIntestRect(Rect rect, GameObject target)
	{
		registrations.RemoveAll(r => r.target == target && r.rect == rect);
		foreach (List<TouchInfo> infos in fingers.Values)
		{
			// Walks backwards so RemoveAt does not skip the entry after a removed one.
			for (int i = infos.Count - 1; i >= 0; i--)
			{
				if (infos[i].handler == null || infos[i].handler.gameObject == target)
				{
					TouchInfo.Free(infos[i]);
					infos.RemoveAt(i);
				}
			}
		}
	}

	public void ignoreTouch(int fingerId)
	{
		ignored.Add(fingerId);
	}

	public void processTouch(int fingerId)
	{
		ignored.Remove(fingerId);
	}

	public void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began:
					if (!ignored.Contains(touch.fingerId))
						Begin(touch);
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					Move(touch);
					break;
				// Ended and Canceled both land here.
				default:
					End(touch);
					break;
			}
		}
	}

	private void Begin(Touch touch)
	{
		List<TouchInfo> infos = new List<TouchInfo>();
		// Newest registration first. With A, then exclusive B, both holding the point, only B's
		// recorder gets the finger. With exclusive A, then B, both get it.
		for (int i = registrations.Count - 1; i >= 0; i--)
		{
			Registration registration = registrations[i];
			if (!registration.rect.Contains(touch.position) || registration.target == null)
				continue;
			TouchRecorder recorder = registration.target.GetComponent<TouchRecorder>();
			if (recorder == null || !recorder.enabled)
				continue;
			TouchInfo info = TouchInfo.Alloc(touch.fingerId, touch.position, recorder);
			info.justPressed = true;
			infos.Add(info);
			if (registration.exclusive)
				break;
		}
		fingers[touch.fingerId] = infos;
		// Iterates a copy, so a handler that calls UnRegisterIntestRect, which removes entries
		// from this list, does not break the loop.
		foreach (TouchInfo info in infos.ToArray())
		{
			if (info.handler != null)
				info.handler.OnTouchBegin(info);
		}
	}

	private void Move(Touch touch)
	{
		List<TouchInfo> infos;
		if (!fingers.TryGetValue(touch.fingerId, out infos) || ignored.Contains(touch.fingerId))
			return;
		foreach (TouchInfo info in infos.ToArray())
		{
			info.justPressed = false;
			// A Stationary touch also comes here, giving a zero deltaMove and clearing
			// justPressed.
			info.deltaMove = touch.position - info.touchPoint;
			info.touchPoint = touch.position;
			if (info.handler != null)
				info.handler.OnTouchMove(info);
		}
	}

	private void End(Touch touch)
	{
		List<TouchInfo> infos;
		if (!fingers.TryGetValue(touch.fingerId, out infos))
			return;
		// The list is unhooked before the callbacks, so an UnRegisterIntestRect call from
		// OnTouchEnd cannot free these entries a second time.
		fingers.Remove(touch.fingerId);
		ignored.Remove(touch.fingerId);
		foreach (TouchInfo info in infos)
		{
			info.deltaMove = touch.position - info.touchPoint;
			info.touchPoint = touch.position;
			if (info.handler != null)
				info.handler.OnTouchEnd(info);
			TouchInfo.Free(info);
		}
	}
}
