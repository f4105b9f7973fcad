/*
 * Unlike the other replies here it has a two-int constructor, so it has no parameterless one;
 * Process goes to UserManager.
 */
namespace com.syvanex.user
{
	public class ScDailyRewardInfo : gnet.Protocol
	{
		public int accday;
		public int rewarded;

		public ScDailyRewardInfo(int accday, int rewarded)
		{
			this.accday = accday;
			this.rewarded = rewarded;
		}

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
