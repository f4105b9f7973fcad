using UnityEngine;

/// <summary>
/// Touch rotation assistance: a slow swipe (at most RotateThreshold inches a second) turns at
/// RotateLowRatio of the speed for precise aim; a fast one held longer than RotateHighTime turns
/// at RotateHighRatio.
/// </summary>
public static class Assistor
{
	public static float CalcSensitivity(float velocity, float speed, float touchTime)
	{
		float ratio = 1f;
		if (velocity <= GlobalConfigs.RotateThreshold)
		{
			ratio = GlobalConfigs.RotateLowRatio;
		}
		else if (Time.time - touchTime >= GlobalConfigs.RotateHighTime)
		{
			ratio = GlobalConfigs.RotateHighRatio;
		}
		return speed * ratio;
	}
}
