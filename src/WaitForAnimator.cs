using System.Collections;
using UnityEngine;

/// <summary>
/// A widget effect that waits until the window animation has finished, then PerformLatency.
/// </summary>
public abstract class WaitForAnimator : MonoBehaviour
{
	public IEnumerator Start()
	{
		while (WindowMgr.isAnimationPlaying)
		{
			yield return null;
		}
		PerformLatency();
	}

	public abstract void PerformLatency();
}
