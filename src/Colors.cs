/*
 * Holds fixed UI colours as shared read-only values and maps a side number to its colour.
 */
using UnityEngine;

/// <summary>
/// The colours the screens give to sides, the hero, zombies and masks.
/// </summary>
public static class Colors
{
	public static readonly Color Hero = new Color(1f, 0.84f, 0f);
	public static readonly Color Alliance = new Color(0.2f, 0.6f, 1f);
	public static readonly Color Rebel = new Color(1f, 0.3f, 0.3f);
	/// <summary>
	/// Same values as Alliance.
	/// </summary>
	public static readonly Color Human = new Color(0.2f, 0.6f, 1f);
	public static readonly Color Zombie = new Color(0.5f, 1f, 0.3f);
	public static readonly Color HalfTransparent = new Color(1f, 1f, 1f, 0.5f);
	/// <summary>
	/// White with zero alpha.
	/// </summary>
	public static readonly Color Tran = new Color(1f, 1f, 1f, 0f);
	public static readonly Color Mask = new Color(0f, 0f, 0f, 0.6f);
	public static readonly Color Deep = new Color(0.4f, 0.4f, 0.4f);
	public static readonly Color AmmoNormal = new Color(1f, 0.9f, 0.6f);
	public static readonly Color AmmoCart = new Color(0.4f, 0.8f, 1f);

	public static Color GetSideColor(int side)
	{
		// Only side 2 gets Rebel; every other value, including 0 and unknown sides, gets Alliance.
		return side == 2 ? Rebel : Alliance;
	}
}
