/*
 * Carries one remaining-time value; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScFinalTime : gnet.Protocol
	{
		public int remaintime;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
