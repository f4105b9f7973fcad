/*
 * Carries remaining time and side; Process forwards both to ClientManager.Prepare.
 */
namespace com.syvanex.gclient
{
	public class ScPrepare : gnet.Protocol
	{
		public int remaintime;
		public int side;

		public override void Process()
		{
			ClientManager.Prepare(remaintime, side);
		}
	}
}
