/*
 * Task id with its progress int; Process forwards to ActivityManager.Response.
 */
namespace com.syvanex.shop
{
	public class ScDailyTaskAdvance : gnet.Protocol
	{
		public int taskid;
		public int progress;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
