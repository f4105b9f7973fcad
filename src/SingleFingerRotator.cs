/*
 * Rotates this object as one finger drags and lets it coast after release, decaying the speed each
 * frame.
 */
using UnityEngine;
using System.Collections;

public class SingleFingerRotator : TouchRecorder
{
    public float damp;

	float startTime;
	bool handleMove = false;
	Vector2 angleSpeed;

	override protected void _OnTouchBegin(TouchInfo touchInfo)
	{
		// Stopping by name works only because DampRotate is started by name in _OnTouchEnd.
		StopCoroutine("DampRotate");
		angleSpeed = Vector2.zero;
		startTime = Time.time;
		handleMove = false;
	}

	override protected void _OnTouchMove(TouchInfo touchInfo)
	{
		// start to respond move event after a small time to recognize movement from tap
		if (!handleMove) {
			// Moves within the first 0.05 s are ignored so a tap does not nudge the rotation.
			if (Time.time - startTime < 0.05f) {
				return;
			}
			handleMove = true;
		}
        transform.Rotate(touchInfo.deltaMove.y, -touchInfo.deltaMove.x, 0, Space.World);

		// Keeps a smoothed drag speed, moving 10% toward each new delta; it drives the coast.
		angleSpeed = Vector2.Lerp(angleSpeed, touchInfo.deltaMove, 0.1f);
	}

	override protected void _OnTouchEnd(TouchInfo touchInfo)
	{
		if (angleSpeed.magnitude < 1) {
			return;
		}
        StartCoroutine("DampRotate");
	}
    
	IEnumerator DampRotate()
	{
        for (;;) {
            transform.Rotate(angleSpeed.y, -angleSpeed.x, 0, Space.World);
            // Speed shrinks by damp*deltaTime per frame, e.g. damp 5 at 0.02 s keeps 90%; coasting
            // ends once the squared speed drops under 0.1.
            var newAngleSpeed = angleSpeed - angleSpeed * damp * Time.deltaTime;
    		if (newAngleSpeed.sqrMagnitude < 0.1f) {
    			yield break;
            }
            angleSpeed = newAngleSpeed;
            yield return 0;
        }
    }
}
