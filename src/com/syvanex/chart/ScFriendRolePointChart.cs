/*
 * Incoming point chart page with a position field; Process passes it whole to
 * UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.chart
{
	public class ScFriendRolePointChart : gnet.Protocol
	{
		public int pageindex;
		public int pages;
		public int position;
		public List<RolePointInfo> data;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
