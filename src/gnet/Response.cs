/*
 * Holds four Octets values (identity, response, mac, extra) and two integers (usertype, reserved).
 * The constructor stores each argument unchanged in the field of the same name, and this class
 * declares no Process override of its own.
 */
using com.syvanex.io;

namespace gnet
{
	/// <summary>The account and password answering a Challenge.</summary>
	public class Response : Protocol
	{
		public Octets identity;
		public Octets response;
		public int usertype;
		public Octets mac;
		public int reserved;
		public Octets extra;

		public Response(Octets identity, Octets response, int usertype, Octets mac, int reserved, Octets extra)
		{
			this.identity = identity;
			this.response = response;
			this.usertype = usertype;
			this.mac = mac;
			this.reserved = reserved;
			this.extra = extra;
		}
	}
}
