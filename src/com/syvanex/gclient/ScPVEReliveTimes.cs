/*
 * Carries role id, times and remaining time; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScPVEReliveTimes : gnet.Protocol
	{
		public int roleid;
		public int times;
		public int remaintime;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
