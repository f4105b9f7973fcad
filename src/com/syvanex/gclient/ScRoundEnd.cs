/*
 * Carries the winning side; Process forwards it to ClientManager.RoundEnd.
 */
namespace com.syvanex.gclient
{
	public class ScRoundEnd : gnet.Protocol
	{
		public int winside;

		public override void Process()
		{
			ClientManager.RoundEnd(winside);
		}
	}
}
