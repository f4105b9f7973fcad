/*
 * Carries a remaining time and a reward id; Process hands the message to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScOnlineRewardInfo : gnet.Protocol
	{
		public int remaintime;
		public int rewardid;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
