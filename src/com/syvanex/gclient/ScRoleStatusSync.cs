/*
 * Carries a server time and an int-keyed map of SRoleSync entries; Process hands the message to
 * ClientManager.RoleStatusSync.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class ScRoleStatusSync : gnet.Protocol
	{
		public long servertime;
		public Dictionary<int, SRoleSync> rolestatuses;

		public override void Process()
		{
			ClientManager.RoleStatusSync(this);
		}
	}
}
