/*
 * Result and role name; Process forwards to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScChangeName : gnet.Protocol
	{
		public int result;
		public string rolename;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
