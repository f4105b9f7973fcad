using UnityEngine;

/// <summary>
/// Takes the touches TouchManager gives it, one finger at a time, and keeps where that finger
/// began and is now. Subclasses act in _OnTouchBegin, _OnTouchMove and _OnTouchEnd.
/// </summary>
public class TouchRecorder : MonoBehaviour
{
	protected bool isTouching;
	protected int fingerId = -1;
	protected Vector2 firstTouchPos;
	protected Vector2 currentTouchPos;

	public void OnTouchBegin(TouchInfo touchInfo)
	{
		isTouching = true;
		fingerId = touchInfo.fingerId;
		firstTouchPos = currentTouchPos = touchInfo.touchPoint;
		_OnTouchBegin(touchInfo);
	}

	public void OnTouchMove(TouchInfo touchInfo)
	{
		currentTouchPos = touchInfo.touchPoint;
		_OnTouchMove(touchInfo);
	}

	public void OnTouchEnd(TouchInfo touchInfo)
	{
		currentTouchPos = touchInfo.touchPoint;
		isTouching = false;
		_OnTouchEnd(touchInfo);
		fingerId = -1;
	}

	protected virtual void _OnTouchBegin(TouchInfo touchInfo)
	{
	}

	protected virtual void _OnTouchMove(TouchInfo touchInfo)
	{
	}

	protected virtual void _OnTouchEnd(TouchInfo touchInfo)
	{
	}
}
