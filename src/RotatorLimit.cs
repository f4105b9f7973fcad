/*
 * Supplies the camera angle limits and clamps angles to them. In RangeMode the limits narrow to
 * ±45 pitch and ±60 yaw; otherwise they are ±90 and ±180.
 */
using UnityEngine;
public sealed class RotatorLimit
{
	public static float PitchLower
	{
		get
		{
			return Status.mode == OfflineEvents.RangeMode ? -45f : -90f;
		}
	}
	public static float PitchUpper
	{
		get
		{
			return Status.mode == OfflineEvents.RangeMode ? 45f : 90f;
		}
	}
    public static float YawLower
    {
        get
        {
            return Status.mode == OfflineEvents.RangeMode ? -60f : -180f;
        }
    }
	public static float YawUpper
	{
		get
		{
			return Status.mode == OfflineEvents.RangeMode ? 60f : 180f;
		}
	}

	public static float ClampPitch (float pitch)
	{
		return Mathf.Clamp(pitch, PitchLower, PitchUpper);
	}

	/// <summary>
	/// Yaw is first wrapped by one turn into -180..180, so 270 becomes -90 before clamping. In
	/// RangeMode that -90 then clamps to -60.
	/// </summary>
	public static float ClampYaw (float yaw)
	{
		if (yaw > 180f) {
			yaw -= 360;
		}
		if( yaw < -180f )
		{
			yaw += 360;
		}
		return Mathf.Clamp (yaw, YawLower, YawUpper);
	}
}
