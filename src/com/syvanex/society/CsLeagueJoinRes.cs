/*
 * Request holding ret and role id ints, set by the constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueJoinRes : gnet.Protocol
	{
		public int ret;
		public int roleid;

		public CsLeagueJoinRes(int ret, int roleid)
		{
			this.ret = ret;
			this.roleid = roleid;
		}
	}
}
