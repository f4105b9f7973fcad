/*
 * Incoming rank chart page with a position field; Process passes it whole to UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.chart
{
	public class ScFriendRoleRankChart : gnet.Protocol
	{
		public int pageindex;
		public int pages;
		public int position;
		public List<RoleRankInfo> data;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
