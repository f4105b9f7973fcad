/*
 * Carries one role id; Process forwards it to ClientManager.RoleQuit.
 */
namespace com.syvanex.gclient
{
	public class ScRoleQuit : gnet.Protocol
	{
		public int roleid;

		public override void Process()
		{
			ClientManager.RoleQuit(roleid);
		}
	}
}
