/*
 * Tracks one shooting-range session in the lowercase static counters and keeps the best session in
 * PlayerPrefs through the capitalized properties. Reset zeroes the counters, and Backup copies
 * them to storage when they set a new best score.
 */
using UnityEngine;

public sealed class FireRange
{
	public static int score, breaks, hits, shoots, crazes;

	public static int Score
	{
		get { return PlayerPrefs.GetInt("Range_Score", 0); }
		set { PlayerPrefs.SetInt("Range_Score", value); }
	}
	
	public static int Breaks
	{
		get { return PlayerPrefs.GetInt("Range_Breaks", 0); }
		set { PlayerPrefs.SetInt("Range_Breaks", value); }
	}
	
	public static int Hits
	{
		get { return PlayerPrefs.GetInt("Range_Hits", 0); }
		set { PlayerPrefs.SetInt("Range_Hits", value); }
	}
	
	public static int Shoots
	{
		get { return PlayerPrefs.GetInt("Range_Shoots", 0); }
		set { PlayerPrefs.SetInt("Range_Shoots", value); }
	}
	
	public static int Crazes
	{
		get { return PlayerPrefs.GetInt("Range_Crazes", 0); }
		set { PlayerPrefs.SetInt("Range_Crazes", value); }
	}
	
	public static int rewardFrom = -1;
	public static int rewardTo = -1;

	/// <summary>
	/// With 0 shots the rate is 0%. Otherwise the value is clamped to 0..1 and truncated: 2 hits of
	/// 3 shots gives "66%", and 5 hits of 4 shots gives "100%".
	/// </summary>
	public static string HitRate(int tmpshots, int tmphits)
	{
		float v = tmpshots > 0 ? (1f * tmphits / tmpshots) : 0f;
		v = Mathf.Clamp(v, 0f, 1f);
		return string.Format("{0}%", (int)(v * 100f));
	}

	public static string hitRate
	{
		get { return FireRange.HitRate(FireRange.shoots, FireRange.hits); }
	}

	public static void Reset()
	{
		FireRange.crazes = FireRange.shoots = FireRange.hits = FireRange.breaks = FireRange.score = 0;
	}

	public static void Backup()
	{
		// Only a strictly higher score is saved. A tie or a lower score returns early and leaves
		// the session counters unchanged.
		if (FireRange.score <= FireRange.Score)
		{
			return;
		}
		// All five values are written together, so the stored breaks, hits, shots and crazes
		// always belong to the stored best score.
		FireRange.Score = FireRange.score;
		FireRange.Breaks = FireRange.breaks;
		FireRange.Hits = FireRange.hits;
		FireRange.Shoots = FireRange.shoots;
		FireRange.Crazes = FireRange.crazes;
		FireRange.Reset();
	}
}
