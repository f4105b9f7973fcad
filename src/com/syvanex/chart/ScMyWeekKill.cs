/*
 * Incoming position with killnum and reward; Process forwards it to UserManager.Response.
 */
namespace com.syvanex.chart
{
	public class ScMyWeekKill : gnet.Protocol
	{
		public int pageindex;
		public int position;
		public int killnum;
		public int reward;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
