/*
 * Loads the TargetReward table once, the first time Instance is read, into a map keyed by id, and
 * answers lookups from it. An unknown id gives null; if ids repeat, the last row wins. Later table
 * changes are not reread.
 */
using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// The shooting range's score goals and their rewards.
/// </summary>
public class RangeConfigs
{
	private static RangeConfigs instance;

	public static RangeConfigs Instance
	{
		get {
			if (instance == null) {
				instance = new RangeConfigs();
			}
			return instance;
		}
	}

	private Dictionary<int, TargetReward> rewards = new Dictionary<int, TargetReward>();

	private RangeConfigs()
	{
		foreach (TargetReward reward in Config.getCfgData<TargetRewardMgr>().TargetReward) {
			rewards[reward.id] = reward;
		}
	}

	public TargetReward GetReward(int id)
	{
		TargetReward reward;
		return rewards.TryGetValue(id, out reward) ? reward : null;
	}
}
