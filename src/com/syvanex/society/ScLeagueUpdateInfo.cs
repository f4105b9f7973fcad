/*
 * Result plus a LeagueTeamDetail; Process forwards to MatchManager.Response.
 */
namespace com.syvanex.society
{
	public class ScLeagueUpdateInfo : gnet.Protocol
	{
		public int res;
		public LeagueTeamDetail info;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
