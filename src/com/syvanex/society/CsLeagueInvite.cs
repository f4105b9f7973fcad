/*
 * Request holding a type int and a role id, set by the constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueInvite : gnet.Protocol
	{
		public int type;
		public int roleid;

		public CsLeagueInvite(int type, int roleid)
		{
			this.type = type;
			this.roleid = roleid;
		}
	}
}
