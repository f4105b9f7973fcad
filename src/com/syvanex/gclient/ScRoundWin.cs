/*
 * Carries policewinround and terristwinround counts; Process forwards both to
 * ClientManager.RoundWin.
 */
namespace com.syvanex.gclient
{
	public class ScRoundWin : gnet.Protocol
	{
		public int policewinround;
		public int terristwinround;

		public override void Process()
		{
			ClientManager.RoundWin(policewinround, terristwinround);
		}
	}
}
