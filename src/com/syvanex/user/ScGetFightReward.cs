/*
 * Result plus gem, bloodgem and gold ints; forwarded to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScGetFightReward : gnet.Protocol
	{
		public int result;
		public int gem;
		public int bloodgem;
		public int gold;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
