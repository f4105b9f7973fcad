/*
 * Constructor-built login message with token, account and ext as Octets, a login type, device id
 * and version; OctetsStream writes a null Octets or string as a zero-length entry.
 */
using com.syvanex.io;

namespace com.syvanex.login
{
	public class CsAuanyLogin : gnet.Protocol
	{
		public Octets token;
		public Octets account;
		public Octets ext;
		public int logintype;
		public string deviceid;
		public string version;

		public CsAuanyLogin(Octets token, Octets account, Octets ext, int logintype, string deviceid, string version)
		{
			this.token = token;
			this.account = account;
			this.ext = ext;
			this.logintype = logintype;
			this.deviceid = deviceid;
			this.version = version;
		}
	}
}
