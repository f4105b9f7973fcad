using UnityEngine;
using client;

/// <summary>
/// The PvE battle's mixed music: the wave's fight music while a wave runs, the calm one between
/// waves. Go answers whether it took the music over (only in PvE).
/// </summary>
public static class MixAudio
{
	public const int FightAudio = 1202;
	public const int CalmAudio = 1203;

	public static bool Go()
	{
		return Go(false);
	}

	public static bool Go(bool calm)
	{
		if (!DataPool.IsPvEMode || Level.Instance == null) return false;
		Level.Instance.PlayMusic(calm ? CalmAudio : FightAudio, true);
		return true;
	}
}
