/*
 * Incoming page index, position and times, forwarded to UserManager.Response.
 */
namespace com.syvanex.chart
{
	public class ScMyRoleResearch : gnet.Protocol
	{
		public int pageindex;
		public int position;
		public int times;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
