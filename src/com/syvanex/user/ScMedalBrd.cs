/*
 * Carries a medal id and a role name; Process hands the message to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScMedalBrd : gnet.Protocol
	{
		public int medalid;
		public string rolename;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
