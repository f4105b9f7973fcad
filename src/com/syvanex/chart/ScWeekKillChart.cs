/*
 * Incoming page of week kill rows with a page count, forwarded whole to UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.chart
{
	public class ScWeekKillChart : gnet.Protocol
	{
		public int pageindex;
		public int pages;
		public List<WeekKillInfo> data;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
