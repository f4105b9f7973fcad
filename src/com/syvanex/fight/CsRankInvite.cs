/*
 * A gnet.Protocol message naming a roleid and a ranktype, both set by its constructor.
 */
namespace com.syvanex.fight
{
	public class CsRankInvite : gnet.Protocol
	{
		public int roleid;
		public int ranktype;

		public CsRankInvite(int roleid, int ranktype)
		{
			this.roleid = roleid;
			this.ranktype = ranktype;
		}
	}
}
