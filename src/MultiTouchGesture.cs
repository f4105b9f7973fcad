/*
 * Lets a subclass react to a second finger placed while the first is held. A coroutine polls
 * Input.touches each frame for a new touch and claims it from TouchManager. It then feeds that
 * touch's position to IdentifyGesture every frame until either finger lifts, and finally returns
 * it with processTouch. StartTrack, IdentifyGesture and OnFinished are empty hooks for subclasses.
 */
using UnityEngine;
using System.Collections;

public class MultiTouchGesture : TouchRecorder {

	protected int secondFingerId;
	protected Vector2 secondTouchStartPos;

	override protected void _OnTouchBegin(TouchInfo touchInfo)
	{
		StartCoroutine(TrackSecondFinger());
	}

	protected IEnumerator TrackSecondFinger()
	{
		while (isTouching) {
			// Reset every frame so -1 means no second finger was found; if the first finger lifts
			// before one appears, -1 is what gets passed to processTouch below.
			secondFingerId = -1;
			foreach (var touch in Input.touches) {
				if (touch.fingerId != fingerId && touch.phase == TouchPhase.Began) {
					secondFingerId = touch.fingerId;
					secondTouchStartPos = touch.position;
					TouchManager.Instance.ignoreTouch(touch.fingerId);
					StartTrack();
					break;
				}
			}
			if (secondFingerId != -1) {
				break;
			}
			yield return 0;
		}
		// 出循环是因为第一个手指放开了
		if (!isTouching) {
			TouchManager.Instance.processTouch(secondFingerId);
			yield break;
		}
		yield return new WaitForSeconds(0.05f);
		// 出循环是两个手指之一放开了
		while (isTouching && isPressed(secondFingerId)) {
			// Input.touches is searched by fingerId here, since the finger id need not match its
			// array position.
			IdentifyGesture(touchPosition(secondFingerId));
			yield return 0;
		}
		OnFinished();
		// 第二个手指生存的范围一定在第一个手指生存范围内，
		// 如果第一个手指已经不存在了，这块代码无效
		TouchManager.Instance.processTouch(secondFingerId);
	}

	static bool isPressed(int fingleId)
	{
		foreach (var touch in Input.touches) {
			if (touch.fingerId == fingleId) {
				return touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary;
			}
		}
		return false;
	}

	static Vector2 touchPosition(int fingleId)
	{
		foreach (var touch in Input.touches) {
			if (touch.fingerId == fingleId) {
				return touch.position;
			}
		}
		return Vector2.zero;
	}

	virtual protected void StartTrack()
	{

	}

	virtual protected void IdentifyGesture(Vector2 secondTouch)
	{

	}

	virtual protected void OnFinished()
	{

	}
}
