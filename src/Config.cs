using System;
using System.Collections.Generic;

/// <summary>
/// The tables of the Configs asset, keyed by their table type, and a few fixed game settings.
/// </summary>
public static class Config
{
	/// <summary>
	/// Seconds between two position syncs of a player.
	/// </summary>
	public const float syncInterval = 0.1f;

	/// <summary>
	/// Layers a shot can hit: all but ignore-raycast (2), 9, 13 and 16.
	/// </summary>
	private const int HitLayers = ~((1 << 2) | (1 << 9) | (1 << 13) | (1 << 16));

	private static Dictionary<Type, object> configs;

	public static bool isInitialized
	{
		get { return configs != null; }
	}

	public static void initGameData(Dictionary<Type, object> data)
	{
		configs = data;
	}

	public static T getCfgData<T>()
	{
		return (T)configs[typeof(T)];
	}

	public static bool IsHitLayer(int layer)
	{
		return (HitLayers & (1 << layer)) != 0;
	}
}
