/*
 * Same four fields as ScGetFightReward; Process forwards to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScChartReward : gnet.Protocol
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
