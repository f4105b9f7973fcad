/*
 * A gnet.Protocol message of waittime, readynum and fightnum; Process forwards it to
 * RankManager.Response rather than FightManager.
 */
namespace com.syvanex.fight
{
	public class ScRankInfo : gnet.Protocol
	{
		public int waittime;
		public int readynum;
		public int fightnum;

		public override void Process()
		{
			RankManager.Response(this);
		}
	}
}
