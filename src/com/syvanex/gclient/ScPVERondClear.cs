/*
 * Carries a round number; Process hands the message to ClientManager.PVERoundClear.
 */
namespace com.syvanex.gclient
{
	public class ScPVERondClear : gnet.Protocol
	{
		public int round;

		public override void Process()
		{
			ClientManager.PVERoundClear(this);
		}
	}
}
