/*
 * Incoming page of research rows with a page count, forwarded whole to UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.chart
{
	public class ScRoleResearchChart : gnet.Protocol
	{
		public int pageindex;
		public int pages;
		public List<RoleResearchInfo> data;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
