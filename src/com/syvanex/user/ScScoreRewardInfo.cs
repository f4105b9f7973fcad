/*
 * Carries five integers: four scores and a reward status. Process passes the whole message to
 * UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScScoreRewardInfo : gnet.Protocol
	{
		public int rankscore;
		public int rangescore;
		public int robotscore;
		public int toprate;
		public int rewardstatu;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
