/*
 * Result plus bloodgem, gold and exp ints; forwarded to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScGetOnlineReward : gnet.Protocol
	{
		public int result;
		public int bloodgem;
		public int gold;
		public int exp;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
