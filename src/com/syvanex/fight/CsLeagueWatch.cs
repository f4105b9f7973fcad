/*
 * A gnet.Protocol message carrying one teamid, set by its constructor.
 */
namespace com.syvanex.fight
{
	public class CsLeagueWatch : gnet.Protocol
	{
		public int teamid;

		public CsLeagueWatch(int teamid)
		{
			this.teamid = teamid;
		}
	}
}
