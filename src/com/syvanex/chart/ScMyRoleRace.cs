/*
 * Incoming page index, position and rankpoint, forwarded to UserManager.Response.
 */
namespace com.syvanex.chart
{
	public class ScMyRoleRace : gnet.Protocol
	{
		public int pageindex;
		public int position;
		public int rankpoint;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
