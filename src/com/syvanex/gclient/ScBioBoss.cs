/*
 * Carries a single role id; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScBioBoss : gnet.Protocol
	{
		public int roleid;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
