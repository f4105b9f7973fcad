/*
 * Carries kill type, combo count, score, combo score and dead id; Process forwards them in that
 * order to ClientManager.MyKill.
 */
namespace com.syvanex.gclient
{
	public class ScMyKill : gnet.Protocol
	{
		public int killtype;
		public int combokill;
		public int score;
		public int comboscore;
		public int deadid;

		public override void Process()
		{
			ClientManager.MyKill(killtype, combokill, score, comboscore, deadid);
		}
	}
}
