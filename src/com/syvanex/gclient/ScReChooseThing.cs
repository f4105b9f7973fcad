/*
 * Carries one choosetime value; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScReChooseThing : gnet.Protocol
	{
		public int choosetime;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
