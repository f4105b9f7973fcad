using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;

/// <summary>
/// The robot battle's levels: which one is chosen (0 is the custom battle), the highest level
/// opened so far (kept per user), and the result of the last battle with its first-win reward.
/// </summary>
public static class RobotLevelData
{
	public static int LevelID { get; private set; }

	public static bool IsCustomID { get { return LevelID == 0; } }

	private static string OpenKey { get { return "RobotOpenID_" + UserManager.GetUserId(); } }

	/// <summary>Level ids count from 1; the first level is always open.</summary>
	public static int OpenID
	{
		get { return Mathf.Max(1, PlayerPrefs.GetInt(OpenKey, 1)); }
		private set { PlayerPrefs.SetInt(OpenKey, value); }
	}

	public static bool IsMyWin { get; private set; }
	public static int Score { get; private set; }
	public static readonly List<PlayerResult> Results = new List<PlayerResult>();
	public static int RewardID { get; private set; }
	public static int Gold { get; private set; }
	public static int Honor { get; private set; }
	public static int Gem { get; private set; }
	public static int Exp { get; private set; }

	public static void SelectLevel(int id)
	{
		LevelID = id;
	}

	/// <summary>
	/// Records a finished battle. Winning the open level for the first time gives its reward
	/// and opens the next one.
	/// </summary>
	public static void Finish(bool win, int score, IEnumerable<PlayerResult> results)
	{
		IsMyWin = win;
		Score = score;
		Results.Clear();
		Results.AddRange(results);
		RewardID = Gold = Honor = Gem = Exp = 0;

		if (win && !IsCustomID && LevelID == OpenID)
		{
			AILevel level = RobotConfigs.Instance.GetAILevel(LevelID);
			if (level != null)
			{
				RewardID = level.id;
				Gold = level.rewardGold;
				Honor = level.rewardBloodGem;
				Gem = level.rewardGem;
			}
			if (LevelID < RobotConfigs.Instance.LastAILevel.id)
			{
				OpenID = LevelID + 1;
			}
		}
	}
}
