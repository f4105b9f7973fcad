/*
 * Constructor-built message carrying only a role id.
 */
namespace com.syvanex.login
{
	public class CsReconnectLogin : gnet.Protocol
	{
		public int roleid;

		public CsReconnectLogin(int roleid)
		{
			this.roleid = roleid;
		}
	}
}
