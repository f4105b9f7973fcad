/*
 * No fields; Process calls UserManager.triggerDailyrewardGet with itself.
 */
namespace com.syvanex.user
{
	public class ScDailyRewardRet : gnet.Protocol
	{
		public override void Process()
		{
			UserManager.triggerDailyrewardGet(this);
		}
	}
}
