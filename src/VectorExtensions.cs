using UnityEngine;

/// <summary>
/// Angles between directions on the ground plane.
/// </summary>
public static class VectorExtensions
{
	/// <summary>
	/// Signed angle in degrees, clockwise seen from above, from forward to offset on the ground
	/// plane.
	/// </summary>
	public static float GetDirection(this Vector3 forward, Vector3 offset)
	{
		float from = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
		float to = Mathf.Atan2(offset.x, offset.z) * Mathf.Rad2Deg;
		return Mathf.DeltaAngle(from, to);
	}
}
