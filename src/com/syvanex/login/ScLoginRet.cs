/*
 * Carries a retcode and reserved Octets; Process hands the message to
 * GsServer.Instance.OnLoginRet.
 */
using com.syvanex.io;

namespace com.syvanex.login
{
	public class ScLoginRet : gnet.Protocol
	{
		public int retcode;
		public Octets reserved;

		public override void Process()
		{
			GsServer.Instance.OnLoginRet(this);
		}
	}
}
