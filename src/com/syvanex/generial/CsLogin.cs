/*
 * Constructor-built message carrying a token as Octets, a uin string and a role id, with no
 * Process handler.
 */
using com.syvanex.io;

namespace com.syvanex.generial
{
	public class CsLogin : gnet.Protocol
	{
		public Octets token;
		public string uin;
		public int roleid;

		public CsLogin(Octets token, string uin, int roleid)
		{
			this.token = token;
			this.uin = uin;
			this.roleid = roleid;
		}
	}
}
