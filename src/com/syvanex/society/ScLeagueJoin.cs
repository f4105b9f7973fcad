/*
 * Result int and league name; Process forwards to MatchManager.Response.
 */
namespace com.syvanex.society
{
	public class ScLeagueJoin : gnet.Protocol
	{
		public int res;
		public string leaguename;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
