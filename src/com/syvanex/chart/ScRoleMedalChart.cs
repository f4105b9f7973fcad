/*
 * Incoming page of medal rows with a page count, forwarded whole to UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.chart
{
	public class ScRoleMedalChart : gnet.Protocol
	{
		public int pageindex;
		public int pages;
		public List<RoleMedalInfo> data;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
