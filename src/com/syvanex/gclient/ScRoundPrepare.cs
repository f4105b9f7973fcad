/*
 * Carries a remaining time; Process forwards it to ClientManager.RoundPrepare.
 */
namespace com.syvanex.gclient
{
	public class ScRoundPrepare : gnet.Protocol
	{
		public int remaintime;

		public override void Process()
		{
			ClientManager.RoundPrepare(remaintime);
		}
	}
}
