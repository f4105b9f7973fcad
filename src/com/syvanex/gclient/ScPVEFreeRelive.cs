/*
 * Carries a times count; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScPVEFreeRelive : gnet.Protocol
	{
		public int times;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
