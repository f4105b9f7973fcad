/*
 * Incoming page of rank rows with a page count, forwarded whole to UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.chart
{
	public class ScRoleRankChart : gnet.Protocol
	{
		public int pageindex;
		public int pages;
		public List<RoleRankInfo> data;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
