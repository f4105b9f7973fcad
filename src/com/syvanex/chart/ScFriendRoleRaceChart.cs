/*
 * Incoming race chart page with position and rankpoint; Process passes it whole to
 * UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.chart
{
	public class ScFriendRoleRaceChart : gnet.Protocol
	{
		public int pageindex;
		public int pages;
		public int position;
		public int rankpoint;
		public List<RoleRaceInfo> data;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
