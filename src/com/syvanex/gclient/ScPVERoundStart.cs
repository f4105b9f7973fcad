/*
 * Carries curr, round and remaining time; Process hands the message to
 * ClientManager.PVERoundStart.
 */
namespace com.syvanex.gclient
{
	public class ScPVERoundStart : gnet.Protocol
	{
		public int curr;
		public int round;
		public int remaintime;

		public override void Process()
		{
			ClientManager.PVERoundStart(this);
		}
	}
}
