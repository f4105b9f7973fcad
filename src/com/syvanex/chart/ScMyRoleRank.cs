/*
 * Incoming page index and position; Process forwards the message to UserManager.Response.
 */
namespace com.syvanex.chart
{
	public class ScMyRoleRank : gnet.Protocol
	{
		public int pageindex;
		public int position;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
