/*
 * A gnet.Protocol message with roleid, name and ranktype; Process forwards it to
 * RankManager.Response.
 */
namespace com.syvanex.fight
{
	public class ScRankInvite : gnet.Protocol
	{
		public int roleid;
		public string name;
		public int ranktype;

		public override void Process()
		{
			RankManager.Response(this);
		}
	}
}
