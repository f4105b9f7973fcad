/*
 * A gnet.Protocol message of remain, point and wins; Process forwards it to FightManager.Response.
 */
namespace com.syvanex.fight
{
	public class ScMatchStat : gnet.Protocol
	{
		public int remain;
		public int point;
		public int wins;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
