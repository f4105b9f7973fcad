/*
 * Incoming page of race rows with a page count, forwarded whole to UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.chart
{
	public class ScRoleRaceChart : gnet.Protocol
	{
		public int pageindex;
		public int pages;
		public List<RoleRaceInfo> data;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
