/*
 * Result plus bloodgem and gold; forwarded to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScGetScoreReward : gnet.Protocol
	{
		public int result;
		public int bloodgem;
		public int gold;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
