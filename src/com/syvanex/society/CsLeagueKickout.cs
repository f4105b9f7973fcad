/*
 * Request holding a type int and a role id, set by the constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueKickout : gnet.Protocol
	{
		public int type;
		public int roleid;

		public CsLeagueKickout(int type, int roleid)
		{
			this.type = type;
			this.roleid = roleid;
		}
	}
}
