/*
 * Relays touch begin, move, end and tap calls to subscribed handlers, passing this component's
 * GameObject as the target so one handler can serve many objects; with no subscribers each call
 * does nothing.
 */
using UnityEngine;

public delegate void TouchDelegate(GameObject target, TouchInfo touchInfo);

public class TouchHandler : MonoBehaviour {
    public event TouchDelegate TouchEndDelegate;
    public event TouchDelegate TouchBeginDelegate;
	public event TouchDelegate TouchMoveDelegate;
	public event TouchDelegate TapDelegate;

	public void OnTouchEnd(TouchInfo touchInfo)
	{
        if (TouchEndDelegate != null)
        {
            TouchEndDelegate(gameObject, touchInfo);
        }
	}

	public void OnTouchBegin(TouchInfo touchInfo)
	{
        if (TouchBeginDelegate != null)
        {
            TouchBeginDelegate(gameObject, touchInfo);
        }
	}

	public void OnTouchMove(TouchInfo touchInfo)
	{
        if (TouchMoveDelegate != null)
        {
            TouchMoveDelegate(gameObject, touchInfo);
        }
	}

	public void OnTap(TouchInfo touchInfo)
	{
        if (TapDelegate != null)
        {
            TapDelegate(gameObject, touchInfo);
        }
	}
}
