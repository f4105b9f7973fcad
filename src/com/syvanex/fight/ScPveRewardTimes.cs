/*
 * A gnet.Protocol message of rewardtimes, refreshtimes and lotterytimes; Process forwards it to
 * FightManager.Response.
 */
namespace com.syvanex.fight
{
	public class ScPveRewardTimes : gnet.Protocol
	{
		public int rewardtimes;
		public int refreshtimes;
		public int lotterytimes;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
