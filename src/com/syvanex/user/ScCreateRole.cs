/*
 * One result int; Process calls UserManager.onRoleCreateResult, not Response.
 */
namespace com.syvanex.user
{
	public class ScCreateRole : gnet.Protocol
	{
		public int result;

		public override void Process()
		{
			UserManager.onRoleCreateResult(this);
		}
	}
}
