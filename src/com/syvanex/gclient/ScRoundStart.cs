/*
 * Carries a remaining time; Process forwards it to ClientManager.RoundStart.
 */
namespace com.syvanex.gclient
{
	public class ScRoundStart : gnet.Protocol
	{
		public int remaintime;

		public override void Process()
		{
			ClientManager.RoundStart(remaintime);
		}
	}
}
