/*
 * Constructor-built report of a role's RoleSyncStatus with an urgent value, which OctetsStream
 * writes as a single byte.
 */
using com.syvanex.protocol;

namespace com.syvanex.protocol.MSG
{
	public class CsRoleStatusReport : gnet.Protocol
	{
		public int roleid;
		public RoleSyncStatus state;
		public byte urgent;

		public CsRoleStatusReport(int roleid, RoleSyncStatus state, byte urgent)
		{
			this.roleid = roleid;
			this.state = state;
			this.urgent = urgent;
		}
	}
}
