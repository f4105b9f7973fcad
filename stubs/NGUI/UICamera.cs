// Stand-in for NGUI's UICamera, which turns touches on the UI into events on the widget under the finger. There is
// no screen here: the host names the object it touches and Tap sends it what NGUI sends for a tap (OnPress(true),
// OnPress(false), OnClick), which reaches the object's scripts and its UIEventListener. Like NGUI, it only hits an
// active object with an enabled collider (a disabled button has its collider off), and nothing while events are off.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> mList = new List<UICamera>();

	public static bool enableEvents = true;

	// The camera of the first UI camera in the scene.
	public static Camera mainCamera
	{
		get { return mList.Count > 0 ? mList[0].GetComponent<Camera>() : null; }
	}

	void Awake()
	{
		mList.Add(this);
	}

	void OnDestroy()
	{
		mList.Remove(this);
	}

	// The object and the point of the last touch.
	public static GameObject hoveredObject;
	public static RaycastHit lastHit;

	public static bool Tap(GameObject go)
	{
		if (!enableEvents || go == null || !go.activeInHierarchy)
			return false;
		Collider col = go.GetComponent<Collider>();
		if (col == null || !col.enabled)
			return false;
		hoveredObject = go;
		lastHit = new RaycastHit();
		lastHit.point = go.transform.position;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
