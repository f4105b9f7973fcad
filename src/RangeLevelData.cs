/// <summary>
/// The range's reward tiers for the run just played: the tiers from levelfrom to levelto were
/// reached for the first time (their goal score lies above the stored best score and within this
/// run's score), nextgoal is the first tier not reached yet; score is this run's score.
/// Tiers are the TargetReward rows by id, 1, 2, 3...
/// </summary>
public class RangeLevelData
{
	public int score;
	public int levelfrom;
	public int levelto;
	public int nextgoal;

	public static RangeLevelData Reward
	{
		get
		{
			RangeLevelData data = new RangeLevelData { score = FireRange.score };
			int best = System.Math.Max(FireRange.score, FireRange.Score);
			for (int i = 1; ; i++)
			{
				com.syvanex.data.TargetReward reward = RangeConfigs.Instance.GetReward(i);
				if (reward == null || reward.score > best)
				{
					data.nextgoal = i;
					break;
				}
				if (reward.score > FireRange.Score)
				{
					if (data.levelfrom == 0)
					{
						data.levelfrom = i;
					}
					data.levelto = i;
				}
			}
			return data;
		}
	}
}
