/*
 * Request holding one team id, set by its only constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueJoin : gnet.Protocol
	{
		public int teamid;

		public CsLeagueJoin(int teamid)
		{
			this.teamid = teamid;
		}
	}
}
