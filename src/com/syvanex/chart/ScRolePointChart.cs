/*
 * Incoming page of point rows with a page count, forwarded whole to UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.chart
{
	public class ScRolePointChart : gnet.Protocol
	{
		public int pageindex;
		public int pages;
		public List<RolePointInfo> data;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
