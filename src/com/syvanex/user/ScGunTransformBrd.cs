/*
 * Gun id and role name; Process forwards to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScGunTransformBrd : gnet.Protocol
	{
		public int gunid;
		public string rolename;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
