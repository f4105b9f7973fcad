/*
 * Constructor-built login message; password is declared before username, and OctetsStream writes
 * fields in that declaration order.
 */
namespace com.syvanex.login
{
	public class CsLogin : gnet.Protocol
	{
		public string password;
		public string username;
		public int logintype;

		public CsLogin(string password, string username, int logintype)
		{
			this.password = password;
			this.username = username;
			this.logintype = logintype;
		}
	}
}
