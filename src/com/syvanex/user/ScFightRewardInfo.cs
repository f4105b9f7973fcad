/*
 * Room, robot and range task ints; forwarded to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScFightRewardInfo : gnet.Protocol
	{
		public int roomtask;
		public int robottask;
		public int rangetask;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
