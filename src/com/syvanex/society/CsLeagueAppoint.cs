/*
 * Request holding one role id, set by its only constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueAppoint : gnet.Protocol
	{
		public int roleid;

		public CsLeagueAppoint(int roleid)
		{
			this.roleid = roleid;
		}
	}
}
