/*
 * Carries policekill and terristkill counts; Process forwards both to ClientManager.RoundKill.
 */
namespace com.syvanex.gclient
{
	public class ScRoundKill : gnet.Protocol
	{
		public int policekill;
		public int terristkill;

		public override void Process()
		{
			ClientManager.RoundKill(policekill, terristkill);
		}
	}
}
