/*
 * Page and total ints with a SocietyRoleInfo list; Process forwards to SocietyManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScSocietyMemberPage : gnet.Protocol
	{
		public int page;
		public int total;
		public List<SocietyRoleInfo> members;

		public override void Process()
		{
			SocietyManager.Response(this);
		}
	}
}
