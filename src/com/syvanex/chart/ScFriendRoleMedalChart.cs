/*
 * Incoming medal chart page with a position field; Process passes it whole to
 * UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.chart
{
	public class ScFriendRoleMedalChart : gnet.Protocol
	{
		public int pageindex;
		public int pages;
		public int position;
		public List<RoleMedalInfo> data;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
