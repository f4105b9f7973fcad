/*
 * Carries one DORSALIOInviteRoleInfo; Process forwards to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScDORSALIOInviteUpdate : gnet.Protocol
	{
		public DORSALIOInviteRoleInfo info;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
