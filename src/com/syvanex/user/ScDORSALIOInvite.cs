/*
 * Carries a DORSALIOInviteRoleInfo list; Process forwards it to UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.user
{
	public class ScDORSALIOInvite : gnet.Protocol
	{
		public List<DORSALIOInviteRoleInfo> invitees;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
