using UnityEngine;
using com.syvanex.gclient;

/// <summary>
/// Fixed values and small conversions of the battle: the screen's centre (the crosshair), the
/// move action a speed means, the speed a jump needs.
/// </summary>
public static class Consts
{
	public static readonly Vec3 Vec3ZeroBean = BeanConverter.toBean(Vector3.zero);

	public static Vector3 ScreenCenter
	{
		get { return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f); }
	}

	/// <summary>The ray from the main camera through the crosshair.</summary>
	public static Ray ScreenCenterRay
	{
		get { return Camera.main.ScreenPointToRay(ScreenCenter); }
	}

	/// <summary>
	/// Standing still is Idle, up to the walking speed Walk, faster Run.
	/// </summary>
	public static EAction Convert(Warrior warrior, Vector3 speed, bool isUser)
	{
		speed.y = 0f;
		float v = speed.magnitude;
		if (v < 0.01f) return EAction.Idle;
		return v > warrior.VelocityWalk + 0.01f ? EAction.Run : EAction.Walk;
	}

	/// <summary>The upward speed that reaches the height under the gravity.</summary>
	public static float VelocityJump(float height, float gravity)
	{
		return Mathf.Sqrt(2f * gravity * height);
	}

	/// <summary>Half the fan's angle, or the whole circle when the whole world counts.</summary>
	public static float InRange(float ange, bool world)
	{
		return world ? 180f : ange * 0.5f;
	}
}
